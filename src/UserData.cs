/*
 * Reads and writes recorded player movement as JSON under StreamingAssets through one lazily
 * created instance. SaveRecJson writes Rec{name}.json. GetRecJson loads a file through WWW and
 * parses it into a PlayerMovieDataList. GetRecJsonFromUrl parses JSON text that it is given. Parse
 * failures are logged and rethrown to the caller.
 */
using UnityEngine;

using System.IO;

using System;

public class UserData
{
    public static UserData userData = null;

    public UserData() { }
    /// <summary>
    /// The instance is created on the first call, and init runs only that once.
    /// </summary>
    public static UserData GetManager()
    {
        if (userData == null)
        {
            userData = new UserData();
            userData.init();
        }
        return userData;
    }
    #region 流文件录制写入操作

    /// <summary>
    /// 初始化
    /// </summary>
    private void init()
    {
    }

    /// <summary>
    /// 本地存储路径设置
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    private string LocalPath(string path)
    {
        string strPath = string.Empty;
        // The path is appended as is, so callers add the leading "/".
        strPath = Application.streamingAssetsPath + path;
        return strPath;
    }
    /// <summary>
    /// 写入；JSON数据
    /// </summary>
    /// <param name="name"></param>
    /// <param name="data"></param>
    public void SaveRecJson(string name, string data)
    {
        try
        {
            // For example, name "3" gives streamingAssetsPath + "/Rec3.json", and an existing file
            // is overwritten.
            string strpath = LocalPath("/" + string.Format("Rec{0}.json", name));

            File.WriteAllText(strpath, data);
        }
        catch (System.Exception)
        {
            // A bare throw rethrows the original exception with its stack trace.
            throw;
        }

    }

    /// <summary>  
    /// 读取文本资源  
    /// </summary>  
    /// <returns></returns>  
    private string GetTextForStreamingAssets(string path)
    {
        WWW contentt = new WWW(LocalPath(path));
        // Blocks until the request reports done, so the error and text are read only once it is
        // complete.
        while (!contentt.isDone)
        {

        }
        if (contentt.error != null)
        {
            Debug.LogError("error : " + LocalPath(path));
            return string.Empty;
        }
        return contentt.text;
    }
    public PlayerMovieDataList GetRecJson(string path)
    {
        PlayerMovieDataList content = null;
        try
        {
            string eventFile = GetTextForStreamingAssets("/" + path);
            content = JsonUtility.FromJson<PlayerMovieDataList>(eventFile);
        }
        catch (System.Exception)
        {
            Debug.LogError("Reading" + path + "  is null");
            throw;
        }
        return content;
    }

    public PlayerMovieDataList GetRecJsonFromUrl(string data)
    {
        PlayerMovieDataList content = null;
        try
        {
            // The argument is the JSON text itself and is parsed directly.
            content =  JsonUtility.FromJson<PlayerMovieDataList>(data);
        }
        catch (System.Exception)
        {
            Debug.LogError("Reading" + data + "  is null");
            throw;
        }
        return content;
    }
    #endregion
}
