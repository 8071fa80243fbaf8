/*
 * The level camera: it follows the player, and holds the magnet icon that MagnetScript shows
 * while a magnet works.
 */
using UnityEngine;

public class CamFollow : MonoBehaviour
{
    public static CamFollow instance;
    public GameObject magnet;

    void Awake()
    {
        instance = this;
    }

    void LateUpdate()
    {
        if (Player.instance != null)
        {
            Vector3 target = Player.instance.transform.position;
            transform.position = new Vector3(target.x, target.y, transform.position.z);
        }
    }
}
