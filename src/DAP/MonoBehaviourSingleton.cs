/*
 * Lazily creates one component of type T on a GameObject named after T, then returns that cached
 * instance.
 */
using System;
using UnityEngine;

namespace DAP
{
	public class MonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviourSingleton<T>
	{
		public static T instance;

		public static T GetSingleton()
		{
			// Unity's bool test also treats a destroyed instance as missing, so a fresh one is
			// built.
			if (!instance)
			{
				var newSingletonGameObject = new GameObject(typeof (T).Name);
				if (!newSingletonGameObject)
				{
					throw new NullReferenceException();
				}

				instance = newSingletonGameObject.AddComponent<T>();

				if (Application.isPlaying)
				{
					GameObject.DontDestroyOnLoad(newSingletonGameObject);
				}
			}
			return instance;
		}
	}
}
