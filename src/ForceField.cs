/*
 * Adds m_Fore on every physics step to the Rigidbody2D of a Player-tagged collider inside the
 * trigger; that body is captured on entry. On exit, the two flags choose whether the velocity's y,
 * x or both are set to zero.
 */
using UnityEngine;

public class ForceField : MonoBehaviour {
    Rigidbody2D rb2d;

    [Tooltip ("力场的方向大小")]
    public Vector2 m_Fore = new Vector2 (0, -100f);
    [Tooltip ("出场域时X轴力置零")]
    public bool m_isXtoZero = false;
    [Tooltip ("出场域时Y轴力置零")]
    public bool m_isYtoZero = true;
    // Use this for initialization
    void Start () {

    }

    private void OnTriggerEnter2D (Collider2D col) {

        if (col.gameObject.tag == ("Player")) {
            rb2d = col.GetComponent<Rigidbody2D> ();
        }
    }

    private void OnTriggerStay2D (Collider2D collision) {

        if (collision.gameObject.tag == ("Player")) {
            rb2d.AddForce (m_Fore);

        }
    }

    private void OnTriggerExit2D (Collider2D col) {
        if (col.gameObject.tag == ("Player")) {
            if (m_isYtoZero) {
                rb2d.velocity = new Vector2 (rb2d.velocity.x, 0);
            }
            if (m_isXtoZero) {
                rb2d.velocity = new Vector2 (0, rb2d.velocity.y);
            }
        }
    }
}
