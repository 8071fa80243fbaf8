/*
 * Runs the in-level canvas. Start reads the active scene's name to choose the music, guides and
 * HUD: names containing "s" are secret levels, and numeric names over 100 count as race levels in
 * OverPanel and NextLevel (200 and up in LevelCompletePanel). The buttons then record progress in
 * Prefs and PlayerPrefs, raise ad events through EventManger and report each action with
 * UrlController.UploadGameMove before loading a scene. Other scripts reach it through the static
 * instance: they call TimeUpdata and JdTextUpdata during play, then LevelCompletePanel or
 * OverPanel at the end. VedioAD stores an ad decision in typeADShow that the next Replay,
 * NextLevel or NextStcret acts on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.U2D;
using UnityEngine.Events;
using ObjDict = System.Collections.Generic.Dictionary<string, object>;

/// <summary>
/// Awake overwrites instance, so the canvas that wakes last is the one other scripts reach.
/// </summary>
public class CanvasScript : MonoBehaviour {

    public static CanvasScript instance;
    protected int levels; // held the value of number of levels
    protected int activeLvl; // held the value of active level
    protected Text starsNumText; // held the reference to the stars text object
    protected Text timeText;
    protected Image jdImage;
    protected AudioSource audioSourceMusic;
    public GameObject levelCompleteGO; // held the reference to the level complete panel object
    public GameObject Over; // held the reference to the level Over panel object
    public Text inGameLvlNo; // held the reference to the in game level number text object
    public AudioSource audioSource;
    public AudioClip swing;
    public AudioClip fail;
    public AudioClip complete;
    public AudioClip stars;
    public AudioClip stars2;
    public AudioClip over;
    public AudioClip game1;
    public AudioClip game2;
    public AudioClip lingshen;
    public GameObject clickGameObgect;
    public GameObject guide;
    public GameObject guide1;
    protected SpriteAtlas spriteAtlas;
    /// <summary>
    /// playStartX and playStartend hold the x of the player and of the "Finish"-tagged object at
    /// Start; JdTextUpdata maps the player's x between them onto 0..1.
    /// </summary>
    protected float playStartX;
    protected float playStartend;
    /// <summary>
    /// Stays 0 until VedioAD runs; 1 means the interstitial was put off to the next Replay,
    /// NextLevel or NextStcret, and 2 means it was already shown.
    /// </summary>
    protected int typeADShow;
    /// <summary>
    /// Key of the skin unlocked by the latest LevelCompletePanel; EquipNow makes it current.
    /// </summary>
    private int lockPlayKey;
    protected List<Image> starsImageList = new List<Image>();
    /// <summary>
    /// Star count from the last completion, 1 to 3; StarsShow reveals this many, and both end
    /// panels report it.
    /// </summary>
    private int starRating = 1;
    /// <summary>
    /// Both hooks are empty here; HookTriggerRace calls PlayRaceScound on instance when it grants a
    /// boost.
    /// </summary>
    public virtual void RaceEnd(PlayData play) {

    }
    public virtual void PlayRaceScound() {

    }
    void Awake () {
        instance = this;
    }
    void Start () {
        spriteAtlas = Resources.Load<SpriteAtlas> ("play");
        // now call all the functions which are related to the scene, only from here we call all the functions
        this.transform.position = Vector3.up * 100;
        if (SceneManager.GetActiveScene ().name != "Menu") // if the scene is not Menu, then call below functions
        {
            // LevelSelection also skips all setup, so Start caches nothing in that scene.
            if (SceneManager.GetActiveScene ().name != "LevelSelection") {
                levels = 30;
                activeLvl = Prefs.CurLevel;
                // Music plays through the first camera's AudioSource, which is also used as
                // audioSource for effects, so the Stop in WinSource and OverSource cuts the music
                // too.
                audioSource = Camera.allCameras[0].transform.GetComponent<AudioSource> ();
                audioSourceMusic = audioSource;
                // Secret scenes hide the level number, show the secret marker and play game2
                // instead of game1.
                if (!SceneManager.GetActiveScene ().name.Contains ("s")) {
                    inGameLvlNo.text = "Level - " + Prefs.CurLevel; // set the current level value to the Text object
                    audioSourceMusic.clip = game1;
                    audioSourceMusic.loop = true;
                    audioSourceMusic.Play ();
                } else {
                    inGameLvlNo.text = "";
                    transform.Find ("Level/secret").gameObject.SetActive (true);
                    audioSourceMusic.clip = game2;
                    audioSourceMusic.loop = true;
                    audioSourceMusic.Play ();
                }

                guide = transform.Find ("guide").gameObject;
                guide.SetActive (false);

                guide1 = transform.Find ("guide1").gameObject;

                // guide1 appears only in scenes "1" and "2", and only outside a movie replay.
                if (SceneManager.GetActiveScene ().name == "1" || SceneManager.GetActiveScene ().name == "2") {
                    if (!GameController.GetGameController ().isMovie) {
                        guide1.SetActive (true);
                    } else {
                        guide1.SetActive (false);
                    }
                } else {
                    guide1.SetActive (false);

                }
                starsNumText = transform.Find ("Level/starsNum/Text").GetComponent<Text> (); // get the reference to the total stars text object
                jdImage = transform.Find ("Level/jd").GetComponent<Image> ();
                timeText = transform.Find ("Movie/time").GetComponent<Text> ();
                // Until this delayed call runs, the stars text keeps the value it has in the
                // scene.
                Invoke ("StarsNumUpdata", 1); // call StarsNumUpdata method after 1 second
                // In a movie replay the Level HUD is swapped for the Movie HUD, which holds
                // timeText and the skip button.
                if (GameController.GetGameController ().isMovie) {
                    transform.Find ("Level").gameObject.SetActive (false);
                    transform.Find ("Movie").gameObject.SetActive (true);
                }
                // The field starts as the inspector prefab and is replaced here by a child copy,
                // so ClickScreen works only after Start has run in a level scene.
                clickGameObgect = Instantiate (clickGameObgect);
                clickGameObgect.transform.SetParent (transform);
                clickGameObgect.SetActive (false);
                // Needs Player.instance and an object tagged "Finish" in the scene; their x
                // positions are the two ends of the progress bar.
                playStartX = Player.instance.transform.position.x;
                playStartend = GameObject.FindGameObjectWithTag ("Finish").transform.position.x;
            }
        }
    }
    /// <summary>
    /// Turning the marker off and on again restarts it at each click. Subtracting half the screen
    /// size turns pixel coordinates into offsets from the centre: a click at (960, 540) on a
    /// 1920x1080 screen lands at (0, 0). ClickScreenActice hides the marker one second later.
    /// </summary>
    public void ClickScreen (Vector3 vector3) {
        clickGameObgect.SetActive (false);
        clickGameObgect.SetActive (true);
        clickGameObgect.transform.localPosition = vector3 - new Vector3 (Screen.width / 2, Screen.height / 2);
        Invoke ("ClickScreenActice", 1);
    }
    void ClickScreenActice () {
        clickGameObgect.SetActive (false);
    }
    /// <summary>
    /// Shows collected over total stars as "cur/total", both read from GameController.
    /// </summary>
    public void StarsNumUpdata () {
        starsNumText.text = string.Format ("{0}/{1}", GameController.GetGameController ().CurStarsNumber, GameController.GetGameController ().StarsNumber);
    }
    /// <summary>
    /// Splits the time into whole seconds and hundredths: 7.5 gives a = 7 and b = 50, shown as
    /// "7:50". b is printed without padding.
    /// </summary>
    public virtual void TimeUpdata (float time) {
        int a = (int) (time * 100 / 100);
        int b = (int) (time * 100 % 100);

        timeText.text = string.Format ("{0}:{1}", a, b);
    }
    /// <summary>
    /// Only the player's own transform moves the bar. The fill is the share of the start-to-finish
    /// distance covered: start 0, finish 50 and x 20 give 0.4.
    /// </summary>
    public virtual void JdTextUpdata (Transform _trans) {
        if (Player.instance.transform == _trans) {
            jdImage.fillAmount = (_trans.position.x - playStartX) / (playStartend - playStartX);
        }
    }
    /// <summary>
    /// Stopping the shared source ends the level music before the completion clip, and the "yanhua"
    /// child is switched on.
    /// </summary>
    public void WinSource () {
        audioSource.Stop ();
        audioSource.PlayOneShot (complete);
        transform.Find ("yanhua").gameObject.SetActive (true);
    }
    void YanHuaSource () {

    }
    public void OverSource () {
        audioSource.Stop ();
        audioSource.PlayOneShot (fail);
    }
    /// <summary>
    /// From WinAdLevel on it flips a coin: Random.Range(0, 100) below 50 shows the interstitial now
    /// and sets 2; otherwise it sets 1 so the next Replay, NextLevel or NextStcret shows it. Below
    /// WinAdLevel, typeADShow keeps its value.
    /// </summary>
    public virtual void VedioAD () {

        if (Prefs.CurLevel >= Prefs.WinAdLevel) {
            if (Random.Range (0, 100) < 50)
            {
                EventManger.fireOut ("InterstitialAdShow", new object[] { });
                typeADShow = 2;
            } else {
                typeADShow = 1;
            }
        }
    }
    public void LevelCompletePanel () // this method call when user complete the level
    {
        // Each level's progress is recorded once: the pass counters rise only while GetLevelPass
        // or GetSecretLevelPass still reads 0, so winning a level again changes no counter.
        if (!SceneManager.GetActiveScene ().name.Contains ("s")) {
            // Numeric scenes of 200 or more are race levels, stored as level 199 + RaceLevel, so
            // race 1 maps to 200.
            if (int.Parse (SceneManager.GetActiveScene ().name) >= 200) {
                if (Prefs.GetLevelPass(199 + Prefs.RaceLevel) == 0) {
                    Prefs.SetLevelPass(199 + Prefs.RaceLevel);
                    Prefs.PassRaceLevel ++;
                }
            } else {
                if (Prefs.GetLevelPass(Prefs.CurLevel) == 0) {
                    Prefs.PassLevel ++; // increase the level pass variable
                    Prefs.SetLevelPass(Prefs.CurLevel);
                    // LevelButtonClicked checks this key for the value "1".
                    PlayerPrefs.SetString(Prefs.CurLevel.ToString(), "1"); // opens the next level in LevelSelection
                }
            }
        } else {
            if (Prefs.GetSecretLevelPass(Prefs.SecretCurLevel) == 0) {
                Prefs.SetSecretLevelPass(Prefs.SecretCurLevel);
                Prefs.PassSecretLevel ++; // increase the level pass variable
            }
        }
        PlayerPrefs.Save (); // save the data into the prefences which we are keeping track throughout the game
        levelCompleteGO.SetActive (true);
        float levelCurStarsNumber = GameController.GetGameController().LevelCurStarsNumber;
        float levelStarsNumber = GameController.GetGameController().LevelStarsNumber;
        // Turns the stars collected into a ratio, and a level with no stars counts as 1. For
        // example, 3 of 4 gives 0.75, a 75% bar and 2 stars under the thresholds below.
        levelStarsNumber = levelStarsNumber == 0 ? 1f : levelCurStarsNumber / levelStarsNumber;
        Image jdt = levelCompleteGO.transform.Find ("StarsJdt/jdt").GetComponent<Image> ();
        jdt.fillAmount = levelStarsNumber;
        int jd = (int) (levelStarsNumber * 100F);
        Text jdtT = levelCompleteGO.transform.Find ("StarsJdt/Text").GetComponent<Text> ();
        jdtT.text = jd.ToString () + "%";
        // StarsShow reads this list, so it is refilled with the three star images before the
        // coroutine starts.
        starsImageList.Clear ();
        Image img = levelCompleteGO.transform.Find ("Stars/1/Image").GetComponent<Image> ();
        starsImageList.Add (img);
        img = levelCompleteGO.transform.Find ("Stars/2/Image").GetComponent<Image> ();
        starsImageList.Add (img);
        img = levelCompleteGO.transform.Find ("Stars/3/Image").GetComponent<Image> ();
        starsImageList.Add (img);
        starRating = 1;
        // 80% and above earns 3 stars, 50% to 79% earns 2, and anything lower earns 1.
        if (jd >= 80) {
            starRating = 3;
        } else if (jd >= 50) {
            starRating = 2;
        }
        StartCoroutine ("StarsShow");
        // Each of the three labels gets a random number from 1 to 999, because the int overload of
        // Random.Range excludes its upper bound.
        for (int i = 0; i < 3; i++) {
            string st = string.Format ("play/{0}/Text", i + 1);
            Text play = levelCompleteGO.transform.Find (st).GetComponent<Text> ();
            play.text = "PLAY" + Random.Range (1, 1000);
        }
        // The secret-level teaser appears only on normal levels while the next secret level is
        // still unpassed. Once CurLevel reaches PassSecretLevel times MaxSecret, the bar is full
        // and its image shows. Before that, the bar shows CurLevel % MaxSecret over MaxSecret and
        // the button is disabled; MaxSecret 10 and level 7 give 0.7.
        if (!SceneManager.GetActiveScene ().name.Contains ("s") && Prefs.GetSecretLevelPass (Prefs.PassSecretLevel) == 0) {
            if (Prefs.CurLevel >= Prefs.PassSecretLevel * ConfigController.Config.MaxSecret) {
                levelCompleteGO.transform.Find ("NextStcret/Image").gameObject.SetActive (true);
                levelCompleteGO.transform.Find ("NextStcret/NextStcret").GetComponent<Image> ().fillAmount = 1;
            } else {
                levelCompleteGO.transform.Find ("NextStcret/NextStcret").GetComponent<Image> ().fillAmount = (float)
                    (Prefs.CurLevel % ConfigController.Config.MaxSecret) / ConfigController.Config.MaxSecret;
                levelCompleteGO.transform.Find ("NextStcret/NextStcret").GetComponent<Button> ().enabled = false;
            }
        } else {
            levelCompleteGO.transform.Find ("NextStcret").gameObject.SetActive (false);
        }
        // The run totals are zeroed so the next scene starts counting from nothing.
        GameController.GetGameController ().CurStarsNumber = 0;
        GameController.GetGameController ().StarsNumber = 0;
        // At most one skin is unlocked per completion, and skins already at 1 are skipped.
        // SkinLockCondition packs a kind and a threshold. 2xxxx means secret level xxxx, checked
        // against SecretCurLevel only in secret scenes. 1xxxx means level xxxx, checked against
        // CurLevel in any scene, so 10015 unlocks once CurLevel is 15 or more. The unlocked key
        // goes to lockPlayKey, and its sprite fills the equip popup.
        foreach (var item in Prefs.GetSkinLock ()) {
            if (item.Value == 1) {
                continue;
            }
            if (SceneManager.GetActiveScene().name.Contains("s") && Prefs.SkinLockCondition[item.Key] / 20000 == 1) {
                if (Prefs.SecretCurLevel >= Prefs.SkinLockCondition[item.Key] % 20000) {
                    Prefs.SetSkinLock (item.Key);
                    transform.Find("equip").gameObject.SetActive(true);
                    transform.Find("equipbg").gameObject.SetActive(true);
                    transform.Find("equip/play").GetComponent<Image>().sprite = spriteAtlas.GetSprite (string.Format("character{0}01", item.Key));
                    lockPlayKey = item.Key;
                    break;
                }
            } else if (Prefs.SkinLockCondition[item.Key] / 10000 == 1) {
                if (Prefs.CurLevel >= Prefs.SkinLockCondition[item.Key] % 10000) {
                    Prefs.SetSkinLock (item.Key);
                    transform.Find("equip").gameObject.SetActive(true);
                    transform.Find("equipbg").gameObject.SetActive(true);
                    transform.Find("equip/play").GetComponent<Image>().sprite = spriteAtlas.GetSprite (string.Format("character{0}01", item.Key));
                    lockPlayKey = item.Key;
                    break;
                }
            }
        }
        // Secret levels are reported with an "s" prefix. Normal levels also send rich events when
        // levels 4, 8, 12 and 20 are won.
        if (SceneManager.GetActiveScene ().name.Contains ("s")) {
            UrlController.instance.UploadGameMove ("Game", "win", new ObjDict () {
                { "Level", "s" + Prefs.SecretCurLevel },
                { "starRating", starRating },
            }, null);
        } else {
            UrlController.instance.UploadGameMove ("Game", "win", new ObjDict () {
                { "Level", Prefs.CurLevel },
                    { "starRating", starRating },
                },
                null);
            Dictionary<string, string> eventValues = new Dictionary<string, string>();
            eventValues.Add("af_LevelComplete", "" + Prefs.CurLevel);
            eventValues.Add("af_starRating", "" + starRating);
            if (Prefs.CurLevel == 4) {
                AppsFlyer.trackRichEvent("LEVEL_4", eventValues);    
            }
            if (Prefs.CurLevel == 8) {
                AppsFlyer.trackRichEvent("LEVEL_8", eventValues);    
            }
            if (Prefs.CurLevel == 12) {
                AppsFlyer.trackRichEvent("LEVEL_12", eventValues);    
            }
            if (Prefs.CurLevel == 20) {
                AppsFlyer.trackRichEvent("LEVEL_20", eventValues);    
            }
        }
    }
    /// <summary>
    /// Reveals starRating stars half a second apart with a chime each; it is started by name from
    /// LevelCompletePanel.
    /// </summary>
    IEnumerator StarsShow () {
        for (int i = 0; i < starRating; i++) {
            starsImageList[i].gameObject.SetActive (true);
            audioSource.PlayOneShot (stars2);
            yield return new WaitForSeconds (0.5f);
        }
    }
    public void OverPanel () {
        // this method call when user Lose the level
        string name = SceneManager.GetActiveScene ().name;
        // Race scenes (numeric names over 100) restart at once and show no panel.
        if (name.Contains ("s") || int.Parse (name) <= 100) {

        } else {
            Replay();
            return;
        }
        // From LoseAdLevel on, the panel shows only on every second loss, together with an
        // interstitial, and not at all while m_isUnlockPauseAd is set; every other loss restarts
        // straight away. Below LoseAdLevel the panel always shows.
        if (Prefs.CurLevel >= Prefs.LoseAdLevel) {
            Prefs.OverNumber ++;
            if (Prefs.OverNumber >= 2 && !Advertisement.GetAdvertisement ().m_isUnlockPauseAd) {
                Prefs.OverNumber = 0;
                EventManger.fireOut ("InterstitialAdShow", new object[] { });
            } else {
                Replay();
                return;
            }
        }
        audioSource.PlayOneShot (over);
        Over.SetActive (true);
        // A loss always shows an empty bar at 0%.
        float levelCurStarsNumber = 0;
        Image jdt = Over.transform.Find ("StarsJdt/jdt").GetComponent<Image> ();
        jdt.fillAmount = levelCurStarsNumber;
        int jd = (int) (levelCurStarsNumber * 100F);
        Text jdtT = Over.transform.Find ("StarsJdt/Text").GetComponent<Text> ();
        jdtT.text = jd.ToString () + "%";
        List<Image> starsImageList = new List<Image> ();
        Image img = Over.transform.Find ("Stars/1/Image").GetComponent<Image> ();
        starsImageList.Add (img);
        img = Over.transform.Find ("Stars/2/Image").GetComponent<Image> ();
        starsImageList.Add (img);
        img = Over.transform.Find ("Stars/3/Image").GetComponent<Image> ();
        starsImageList.Add (img);
        int overStarRating = 1;
        if (jd >= 80) {
            overStarRating = 3;
        } else if (jd >= 50) {
            overStarRating = 2;
        }
        for (int i = 0; i < 3; i++) {
            string st = string.Format ("play/{0}/Text", i + 1);
            Text play = Over.transform.Find (st).GetComponent<Text> ();
            play.text = "PLAY" + Random.Range (1, 1000);
        }
        // Secret levels swap the video button for a plain Next button.
        if (SceneManager.GetActiveScene ().name.Contains ("s")) {
            Over.transform.Find("Next").gameObject.SetActive(true);
            Over.transform.Find("VideoNext").gameObject.SetActive(false);
        }
        GameController.GetGameController ().CurStarsNumber = 0;
        GameController.GetGameController ().StarsNumber = 0;
        if (SceneManager.GetActiveScene ().name.Contains ("s")) {
            UrlController.instance.UploadGameMove ("Game", "lose", new ObjDict () {
                { "Level", "s" + Prefs.SecretCurLevel },
                    { "starRating", starRating },
                },
                null);
        } else {
            UrlController.instance.UploadGameMove ("Game", "lose", new ObjDict () {
                { "Level", Prefs.CurLevel },
                    { "starRating", starRating },
                },
                null);
        }
    }
    /// <summary>
    /// HomeBtn and LevelSelection zero the run totals before leaving the level.
    /// </summary>
    public void HomeBtn () // hold the refernce to the home button
    {
        GameController.GetGameController ().CurStarsNumber = 0;
        GameController.GetGameController ().StarsNumber = 0;
        print ("something");
        SceneManager.LoadScene ("Menu"); // load the menu scene
        UrlController.instance.UploadGameMove ("Game", "HomeButtomClick", new ObjDict (), null);
    }
    public void LevelSelection () // hold the refernce to the level selection button
    {
        GameController.GetGameController ().CurStarsNumber = 0;
        GameController.GetGameController ().StarsNumber = 0;
        SceneManager.LoadScene ("LevelSelection"); // load the level selection scene
        UrlController.instance.UploadGameMove ("Game", "LevelSelectionButtomClick", new ObjDict (), null);
    }
    /// <summary>
    /// Shows the ad that VedioAD put off (typeADShow 1), then reloads the current scene.
    /// </summary>
    public void Replay () // held the reference to the replay button
    {
        if (Prefs.CurLevel >= Prefs.WinAdLevel && typeADShow == 1) {
            EventManger.fireOut ("InterstitialAdShow", new object[] { });
        }
        GameController.GetGameController ().CurStarsNumber = 0;
        GameController.GetGameController ().StarsNumber = 0;
        SceneManager.LoadScene (SceneManager.GetActiveScene ().name); // hold the refenece of the current scene, here it is Level scene
        // LoadScene finishes on the next frame, so GetActiveScene here still names the level being
        // left, and the upload reports that level.
        if (SceneManager.GetActiveScene ().name.Contains ("s")) {
            UrlController.instance.UploadGameMove ("Game", "ReplayButtomClick", new ObjDict () {
                { "Level", "s" + Prefs.SecretCurLevel },
            }, null);
        } else {
            UrlController.instance.UploadGameMove ("Game", "ReplayButtomClick", new ObjDict () {
                { "Level", Prefs.CurLevel },
            }, null);
        }
    }
    /// <summary>
    /// Passes VideoNextClick as the callback of the "VideoAdShowUnlock" event; that callback raises
    /// PassLevel and calls NextLevel, which moves past the current level.
    /// </summary>
    public void VideoNext () {
        System.Action a = VideoNextClick;
        EventManger.fireOut ("VideoAdShowUnlock", new object[] { a });
        UrlController.instance.UploadGameMove ("Game", "VideoNext", new ObjDict () {
            { "level", Prefs.CurLevel },
        }, null);
    }
    public void VideoNextClick () {
        Prefs.PassLevel ++;
        NextLevel();
    }
    public void NextLevel () // hold the reference of the next level button
    {
        string name = SceneManager.GetActiveScene ().name;
        // Secret and regular scenes go on below. Race scenes load the next race scene and return
        // before any ad or counter reset.
        if (name.Contains ("s") || int.Parse (name) <= 100) {

        } else {
            Prefs.RaceLevel = Prefs.PassRaceLevel;
            // Race levels cycle through scenes 200 to 200+MaxRace-1, as in Menu: with MaxRace 5 and
            // PassRaceLevel 7, this loads scene 201.
            SceneManager.LoadScene ((Prefs.PassRaceLevel - 1) % ConfigController.Config.MaxRace + 200 + "");
            return;
        }
        if (Prefs.CurLevel >= Prefs.WinAdLevel && typeADShow == 1) {
            EventManger.fireOut ("InterstitialAdShow", new object[] { });
        }
        GameController.GetGameController ().CurStarsNumber = 0;
        GameController.GetGameController ().StarsNumber = 0;
        // Both current levels jump to the highest passed values, so the next scene comes from
        // PassLevel, not from CurLevel + 1.
        Prefs.CurLevel = Prefs.PassLevel;
        Prefs.SecretCurLevel = Prefs.PassSecretLevel;
        // scene is current level + passlevel, now load the scene named activelevel
        if (Prefs.CurLevel > ConfigController.Config.MaxLevle) {
            // Past MaxLevle, levels cycle through CFLevel scenes starting at 21: with MaxLevle 40
            // and CFLevel 20, level 45 loads scene 26 and level 60 loads scene 21.
            SceneManager.LoadScene ((Prefs.CurLevel - ConfigController.Config.MaxLevle) % ConfigController.Config.CFLevel + 21 + "");
        } else {
            SceneManager.LoadScene (Prefs.CurLevel + "");
        }
        UrlController.instance.UploadGameMove ("Game", "NextLevel", new ObjDict () {
            { "level", Prefs.CurLevel },
        }, null);

    }
    public void NextStcret () // hold the reference of the next secret level button
    {
        if (Prefs.CurLevel >= Prefs.WinAdLevel && typeADShow == 1) {
            EventManger.fireOut ("InterstitialAdShow", new object[] { });
        }
        // Secret scenes cycle from s1 to sMaxSecret: with MaxSecret 5 and PassSecretLevel 7, this
        // loads s2. The run totals are not reset here.
        int curLevle = (Prefs.PassSecretLevel - 1) % ConfigController.Config.MaxSecret + 1;
        SceneManager.LoadScene ("s" + curLevle);
        UrlController.instance.UploadGameMove ("Game", "Stcret", new ObjDict () {
            { "level", "s" + curLevle },
        }, null);

    }
    public void LevelButtonClicked () // hold the reference of the each level buttons
    {
        GameController.GetGameController ().CurStarsNumber = 0;
        GameController.GetGameController ().StarsNumber = 0;
        string click;
        // The clicked button's GameObject name is both the PlayerPrefs key and the scene to load;
        // it loads only when LevelCompletePanel has stored "1" under that key.
        click = EventSystem.current.currentSelectedGameObject.name; // get the current clicked button name
        if (PlayerPrefs.GetString (click) == "1") // if the level is unlocked, this will allow to play
        {
            SceneManager.LoadScene (click); // load scene with selected level
        } else {
            print ("Need to unlock"); // else printed as Need to unlock
        }
    }
    public void SkipIsNo () {
        transform.Find ("Movie/skip").gameObject.SetActive (false);
    }
    /// <summary>
    /// Hides the skip button first, then calls Player.instance.WinGame.
    /// </summary>
    public void Skip () {
        SkipIsNo();
        Player.instance.WinGame();
        if (SceneManager.GetActiveScene().name.Contains ("s")) {
            UrlController.instance.UploadGameMove ("Game", "Skip", new ObjDict () {
                { "Level", "s" + Prefs.SecretCurLevel },
            }, null);
        } else {
            UrlController.instance.UploadGameMove ("Game", "Skip", new ObjDict () {
                { "Level", Prefs.CurLevel },
            }, null);
        }
    }
    /// <summary>
    /// Reloads the level with isMovie set, so Start shows the Movie HUD and hides guide1.
    /// </summary>
    public void ReplayMovie () {
        GameController.GetGameController ().isMovie = true;
        SceneManager.LoadScene (SceneManager.GetActiveScene ().name); // hold the refenece of the current scene, here it is Level scene
        if (SceneManager.GetActiveScene ().name.Contains ("s")) {
            UrlController.instance.UploadGameMove ("Game", "ReplayMovie", new ObjDict () {
                { "Level", "s" + Prefs.SecretCurLevel },
            }, null);
        } else {
            UrlController.instance.UploadGameMove ("Game", "ReplayMovie", new ObjDict () {
                { "Level", Prefs.CurLevel },
            }, null);
        }
    }
    /// <summary>
    /// Loads the recording "&lt;scene&gt;-1.json" through UserData and copies its entries into a
    /// new list for GameController. It then reloads the scene with isMovie and isMe set; an empty
    /// recording leaves the list empty.
    /// </summary>
    public void ButtonGamePlay () {
        string str = string.Format ("{0}-1.json", SceneManager.GetActiveScene ().name);
        PlayerMovieDataList playerMovieDataList = UserData.GetManager ().GetRecJson (str);
        List<PlayerMovieData> actionTimeRec = new List<PlayerMovieData> ();
        if (playerMovieDataList.d.Length > 0) {
            actionTimeRec.Clear ();
            for (int i = 0; i < playerMovieDataList.d.Length; i++) {
                actionTimeRec.Add (playerMovieDataList.d[i]);
            }
        }
        GameController.GetGameController ().actionTimeRec = actionTimeRec;
        GameController.GetGameController ().isMovie = true;
        GameController.GetGameController ().isMe = true;
        SceneManager.LoadScene (SceneManager.GetActiveScene ().name); // hold the refenece of the current scene, here it is Level scene
        if (SceneManager.GetActiveScene ().name.Contains ("s")) {
            UrlController.instance.UploadGameMove ("Game", "ButtonGamePlay", new ObjDict () {
                { "Level", "s" + Prefs.SecretCurLevel },
            }, null);
        } else {
            UrlController.instance.UploadGameMove ("Game", "ButtonGamePlay", new ObjDict () {
                { "Level", Prefs.CurLevel },
            }, null);
        }
    }
    /// <summary>
    /// Closes the unlock popup and makes the skin from LevelCompletePanel current; ReturnEquipNow
    /// closes the popup without changing the skin.
    /// </summary>
    public void EquipNow () {
        transform.Find("equip").gameObject.SetActive(false);
        transform.Find("equipbg").gameObject.SetActive(false);
        Prefs.CurSkin = lockPlayKey;
    }
    public void ReturnEquipNow () {
        transform.Find("equip").gameObject.SetActive(false);
        transform.Find("equipbg").gameObject.SetActive(false);
    }
}
