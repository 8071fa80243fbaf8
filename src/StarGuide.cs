/*
 * Star pickups start their animation in creation order and are collected when the player comes
 * within 1 unit, except while StarsCreate is placing stars.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StarGuide : MonoBehaviour {

    public GameObject startsEffect;
    Animator animationStart;
    private int starsNumber = 0;

    private CanvasScript cScript;
    //引导者“U”  转换者“P”
    public string GuideType;
    void Start () {
        cScript = FindObjectOfType<CanvasScript>();
        animationStart = transform.Find("Image").GetComponent<Animator>();

        // The shared counter numbers each star, so the fifth one waits 0.5 s in AniStart before
        // its animator runs.
        GameController.GetGameController().StarsNumber++;
        starsNumber = GameController.GetGameController().StarsNumber;
        animationStart.enabled = false;
	    StartCoroutine(AniStart());
    }

    // Update is called once per frame
    void Update ()
    {
        if (GameController.GetGameController().isCreateStars)
        {
            return;
        }
        float dis =  Vector3.Distance(Player.instance.transform.position, this.transform.position);
        if (dis <= 1)
        {
            // Collection plays the effect at the player for 1 second, counts the star and
            // refreshes the UI before removing the star.
            GameObject clone = Instantiate(startsEffect);
            clone.transform.position = Player.instance.transform.position;
            
            cScript.audioSource.PlayOneShot(cScript.stars);
            GameController.GetGameController().CurStarsNumber++;
            cScript.StarsNumUpdata();
            Destroy(clone,1);
            Destroy(this.gameObject);
        }
    }

    public  IEnumerator AniStart()
    {
        yield return new WaitForSeconds(starsNumber*0.1f);
        animationStart.enabled = true;
    }
}
