/*
 * Shows and hides a hook's child indicators and keeps the player's active hook list in step with
 * the player's trigger contact. Entering adds this object's AnchoredJoint2D to
 * Player.instance.activeHooks, and exiting removes it. The second child stays lit after exit while
 * the joint still has a connected body.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class HookTriggerScript : MonoBehaviour {

    public AnchoredJoint2D nextHook;
    void Awake() {
        nextHook = GetComponent<AnchoredJoint2D>();

        // The second child is optional, so every use of it checks the child count first.
        if (transform.childCount >= 2) {
            transform.GetChild(1).gameObject.SetActive(false);
        }
    }

    public void SetActionCercle(bool isaction) {

        if (transform.childCount >= 2) {
            transform.GetChild(1).gameObject.SetActive(isaction);
        }
    }
    /// <summary>
    /// 触发下个钩子
    /// </summary>
    public virtual void DettachingToHook(Player target) {
      
    }
  


    private void OnTriggerEnter2D(Collider2D col) {

        if (col.gameObject.tag == "Player") {
            // The first child is used without a check, so a hook needs at least one child.
            transform.GetChild(0).gameObject.SetActive(true);
            if (transform.childCount >= 2) {
                transform.GetChild(1).gameObject.SetActive(true);
            }
            Player.instance.activeHooks.Add(nextHook);



        }

    }

    private void OnTriggerExit2D(Collider2D col) {

        if (col.gameObject.tag == "Player") {
            transform.GetChild(0).gameObject.SetActive(false);
            Player.instance.activeHooks.Remove(nextHook);






            // A joint still holding a body keeps its indicator on after the player leaves.
            if (nextHook.connectedBody == null && transform.childCount >= 2) {

                transform.GetChild(1).gameObject.SetActive(false);
            }

        }
    }

}
