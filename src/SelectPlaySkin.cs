/*
 * Builds the skin selection screen on two scroll pages and previews the chosen skin. Start creates
 * a separate PlayCamera. LevelUnLock fills page 0 with skins whose lock condition divided by 10000
 * is 1, and VideoUnLock fills page 1 with those whose quotient is 3; each cell is named after its
 * skin number. SelectSkin, driven by a cell, moves the highlight, previews the character and saves
 * the skin only if it is unlocked. Previewing a locked video skin fires an event whose callback,
 * VideoSkinLock, unlocks and selects it. Return runs actionClick and destroys both the camera and
 * this screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

public class SelectPlaySkin : MonoBehaviour {

    public System.Action actionClick;
	// Use this for initialization
	void Start () {
        transform.GetComponent<Canvas>().worldCamera = Camera.main;
        lockText = transform.Find("tiaojian").GetComponent<Text>();
	    // The preview camera is a separate root object, so Return has to destroy it itself.
	    playCamera = Instantiate(Resources.Load<GameObject>("Prefab/PlayCamera"));
        playCamera.transform.localScale = Vector3.one;
        playCamera.transform.position = new Vector3(0,1,-10);
        guang = playCamera.transform.Find("genghuan").gameObject;
        spriteAtlas = Resources.Load<SpriteAtlas>("palySelet");
        // The page builders must run after playCamera, guang and spriteAtlas are set, because the
        // current skin's cell calls SelectPlayShow and uses atlas lookups. Both builders reuse the
        // grid and clone fields, which end up pointing at page 1.
        LevelUnLock();
        VideoUnLock();
	    // A quotient of 3, as with a condition of 30005, means the saved skin sits on the video
	    // page, so the pager opens on page 1.
	    if (Prefs.SkinLockCondition[Prefs.CurSkin] / 10000 == 3)
	    {
	        transform.Find("SnapScrollRect").GetComponent<SnapScrollRect>().SetPages(1);
	    }
     }

    void LevelUnLock()
    {
        grid = transform.Find("SnapScrollRect/0/grid").gameObject;
        clone = transform.Find("SnapScrollRect/0/clone").gameObject;
        Dictionary<int, int> _skinLocks = Prefs.GetSkinLock();
        foreach (KeyValuePair<int,int> pair in _skinLocks)
        {
            // Integer division groups the skins: 10004 / 10000 is 1, so only group-1 skins get a
            // cell on this page.
            if(Prefs.SkinLockCondition[pair.Key]/10000 != 1)continue;
            GameObject _object = Instantiate(clone);
            _object.transform.SetParent(grid.transform);
            _object.SetActive(true);
            _object.transform.localScale = Vector3.one;
            _object.transform.localPosition = Vector3.zero;
            // SelectSkin parses this name back into the skin number, so it must stay the bare key.
            _object.name = pair.Key.ToString();
            _object.transform.Find("icon").gameObject.SetActive(true);
            _object.transform.Find("icon").GetComponent<Image>().sprite = spriteAtlas.GetSprite(string.Format("playicon{0}", pair.Key));
            if (pair.Key == Prefs.CurSkin)
            {
                _object.GetComponent<Image>().sprite = spriteAtlas.GetSprite("frameSelect");
                _object.transform.Find("select").gameObject.SetActive(true);
                lockText.text = Prefs.SkinLockText[pair.Key];
                SelectPlayShow(pair.Key);
                oldSelectClone = _object;
                // oldSelect and oldSelectClone track the highlighted cell so that SelectSkin and
                // VideoSkinLock can restyle it.
                oldSelect = pair.Key;
            }
            else
            {
                // A value of 1 in the lock map means unlocked; any other value shows the locked
                // frame and badge.
                if (pair.Value == 1)
                {
                    _object.GetComponent<Image>().sprite = spriteAtlas.GetSprite("frame");
                    _object.transform.Find("unSelect").gameObject.SetActive(true);
                }
                else
                {
                    _object.GetComponent<Image>().sprite = spriteAtlas.GetSprite("frameNo");
                    _object.transform.Find("unLock").gameObject.SetActive(true);
                    if (Prefs.SkinLockCondition[pair.Key] / 10000 == 1)
                    {
                        _object.transform.Find("unLock/level").gameObject.SetActive(true);
                    }
                    else if (Prefs.SkinLockCondition[pair.Key] / 10000 == 2)
                    {
                        _object.transform.Find("unLock/ts").gameObject.SetActive(true);
                    }
                }
            }
            
        }
        // A trailing placeholder cell with its button disabled closes the grid and cannot be
        // selected.
        GameObject _object1 = Instantiate(clone);
        _object1.transform.SetParent(grid.transform);
        _object1.SetActive(true);
        _object1.transform.localScale = Vector3.one;
        _object1.transform.localPosition = Vector3.zero;
        _object1.transform.Find("no").gameObject.SetActive(true);
        _object1.GetComponent<Image>().sprite = spriteAtlas.GetSprite("frameNo");
        _object1.GetComponent<Button>().enabled = false;
    }

    void VideoUnLock()
    {
        grid = transform.Find("SnapScrollRect/1/grid").gameObject;
        clone = transform.Find("SnapScrollRect/1/clone").gameObject;
        Dictionary<int, int> _skinLocks = Prefs.GetSkinLock();
        foreach (KeyValuePair<int, int> pair in _skinLocks)
        {
            // Only group-3 skins land on this page, and every locked one shows the "ts" badge.
            if (Prefs.SkinLockCondition[pair.Key] / 10000 != 3) continue;
            GameObject _object = Instantiate(clone);
            _object.transform.SetParent(grid.transform);
            _object.SetActive(true);
            _object.transform.localScale = Vector3.one;
            _object.transform.localPosition = Vector3.zero;
            _object.name = pair.Key.ToString();
            _object.transform.Find("icon").gameObject.SetActive(true);
            _object.transform.Find("icon").GetComponent<Image>().sprite = spriteAtlas.GetSprite(string.Format("playicon{0}", pair.Key));
            if (pair.Key == Prefs.CurSkin)
            {
                _object.GetComponent<Image>().sprite = spriteAtlas.GetSprite("frameSelect");
                _object.transform.Find("select").gameObject.SetActive(true);
                lockText.text = Prefs.SkinLockText[pair.Key];
                SelectPlayShow(pair.Key);
                oldSelectClone = _object;
                oldSelect = pair.Key;
            }
            else
            {
                if (pair.Value == 1)
                {
                    _object.GetComponent<Image>().sprite = spriteAtlas.GetSprite("frame");
                    _object.transform.Find("unSelect").gameObject.SetActive(true);
                }
                else
                {
                    _object.GetComponent<Image>().sprite = spriteAtlas.GetSprite("frameNo");
                    _object.transform.Find("unLock").gameObject.SetActive(true);
                    _object.transform.Find("unLock/ts").gameObject.SetActive(true);
                }
            }
        }
        GameObject _object1 = Instantiate(clone);
        _object1.transform.SetParent(grid.transform);
        _object1.SetActive(true);
        _object1.transform.localScale = Vector3.one;
        _object1.transform.localPosition = Vector3.zero;
        _object1.transform.Find("no").gameObject.SetActive(true);
        _object1.GetComponent<Image>().sprite = spriteAtlas.GetSprite("frameNo");
        _object1.GetComponent<Button>().enabled = false;
    }
    public void SelectSkin(GameObject _object)
    {
        // int.Parse throws on a non-numeric name; cells made by LevelUnLock and VideoUnLock carry
        // the skin number.
        int type = int.Parse(_object.name);
        Dictionary<int, int> _skinLocks = Prefs.GetSkinLock();
        // The old cell gets the plain frame, or the locked one while it is still locked.
        oldSelectClone.GetComponent<Image>().sprite = spriteAtlas.GetSprite(_skinLocks[oldSelect] == 1 ? "frame" : "frameNo");
        // Only an unlocked old cell swaps its markers back; a locked one keeps its unLock badge.
        if (_skinLocks[oldSelect] == 1)
        {
            oldSelectClone.transform.Find("select").gameObject.SetActive(false);
            oldSelectClone.transform.Find("unSelect").gameObject.SetActive(true);
        }
        _object.GetComponent<Image>().sprite = spriteAtlas.GetSprite("frameSelect");
        if (_skinLocks[type] == 1)
        {
            _object.transform.Find("select").gameObject.SetActive(true);
            _object.transform.Find("unSelect").gameObject.SetActive(false);
        }
        oldSelectClone = _object;
        oldSelect = type;
        SelectPlayShow(type);
        lockText.text = Prefs.SkinLockText[type];
        // A locked skin is still highlighted and previewed, but Prefs.CurSkin changes only for
        // unlocked ones, so the saved choice can differ from the highlight.
        if (_skinLocks[type] == 1)
        {
            Prefs.CurSkin = type;
        }
    }

    private void SelectPlayShow(int type)
    {
        // Only one preview exists at a time, so the previous character is destroyed first.
        if (character != null)
        {
            Destroy(character);
        }
        string typeString = string.Empty;
        // Skin 4 loads the prefab "play/character401".
        typeString = string.Format("play/character{0}01",  type);
        GameObject cha1 = Resources.Load<GameObject>(typeString);
        character = Instantiate(cha1);
        character.transform.SetParent(playCamera.transform);
        character.SetActive(true);
        character.transform.localScale = Vector3.one;
        character.transform.localPosition = new Vector3(0.53f,4.6f,15);
        // Each call plays a fresh copy of guang at the template's place and removes it after 2
        // seconds, leaving the template untouched.
        GameObject guang1 = Instantiate(guang);
        guang1.SetActive(true);
        guang1.transform.SetParent(guang.transform.parent);
        guang1.transform.localPosition = guang.transform.localPosition;
        guang1.transform.localScale = guang.transform.localScale; 
        Destroy(guang1,2);
        // For a locked group-3 skin, this stores its number in videoSkinType for the callback,
        // asks for a video ad through the event with VideoSkinLock as the action, and logs the
        // preview.
        if (Prefs.GetSkinLock()[type] == 0 && Prefs.SkinLockCondition[type]/10000 == 3)//视频解锁
        {
            videoSkinType = type;
            System.Action action = VideoSkinLock;
            EventManger.fireOut("VideoAdShowUnlock",action);
            UrlController.instance.UploadGameMove("Menu", "LockSkin", new Dictionary<string, object>()
            {
                {"Skin",typeString }
            });
            
        }
    }

    /// <summary>
    /// Runs as the ad callback: it unlocks and saves videoSkinType, then restyles oldSelectClone,
    /// which is that skin's cell only if no other cell was picked in between.
    /// </summary>
    private void VideoSkinLock()
    {
        Prefs.SetSkinLock(videoSkinType);
        Prefs.CurSkin = videoSkinType;
        oldSelectClone.GetComponent<Image>().sprite = spriteAtlas.GetSprite("frameSelect");
        oldSelectClone.transform.Find("select").gameObject.SetActive(true);
        oldSelectClone.transform.Find("unLock").gameObject.SetActive(false);
    }

    private int videoSkinType = 6;
    void SetGuang()
    {
        guang.SetActive(false);
    }
    public void Return()
    {
        if (actionClick != null)
        {
            actionClick();
        }
        Destroy(playCamera);
        Destroy(this.gameObject);
    }
    
    private Text lockText;
    private GameObject grid;
    private GameObject clone;
    private SpriteAtlas spriteAtlas;

    private GameObject oldSelectClone;
    private GameObject guang;

    private GameObject playCamera;
    private int oldSelect;
    private GameObject character;
}
