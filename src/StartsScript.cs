/*
 * Stars show up one after another and are collected when the player gets close. On Start, each
 * star adds one to the shared StarsNumber and keeps the result, which sets the delay before its
 * Animator is enabled. While GameController's isCreateStars is set, Update does nothing. Otherwise
 * a star within 1 unit of the player is collected at once. A star within PlayRange glides toward
 * the player and is collected within 2 units. Collecting spawns the effect, plays the sound,
 * counts the star, refreshes the canvas and destroys the star.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class StartsScript : MonoBehaviour
{
    public GameObject startsEffect;
    Animator animationStart;
    /// <summary>
    /// Only ever set to true, so once a star starts chasing it keeps chasing even if the player
    /// moves out of range.
    /// </summary>
    bool isLerp;
    /// <summary>
    /// This star's 1-based creation order, used for the animation delay.
    /// </summary>
    int starsNumber;

    CanvasScript cScript;

    /// <summary>
    /// SmoothDamp keeps the current speed here between frames, so it has to persist across Update
    /// calls.
    /// </summary>
    Vector3 velocity = Vector3.zero;

    private void Start()
    {
        cScript = FindObjectOfType<CanvasScript>();
        animationStart = transform.Find("Image").GetComponent<Animator>();
        // Incrementing before reading means the first star gets 1 and waits 0.1 s.
        GameController.GetGameController().StarsNumber += 1;
        starsNumber = GameController.GetGameController().StarsNumber;
        // Stays off until AniStart turns it on.
        animationStart.enabled = false;
        StartCoroutine(AniStart());
    }

    private void Update()
    {
        if (GameController.GetGameController().isCreateStars)
            return;
        if (Vector3.Distance(Player.instance.transform.position, transform.position) <= 1)
        {
            GameObject effect = Instantiate(startsEffect);
            effect.transform.position = Player.instance.transform.position;
            cScript.audioSource.PlayOneShot(cScript.stars);
            GameController.GetGameController().CurStarsNumber += 1;
            cScript.StarsNumUpdata();
            Destroy(effect, 1);
            // Destroy takes effect only after this frame, so the return stops the chase block from
            // collecting the star a second time.
            Destroy(gameObject);
            return;
        }
        else if (Vector3.Distance(Player.instance.transform.position, transform.position) < GameController.GetGameController().PlayRange)
            isLerp = true;
        if(isLerp)
        {
            Vector3 playerPos = Player.instance.transform.position - transform.position;
            float smoothTime = 0.1f;

            transform.position = Vector3.SmoothDamp(transform.position, Player.instance.transform.position, ref velocity, smoothTime);
            float dis = Vector3.Distance(Player.instance.transform.position, transform.position);
            // Chasing stars are collected at 2 units, wider than the 1-unit direct check.
            if (dis <= 2)
            {
                GameObject effect = Instantiate(startsEffect);
                effect.transform.position = Player.instance.transform.position;
                cScript.audioSource.PlayOneShot(cScript.stars);
                GameController.GetGameController().CurStarsNumber += 1;
                cScript.StarsNumUpdata();
                Destroy(effect, 1);
                Destroy(gameObject);
            }
        } 
    }
    public IEnumerator AniStart()
    {
        // For example, the fifth star waits 5 × 0.1 = 0.5 s.
        yield return new WaitForSeconds(starsNumber * 0.1f);
        animationStart.enabled = true;
    }
}
