/*
 * When DettachingToHook runs, the player gets a boost only if it is inside a cone. raceVe3 points
 * from the hook to its second child's first child, and the player must lie within half of
 * raceRangeAngle of it, 15 degrees by default. A boost adds acceleratedSpeed to the player's
 * velocity, plays the race sound through CanvasScript.instance and spawns a Jiashu effect that is
 * destroyed after two seconds.
 */
using UnityEngine;

public class HookTriggerRace : HookTriggerScript {

    public Vector2 acceleratedSpeed = new Vector2 (2, 15);
    Vector3 raceVe3 = Vector3.up;
    float raceRangeAngle = 30;
    // Use this for initialization
    void Start () {
        raceVe3 = transform.GetChild (1).GetChild (0).position - transform.position;
    }
    GameObject JiaSu;
    public override void DettachingToHook (Player target) {
        Vector3 targetVe3 = target.transform.position - transform.position;
        float angle = Vector3.Angle (raceVe3, targetVe3);
        if (angle < raceRangeAngle / 2) {
            CanvasScript.instance.PlayRaceScound ();
            target.rb2d.velocity += acceleratedSpeed;
            var jiaSu = Instantiate (Resources.Load<GameObject> ("Prefab/Jiashu"));
            jiaSu.SetActive (true);
            jiaSu.transform.position = target.transform.position;
            jiaSu.transform.localScale = Vector3.one * 0.7f;
            Destroy (jiaSu, 2);
        }
    }
}
