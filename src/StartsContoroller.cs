using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ScaleItem
{
	/// <summary>
	/// Scale settings for display: normal size, the target size and how long the animation takes.
	/// </summary>
	public bool   enabled = false;	//缩放显示；
	public float	scaleNormal = 1.0f, scaleTo = 1.2f;
	public float 	time = 0.3f;		//缩放动画播放时间；
}

public class StartsContoroller : MonoBehaviour {

    public List<GameObject> starsObjects = new List<GameObject>();
    // Use this for initialization
    void Start () {
		// Collects the direct children at start; children added later are not listed.
		foreach (Transform child in transform)
        {
            starsObjects.Add(child.gameObject);
        }
	}
	
	// Update is called once per frame
	void Update () {
		
	}

   
}
