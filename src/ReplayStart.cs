using UnityEngine;

/// <summary>
/// Spawns a PlayerReplay at this position, first after 0.5 seconds and then every timespilt
/// seconds, with no end.
/// </summary>
public class ReplayStart : MonoBehaviour {

    public float timespilt = 3;
    // Use this for initialization
    void Start ()
    {
        Invoke("CreaPlayReplay", 0.5f);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void CreaPlayReplay()
    {
        GameObject _object = Instantiate(Resources.Load<GameObject>("Prefab/PlayerReplay"));
        _object.transform.position = transform.position;
        _object.transform.localScale = Vector3.one;
        // Re-invokes itself, so spawning stops only when this object is disabled or destroyed.
        Invoke("CreaPlayReplay", timespilt);
    }
}
