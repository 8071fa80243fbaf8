/*
 * Holds a Player-tagged body at a fixed velocity on every physics step while it stays in the
 * trigger. Start rotates (v, 0) by the object's z angle, so v 10 at 90 degrees gives (0, 10).
 */
using UnityEngine;

public class FlyerSprit : MonoBehaviour {
    Rigidbody2D rb2d;
    [Tooltip ("速度大小的方向大小")]
    public float v = 10f;
    Vector2 velocity = Vector2.zero;
    // Use this for initialization
    void Start () {
        velocity.x = v;
        velocity = Quaternion.Euler (0, 0, transform.localRotation.eulerAngles.z) * velocity;
    }
    private void OnTriggerEnter2D (Collider2D col) {
        if (col.gameObject.tag == ("Player")) {
            rb2d = col.GetComponent<Rigidbody2D> ();
        }
    }
    private void OnTriggerStay2D (Collider2D collision) {
        if (collision.gameObject.tag == ("Player")) {
            rb2d.velocity = velocity;
            Debug.Log ("OnTriggerStay2D" + rb2d.velocity);
        }
    }

}
