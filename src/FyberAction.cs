using UnityEngine;

/// <summary>
/// Fyber action.广告的交互动作
/// </summary>
public class FyberAction : MonoBehaviour {
    // Use this for initialization
    void Start () {

    }

    // Update is called once per frame
    void Update () {

    }
}
