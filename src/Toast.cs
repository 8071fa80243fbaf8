/*
 * Shows a short message on screen for the given seconds, as an Android toast does; a new message
 * replaces the one showing. It lives on the GameMaster, so it shows in every scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class Toast : MonoBehaviour
{
    public static Toast instance;
    public Text message;

    void Awake()
    {
        instance = this;
        message.gameObject.SetActive(false);
    }

    public void ShowMessage(string text, float seconds)
    {
        message.text = text;
        message.gameObject.SetActive(true);
        CancelInvoke("Hide");
        Invoke("Hide", seconds);
    }

    void Hide()
    {
        message.gameObject.SetActive(false);
    }
}
