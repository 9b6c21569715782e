using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

/// <summary>
/// Level designs by key: "Play" (the default) and "Practice" (while PrefMgr.IsPracticeAvailable()),
/// each read from Resources "LevelDesigns/&lt;key&gt;" (JSON).
/// </summary>
public class GameDataMgr
{
	const string PLAY = "Play";
	const string PRACTICE = "Practice";

	static GameDataMgr m_Instance;

	/// <summary>
	/// Made on first use. The constructor touches nothing else: PrefMgr's static constructor
	/// calls back here.
	/// </summary>
	public static GameDataMgr Instance
	{
		get
		{
			if (m_Instance == null) m_Instance = new GameDataMgr();
			return m_Instance;
		}
	}

	string m_SelectedKey = PLAY;

	public List<string> GetLevelDesignLoadersKeys()
	{
		List<string> keys = new List<string>();
		keys.Add(PLAY);
		if (PrefMgr.IsPracticeAvailable()) keys.Add(PRACTICE);
		return keys;
	}

	public string SelectedLevelDesignLoaderKey()
	{
		return m_SelectedKey;
	}

	/// <summary> The selected design's level data (what the chapter book reads). </summary>
	public Dictionary<string, object> SelectedLevelDesignData()
	{
		TextAsset asset = (TextAsset)Resources.Load("LevelDesigns/" + m_SelectedKey);
		return Json.Deserialize(asset.text) as Dictionary<string, object>;
	}

	/// <summary> Selects _Key when it is a known design, else the default. </summary>
	public void SetLevelDesignOrDefault(string _Key)
	{
		m_SelectedKey = GetLevelDesignLoadersKeys().Contains(_Key) ? _Key : PLAY;
	}

	/// <summary> Selects the next design, after the last back to the first. </summary>
	public void NextLevelDesign()
	{
		List<string> keys = GetLevelDesignLoadersKeys();
		m_SelectedKey = keys[(keys.IndexOf(m_SelectedKey) + 1) % keys.Count];
	}

	public void SwitchToDefault()
	{
		m_SelectedKey = PLAY;
	}

	public void SwitchToPractice()
	{
		SetLevelDesignOrDefault(PRACTICE);
	}
}
