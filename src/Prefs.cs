/*
 * Persists player progress and settings in PlayerPrefs, caching each value in a static field on
 * first read. Every setter writes PlayerPrefs and the cache together, so a getter reads
 * PlayerPrefs only while its field still holds the unread marker. Pass flags and skin unlocks use
 * keys built from a prefix plus a number; skins are loaded once into a dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

public static class Prefs
{
	/// <summary>
	/// "-1" marks the value as not yet read; if the stored value is also "-1", it is fetched again
	/// on each get.
	/// </summary>
	static string m_UserID = "-1";
	public static string UserID
	{
		set
		{
			PlayerPrefs.SetString("UserID", value);
			m_UserID = value;
		}
		get
		{
			if (m_UserID == "-1")
			{
				m_UserID = PlayerPrefs.GetString("UserID", string.Empty);
			}
			return m_UserID;
		}
	}

	/// <summary>
	/// -1 means unread; when no key exists the stored default is 1.
	/// </summary>
	static int m_CurLevel = -1;
	public  static int CurLevel
	{
		set
		{
			PlayerPrefs.SetInt("CurLevel", value);
			m_CurLevel = value;
		}
		get
		{
			if (m_CurLevel == -1)
			{
				m_CurLevel = PlayerPrefs.GetInt("CurLevel", 1);
			}
			return m_CurLevel;
		}
	}

	static int m_PassLevel = -1;
	public static int PassLevel
	{
		set
		{
			PlayerPrefs.SetInt("PassLevel", value);
			m_PassLevel = value;
		}
		get
		{
			if (m_PassLevel == -1)
			{
				m_PassLevel = PlayerPrefs.GetInt("PassLevel", 1);
			}
			return m_PassLevel;
		}
	}

	/// <summary>
	/// Returns 1 once SetLevelPass ran for that level, else 0; level 7 uses the key "LevelPass7".
	/// </summary>
	public static int GetLevelPass(int level)
	{
		return PlayerPrefs.GetInt("LevelPass" + level, 0);
	}

	public static void SetLevelPass(int level)
	{
		PlayerPrefs.SetInt("LevelPass" + level, 1);
	}

	/// <summary>
	/// Held only in memory and starts at 0 each run.
	/// </summary>
	public static int OverNumber = 0;

	static string userName = "-1";
	public static string UserName
	{
		set
		{
			PlayerPrefs.SetString("UserName", value);
			userName = value;
		}
		get
		{
			if (userName == "-1")
			{
				userName = PlayerPrefs.GetString("UserName", string.Empty);
			}
			return userName;
		}
	}

	static int m_SecretCurLevel = -1;
	public  static int SecretCurLevel   
	{
		set
		{
			PlayerPrefs.SetInt("SecretCurLevel", value);
			m_SecretCurLevel = value;
		}
		get
		{
			if (m_SecretCurLevel == -1)
			{
				m_SecretCurLevel = PlayerPrefs.GetInt("SecretCurLevel", 1);
			}
			return m_SecretCurLevel;
		}
	}

	static int m_PassSecretLevel = -1;
	public static int PassSecretLevel
	{
		set
		{
			PlayerPrefs.SetInt("PassSecretLevel", value);
			m_PassSecretLevel = value;
		}
		get
		{
			if (m_PassSecretLevel == -1)
			{
				m_PassSecretLevel = PlayerPrefs.GetInt("PassSecretLevel", 1);
			}
			return m_PassSecretLevel;
		}
	}

	/// <summary>
	/// Secret levels use their own key prefix, so level 3 here is separate from normal level 3.
	/// </summary>
	public static int GetSecretLevelPass(int level)
	{
		return PlayerPrefs.GetInt("SecretLevelPass" + level, 0);
	}

	public static void SetSecretLevelPass(int level)
	{
		PlayerPrefs.SetInt("SecretLevelPass" + level, 1);
	}

	static int m_LoseAdLevel = -1;
	public static int LoseAdLevel
   {
		set
		{
			PlayerPrefs.SetInt("LoseAdLevel", value);
			m_LoseAdLevel = value;
		}
		get
		{
			if (m_LoseAdLevel == -1)
			{
				// Defaults to 5 when never saved.
				m_LoseAdLevel = PlayerPrefs.GetInt("LoseAdLevel", 5);
			}
			return m_LoseAdLevel;
		}
	}



	static int m_WinAdLevel = -1;
	public static int WinAdLevel
	{
		set
		{
			PlayerPrefs.SetInt("WinAdLevel", value);
			m_WinAdLevel = value;
		}
		get
		{
			if (m_WinAdLevel == -1)
			{
				// Defaults to 4 when never saved.
				m_WinAdLevel = PlayerPrefs.GetInt("WinAdLevel", 4);
			}
			return m_WinAdLevel;
		}
	}

	public static int SkinNumber = 9;
	public static int SkinLevelNumber = 5;
	static int m_CurSkin = -1;
	public static int CurSkin
	{
		set
		{
			PlayerPrefs.SetInt("CurSkin", value);
			m_CurSkin = value;
		}
		get
		{
			if (m_CurSkin == -1)
			{
				m_CurSkin = PlayerPrefs.GetInt("CurSkin", 1);
			}
			return m_CurSkin;
		}
	}

	/// <summary>
	/// Indexed by skin number, with index 0 unused; entries line up with SkinLockCondition and
	/// cover skins 1 to SkinNumber.
	/// </summary>
	public static string[] SkinLockText = { "", "THE ORIGINAL", "FINISH LEVEL 5", "FINISH LEVEL 10", "FINISH LEVEL 20", "FINISH LEVEL 30", "WATCH 1 VIDEO", "WATCH 1 VIDEO", "WATCH 1 VIDEO", "WATCH 1 VIDEO" };
	public static int[] SkinLockCondition = { 0, 10000, 10005, 10010, 10020, 10030, 30001, 30001, 30001, 30001 };
	static Dictionary<int, int> m_SkinLock = new Dictionary<int, int>();
	/// <summary>
	/// Fills the cache on the first call only: skin 1 is always 1, and skins 2 to 9 come from keys
	/// "SkinLock2" to "SkinLock9", defaulting to 0. Later calls return the same dictionary object,
	/// so edits by callers change the cache.
	/// </summary>
	public static Dictionary<int, int> GetSkinLock()
	{
		if (m_SkinLock.Count <= 0)
		{
			m_SkinLock.Add(1, 1);
			for (int i = 2; i < SkinLockCondition.Length; i++)
			{
				var isLock = 0;
				isLock = PlayerPrefs.GetInt("SkinLock" + i, 0);
				m_SkinLock.Add(i, isLock);
			}
		}
		return m_SkinLock;
	}

	/// <summary>
	/// Writes 1 for that skin to both PlayerPrefs and the cache, filling the cache first so the
	/// other saved unlocks stay in it.
	/// </summary>
	public static void SetSkinLock(int play)
	{
		PlayerPrefs.SetInt("SkinLock" + play, 1);
		GetSkinLock()[play] = 1;
	}


	static int m_CurThemeScene = -1;
	public static int CurThemeScene
	{
		set
		{
			PlayerPrefs.SetInt("CurThemeScene", value);
			m_CurThemeScene = value;
		}
		get
		{
			if (m_CurThemeScene == -1)
			{
				// The theme scene defaults to 0, unlike the level counters, which default to 1.
				m_CurThemeScene = PlayerPrefs.GetInt("CurThemeScene", 0);
			}
			return m_CurThemeScene;
		}
	}



	static int m_RaceLevel = -1;
	public static int RaceLevel
	{
		set
		{
			PlayerPrefs.SetInt("RaceLevel", value);
			m_RaceLevel = value;
		}
		get
		{
			if (m_RaceLevel == -1)
			{
				m_RaceLevel = PlayerPrefs.GetInt("RaceLevel", 1);
			}
			return m_RaceLevel;
		}
	}

	static int m_PassRaceLevel = -1;
	public static int PassRaceLevel
	{
		set
		{
			PlayerPrefs.SetInt("PassRaceLevel", value);
			m_PassRaceLevel = value;
		}
		get
		{
			if (m_PassRaceLevel == -1)
			{
				m_PassRaceLevel = PlayerPrefs.GetInt("PassRaceLevel", 1);
			}
			return m_PassRaceLevel;
		}
	}


	static int m_Glod = -1;
	public static int Glod
	{
		set
		{
			PlayerPrefs.SetInt("Glod", value);
			m_Glod = value;
		}
		get
		{
			if (m_Glod == -1)
			{
				// New players start with 200 when no value is saved.
				m_Glod = PlayerPrefs.GetInt("Glod", 200);
			}
			return m_Glod;
		}
	}



	static int m_RemoveAd = -1;
	public static int RemoveAd
	{
		set
		{
			PlayerPrefs.SetInt("RemoveAd", value);
			m_RemoveAd = value;
		}
		get
		{
			if (m_RemoveAd == -1)
			{
				m_RemoveAd = PlayerPrefs.GetInt("RemoveAd", 0);
			}
			return m_RemoveAd;
		}
	}


}
