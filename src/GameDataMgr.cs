using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

/// <summary>
/// Level designs by key: "Play" (the default) and "Practice" (while PrefMgr.IsPracticeAvailable()),
/// each read on first use from Resources "LevelDesigns/&lt;key&gt;" (JSON).
/// </summary>
public class GameDataMgr
{
	const string PLAY = "Play";
	const string PRACTICE = "Practice";

	/// <summary> One level design: its key and its data, read on first use. </summary>
	public class LevelDesignLoader
	{
		public readonly string m_Key;
		Dictionary<string, object> m_Data;
		bool m_Loaded;

		public LevelDesignLoader(string _Key)
		{
			m_Key = _Key;
		}

		/// <summary> The parsed level data, or null when the resource is missing. </summary>
		public Dictionary<string, object> GetData()
		{
			if (!m_Loaded)
			{
				m_Loaded = true;
				TextAsset asset = Resources.Load("LevelDesigns/" + m_Key) as TextAsset;
				if (asset != null) m_Data = Json.Deserialize(asset.text) as Dictionary<string, object>;
			}
			return m_Data;
		}
	}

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
	Dictionary<string, LevelDesignLoader> m_Loaders = new Dictionary<string, LevelDesignLoader>();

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

	/// <summary> The selected design's loader (what the chapter book reads). </summary>
	public LevelDesignLoader SelectedLevelDesignLoader()
	{
		LevelDesignLoader loader;
		if (!m_Loaders.TryGetValue(m_SelectedKey, out loader))
		{
			loader = new LevelDesignLoader(m_SelectedKey);
			m_Loaders[m_SelectedKey] = loader;
		}
		return loader;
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
