/*
 * Main menu logic. It binds the name field to Prefs.UserName and shows the current skin icon. It
 * also draws a two-point line each frame and starts normal or race play. Normal play maps the
 * saved level to a scene name, and race play does the same for race levels; both report the move
 * through UrlController.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
public class Menu : MonoBehaviour {
    public Transform pointA;

    public Transform pointB;

    public LineRenderer line;

    InputField inputFieldName;
    private void Awake() {
        Application.targetFrameRate = 60;
        // Creates the shared GameMaster only when no UrlController exists yet, so returning to the
        // menu doesn't duplicate it. It is kept across scenes, and the ad manager starts with it.
        if (UrlController.instance == null) {
            GameObject gameM = Instantiate(Resources.Load<GameObject>("Prefab/GameMaster"));
            DontDestroyOnLoad(gameM);
            Advertisement.GetAdvertisement();
        }
    }
    void Start() {
        inputFieldName = transform.Find("Menu/InputField").GetComponent<InputField>();
        inputFieldName.text = Prefs.UserName;
        // Saves the name only when editing ends, not on each keystroke.
        inputFieldName.onEndEdit.AddListener((a) => {
            Prefs.UserName = inputFieldName.text;

        });
        var isobjec = UrlController.instance.isobject;



        SelectManIcon();
        // Reads Prefs.UserName into the field again one second after start.
        Invoke("deleteName", 1);



    }


    public void SelectManIcon() {
        SpriteAtlas atlas = Resources.Load<SpriteAtlas>("play");
        // The sprite name embeds the skin number, so CurSkin 2 looks up "character201".
        transform.Find("Menu/skin/icon").GetComponent<Image>().sprite = atlas.GetSprite(string.Format("character{0}01", Prefs.CurSkin));
    }
    public void OpenSelect() {
        GameObject temp = Instantiate(Resources.Load<GameObject>("Prefab/Select"));
        temp.transform.localScale = Vector3.one;
        temp.transform.localPosition = Vector3.zero;
        // Passes SelectManIcon as the callback, so the menu icon refreshes after a skin is picked.
        temp.GetComponent<SelectPlaySkin>().actionClick = SelectManIcon;
    }
    void deleteName() {
        inputFieldName.text = Prefs.UserName;
    }
    void Update() {
        line.SetPosition(0, pointA.position);
        line.SetPosition(1, pointB.position);
 
    }


    public void LevelSelection() {


        Prefs.CurLevel = Prefs.PassLevel;
        Prefs.SecretCurLevel = Prefs.PassSecretLevel;
        // Past MaxLevle the scene index cycles. With MaxLevle 20, CFLevel 5 and CurLevel 23, (3 %
        // 5) + 21 loads scene "24".
        if (Prefs.CurLevel > ConfigController.Config.MaxLevle) {

            SceneManager.LoadScene(((Prefs.CurLevel - ConfigController.Config.MaxLevle) % ConfigController.Config.CFLevel + 21).ToString());

        } else {
            SceneManager.LoadScene(Prefs.CurLevel.ToString());
        }

        UrlController.instance.UploadGameMove("Menu", "play", new Dictionary<string, object>() { { "play", string.Empty } }, null);
    }
    public void LevelSelectionRace() {


        Prefs.RaceLevel = Prefs.PassRaceLevel;

        // Race scenes start at 200. PassRaceLevel 1 loads "200", and levels above MaxRace wrap
        // back to that start.
        SceneManager.LoadScene(((Prefs.PassRaceLevel - 1) % ConfigController.Config.MaxRace + 200).ToString());


        UrlController.instance.UploadGameMove("Menu", "PlayRace", new Dictionary<string, object>() { { "play", string.Empty } }, null);
    }

}
