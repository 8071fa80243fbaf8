/*
 * Talks to the statistics server through a single form-POST coroutine. The server calls cover
 * device registration, event logging, replay upload and download, and ad-frequency settings. Every
 * public request clears and refills the shared postData dictionary, then starts PostUrl, which
 * posts it and hands the response text to a callback only on success. Start schedules registration
 * at 0.7 seconds and the ad-settings fetch at 1 second, and the ad-settings reply is then logged
 * back as an event. Calls that need a user id start registration instead when Prefs.UserID is
 * empty, and send nothing themselves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using UnityEngine;

public class UrlController : MonoBehaviour
{

    /*********************/
    /****私有变量申明*****/
    /*********************/

    //单例模式
    public static UrlController instance;

    public bool isobject = true;

    //请求链接
    const string m_UploadGameMoveDate = "http://203.0.113.10/index.php?m=GameRec&c=index&a=UploadGameMoveDate";
    const string m_GetGameUser = "http://203.0.113.10/index.php?m=GameRec&c=index&a=Get_game_user";
    const string m_Get_Level_AD = "http://203.0.113.10/index.php?m=GameRec&c=index&a=Get_Level_AD";
    const string m_UserSaveReplay = "http://203.0.113.10/index.php?m=GameRec&c=index&a=UserSaveReplay";
    const string m_UserLoadReplay = "http://203.0.113.10/index.php?m=GameRec&c=index&a=UserLoadReplay2";
    const string userLoadRaceReplay = "http://203.0.113.10/index.php?m=GameRec&c=index&a=UserLoadRaceReplay";

    //用于请求的data
    Dictionary<string, string> postData = new Dictionary<string, string>();

    void Awake()
    {
        // A later awoken copy replaces this static reference.
        instance = this;
    }

    /// <summary>
    /// post请求
    /// </summary>
    IEnumerator PostUrl(string url, Dictionary<string, string> postData, Action<string> action)
    {
        // The form is filled from the dictionary during the coroutine's first step, which
        // StartCoroutine runs at once, so callers may clear the shared dictionary right after
        // starting it.
        // GAME_SERVER, where it is set, takes the place of the server address in the links above.
        string server = Environment.GetEnvironmentVariable("GAME_SERVER");
        if (!string.IsNullOrEmpty(server))
            url = server.TrimEnd('/') + url.Substring(url.IndexOf("/index.php"));
        WWWForm form = new WWWForm();
        /*添加data按照已有fo提交键值对即可*/
        foreach (var p in postData)
        {
            form.AddField(p.Key, p.Value);
        }
        WWW www = new WWW(url, form);
        yield return www;
        // On a network error the message is only logged and the callback is never called, so
        // callers get no reply at all on failure.
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogError(www.error);
        }
        else
        {
            //返回响应数据
            if (action != null)
                action(www.text);
        }
    }

    // Use this for initialization
    void Start()
    {
        //初始化的时候获取游戏玩家对象
        Invoke("SetGameUser", 0.7f);
        // Its reply is logged through UploadGameMove, which drops the event and retries
        // registration if the registration reply has not yet set the user id.
        Invoke("GetAdvertisementData", 1f);
    }

    public void SetGameUser()
    {
        // Registration happens only while no user id is stored; once RevertGameUser has saved a
        // reply, this returns at once.
        if (Prefs.UserID != string.Empty)
            return;
        postData.Clear();
        postData["UserName"] = SystemInfo.deviceUniqueIdentifier;
        postData["GameName"] = "StickManMoon";
        postData["IPaddr"] = GetIP();
        postData["Version"] = Application.version;
        StartCoroutine(PostUrl(m_GetGameUser, postData, RevertGameUser));
    }

    /// <summary>
    /// Resolves the local host name and returns the third address in its address list as text, or
    /// the last one where the list is shorter.
    /// </summary>
    public string GetIP()
    {
        var _hostName = Dns.GetHostName();
        var _ipEntry = Dns.GetHostEntry(_hostName);
        var _addr = _ipEntry.AddressList;
        var _ip = _addr[Math.Min(2, _addr.Length - 1)].ToString();
        Debug.Log(_addr.Length + " " + _ip);
        return _ip;
    }

    /// <summary>
    /// The whole response body is taken as the user id, and the display name is that id prefixed
    /// with PLAY.
    /// </summary>
    void RevertGameUser(string data)
    {
        //返回这台机器的id
        Prefs.UserID = data;
        Prefs.UserName = "PLAY" + data;

    }


    /// <summary>
    /// 上传操作数据
    /// </summary>
    public void UploadGameMove(string ModuleName, string EventName, string Param, Action<string> action = null)
    {
        // Events sent before registration completes are not queued: this starts registration and
        // discards the event.
        if (Prefs.UserID == string.Empty)
        {
            SetGameUser();
            return;
        }
        postData.Clear();
        postData["GameName"] = "StickManMoon";
        postData["UserID"] = Prefs.UserID;
        postData["ModuleName"] = ModuleName;
        postData["EventName"] = EventName;
        postData["Param"] = Param;
        postData["Version"] = Application.version;
        StartCoroutine(PostUrl(m_UploadGameMoveDate, postData, action));
    }

    public void UploadGameMove(string ModuleName, string EventName, Dictionary<string, object> dic, Action<string> action = null)
    {
        if (Prefs.UserID == string.Empty)
        {
            SetGameUser();
            return;
        }
        string Param = string.Empty;
        // A null dictionary sends nothing, not even an event with an empty parameter.
        if (dic != null)
        {
            foreach (var item in dic)
            {
                // Each pair is appended as key:value followed by a comma, so {a:1, b:2} becomes
                // "a:1,b:2," with a trailing comma.
                Param = string.Format("{0}{1}:{2},", Param, item.Key, item.Value.ToString());
            }

            postData.Clear();
            postData["GameName"] = "StickManMoon";
            postData["UserID"] = Prefs.UserID;
            postData["ModuleName"] = ModuleName;
            postData["EventName"] = EventName;
            postData["Param"] = Param;
            postData["Version"] = Application.version;
            StartCoroutine(PostUrl(m_UploadGameMoveDate, postData, action));
        }
    }

    //获取广告数据
    public void GetAdvertisementData()
    {
        postData.Clear();
        postData["GameName"] = "StickManMoon";
        StartCoroutine(PostUrl(m_Get_Level_AD, postData, UpdataAdvertisementData));
    }

    /// <summary>
    /// Expects a reply such as "3:5", which sets LoseAdLevel to 3 and WinAdLevel to 5. With fewer
    /// than two parts the stored values stay unchanged, and parts after the second are ignored.
    /// </summary>
    void UpdataAdvertisementData(string data)
    {
        List<string> list = getStrListWithChar(data, ":");
        if (list.Count >= 2)
        {
            Prefs.LoseAdLevel = int.Parse(list[0]);
            Prefs.WinAdLevel = int.Parse(list[1]);
        }
        UploadGameMove("Url", "UpdataAdvertisement", new Dictionary<string, object>() {
            {"LoseAdLevel", Prefs.LoseAdLevel },
            {"WinAdLevel",Prefs.WinAdLevel }
        });
    }


    /// <summary>
    /// Cuts str at each occurrence of tagert but skips only one character after each match, so the
    /// separator must be a single character. For example "a::b" gives "a", "", "b". A null or empty
    /// string gives an empty list, and a string without the separator gives the whole string.
    /// </summary>
    public static List<string> getStrListWithChar(string str, string tagert)
    {
        var list = new List<string>();

        if (str != null && str != string.Empty)
        {
            var n = str.IndexOf(tagert);
            while (n != -1)
            {
                list.Add(str.Substring(0, n));
                str = str.Substring((n + 1), str.Length - n - 1);
                n = str.IndexOf(tagert);
            }
            list.Add(str);
        }

        return list;
    }

    /// <summary>
    /// 更新对局数据
    /// </summary>
    /// <param name="data">录制数据</param>
    /// <param name="iswin">输赢情况</param>
    /// <param name="level">第几关</param>
    public void SetLevelData(int iswin, string level, float time, int Star, string data, Action<string> action = null)
    {
        if (Prefs.UserID == string.Empty)
        {
            SetGameUser();
            return;
        }
        // A null recording sends nothing.
        if (data != null)
        {

            postData.Clear();
            postData["UserID"] = Prefs.UserID;
            postData["GameName"] = "StickManMoon";
            postData["GameData"] = data;
            postData["Version"] = Application.version;
            postData["Level"] = level;
            postData["Result"] = iswin.ToString();
            postData["TimesCount"] = time.ToString();
            postData["Star"] = Star.ToString();
            StartCoroutine(PostUrl(m_UserSaveReplay, postData, action));
        }

    }

    /// <summary>
    /// 加载对局回放
    /// </summary>
    public void LoadLevelData(string level, int index, Action<string> action = null)
    {
        // Sends no user id. LoadRaceReplay below differs by also sending Prefs.UserID, which may
        // still be empty because neither method checks registration.
        postData.Clear();
        postData["GameName"] = "StickManMoon";
        postData["Version"] = Application.version;
        postData["Level"] = level;
        postData["Index"] = string.Empty + index;
        StartCoroutine(PostUrl(m_UserLoadReplay, postData, action));
    }

    public void LoadRaceReplay(string level, int Index, Action<string> action = null)
    {
        postData.Clear();
        postData["GameName"] = "StickManMoon";
        postData["Version"] = Application.version;
        postData["Level"] = level;
        postData["Index"] = Index.ToString();
        postData["UserID"] = Prefs.UserID;
        StartCoroutine(PostUrl(userLoadRaceReplay, postData, action));
    }
}
