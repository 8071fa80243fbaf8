using UnityEngine;

namespace MoreMountains.NiceVibrations
{
	/// <summary>
	/// The different haptic types that plugins can trigger
	/// </summary> 
	public enum HapticTypes { Selection, Success, Warning, Failure, LightImpact, MediumImpact, HeavyImpact }
}
