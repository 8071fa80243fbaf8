/*
 * A magnet pickup that polls the player's distance every frame. Within 1.5 units it plays an
 * effect and sound, sets the game's PlayRange to rangePlayr and shows the camera's magnet icon.
 * After magnetTime seconds it restores PlayRange to 1, hides the icon and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MagnetScript : MonoBehaviour
{
    public GameObject startsEffect;
    Animator animationStart;
    bool isLerp;
    CanvasScript cScript;
    [Tooltip("吸取范围")]
    public float rangePlayr = 5f;
    [Tooltip("持续时间")]
    public float magnetTime = 5f;
    // Start is called before the first frame update
    void Start()
    {
        cScript = FindObjectOfType<CanvasScript>();

        StartCoroutine(MagnetUpdata());
    }
    public IEnumerator MagnetUpdata() {
        while (true) {
            float dic = Vector3.Distance(Player.instance.transform.position, transform.position);
            if (dic <= 1.5f) {
                GameObject effect = Instantiate(startsEffect);
                effect.transform.position = Player.instance.transform.position;
                cScript.audioSource.PlayOneShot(cScript.stars);
                Destroy(effect, 1);
                GameController.GetGameController().PlayRange = rangePlayr;
                // The object is only scaled to zero, not destroyed, so the pending Invoke of
                // MagnetTime still runs.
                transform.localScale = Vector3.zero;
                Invoke("MagnetTime", magnetTime);
                CamFollow.instance.magnet.gameObject.SetActive(true);
                // Ending the coroutine makes the pickup fire only once.
                yield break;
            }
            yield return null;
        }
    }
    public void MagnetTime() {
        GameController.GetGameController().PlayRange = 1;
        CamFollow.instance.magnet.gameObject.SetActive(false);

        Destroy(gameObject);
    }
}
