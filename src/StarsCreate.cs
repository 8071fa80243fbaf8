/*
 * Holding Q drops a copy of starsClone under this object each time the player has moved more than
 * dis from the last drop.
 */
using UnityEngine;

public class StarsCreate : MonoBehaviour {

    public GameObject starsClone;
	// Use this for initialization
	void Start () {
		
	}

    private bool isCreate = false;

    [Tooltip("间隔")]
    public float dis = 1;
    private Vector3 lastPoint = Vector3.zero;
    // Update is called once per frame
    void Update () {
		if (Input.GetKeyDown(KeyCode.Q))
        {
            isCreate = true;
            // Stars are not collected while Q is held.
            GameController.GetGameController().isCreateStars = true;
        }
        if (Input.GetKeyUp(KeyCode.Q))
        {
            isCreate = false;
            GameController.GetGameController().isCreateStars = false;
        }
	    // lastPoint starts at the origin, so the first drop happens once the player is more than
	    // dis from there.
	    if (isCreate && Vector3.Distance(Player.instance.transform.position, lastPoint) > dis)
	    {
	        lastPoint = Player.instance.transform.position;
            GameObject clone = Instantiate(starsClone);
            clone.transform.SetParent(transform);
	        clone.transform.position = lastPoint;
            clone.SetActive(true);
	    }
	}
    
}
