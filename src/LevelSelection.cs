/*
 * Drives the level select screen from unlock flags stored as PlayerPrefs strings, where key i
 * being "1" unlocks button i. Locked buttons are disabled and greyed out. A click loads the scene
 * named after the clicked button and reports the move.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class LevelSelection : MonoBehaviour {
    public GameObject[] levels;

    Color blue = new Color(13f / 255f, 126f / 255f, 255f / 255f);
    Color hui = new Color(84f / 255f, 84f / 255f, 84f / 255f);
    void Start() {
        unlockLevels();
    }

    public void levelSelection() {
        SceneManager.LoadScene("LevelSelection");
    }

    void unlockLevels() {

        // Forces key "0" to "1" on every start, so the first button is always unlocked.
        PlayerPrefs.SetString("0", "1");//纠错
        for (int i = 0; i < levels.Length; i++) {

            // Any value other than "1", including a missing key, counts as locked.
            if (PlayerPrefs.GetString(i.ToString()) == "1") {
                levels[i].GetComponent<Button>().enabled = true;
                levels[i].GetComponent<Image>().color = Color.white;
                levels[i].transform.Find("Text").GetComponent<Text>().color = blue;

            } else {
                levels[i].GetComponent<Button>().enabled = false;
                levels[i].GetComponent<Image>().color = Color.gray;
                levels[i].transform.Find("Text").GetComponent<Text>().color = hui;
            }


        }
    }
    public void LevelButtonClicked() {
        // The button's GameObject name must be a whole number; int.Parse throws otherwise.
        string level = EventSystem.current.currentSelectedGameObject.name;
        // Button names start at 1 and keys at 0, so button "3" checks key "2".
        if (PlayerPrefs.GetString((int.Parse(level) - 1).ToString()) == "1") {
            Prefs.CurLevel = int.Parse(level);
            SceneManager.LoadScene(level);
            UrlController.instance.UploadGameMove("LevelSelection", "LevelButtonClicked", new Dictionary<string, object>() { { "level", level } }, null);
        } else {
            print("Need to unlock");

        }
    }
}
