// The scene data that is not written: which scripts each scene holds. Used by the host and the tests.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene name -> its scripts and the named objects it does not hold. Script classes are looked up
/// by name in the game; a missing class or an unknown scene gives an empty scene.
/// </summary>
public static class SceneTable
{
	/// <summary>Scene -> script class name.</summary>
	private static readonly Dictionary<string, string> m_Scripts = new Dictionary<string, string>();

	/// <summary>Scene -> names of the objects it does not hold (GameObject.Find gives null).</summary>
	private static readonly Dictionary<string, string[]> m_Lacks = new Dictionary<string, string[]>();

	static SceneTable()
	{
		m_Scripts["Intro"] = "ScIntro";
		m_Lacks["Intro"] = new string[] { "ButProfile", "ButHallOfFame" };
		m_Scripts["MathPlay"] = "MainScript";
		m_Scripts["ScMenuChap"] = "ScMenuChap";
		for (int n = 1; n <= 5; n++)
		{
			m_Scripts["ScMenuLevel" + n] = "ScMenuLevel";
			m_Scripts["ScVictory" + n] = "ScWin1";
		}
		m_Scripts["ScAbout"] = "ScAbout";
		m_Scripts["ScSlideShow"] = "ScSlideShow";
		m_Scripts["ScGameExpired"] = "ScGameExpired";
		m_Scripts["ScProfile2"] = "ScMenuProfile2";
		m_Scripts["ScOption"] = "ScOption";
	}

	/// <summary>
	/// The scripts of a scene; ScVictoryN sets ScWin1.m_NumChapter = N before Awake and places its
	/// dragon; the title also holds its firefly.
	/// </summary>
	private static IList<Engine.SceneScript> Get(string _Scene)
	{
		List<Engine.SceneScript> res = new List<Engine.SceneScript>();
		string typeName;
		if (_Scene != null && m_Scripts.TryGetValue(_Scene, out typeName))
		{
			System.Action<MonoBehaviour> init = null;
			if (_Scene.StartsWith("ScVictory"))
			{
				int chapter = int.Parse(_Scene.Substring("ScVictory".Length));
				init = b =>
				{
					((ScWin1)b).m_NumChapter = chapter;
					// The dragon's object stands in the middle of the screen; its rect is centred on it.
					GameObject.Find("Dragon").transform.localPosition = new Vector3(0.5f, 0.5f, 0f);
				};
			}
			res.Add(new Engine.SceneScript(typeof(ScBase).Assembly.GetType(typeName), init));
			if (_Scene == "Intro")
			{
				res.Add(new Engine.SceneScript(typeof(ScIntroLuciole), null));
			}
		}
		return res;
	}

	/// <summary>
	/// Hands the table to the engine stand-in.
	/// </summary>
	public static void Install()
	{
		Engine.SceneTable = Get;
		Engine.SceneLacks = s => s != null && m_Lacks.ContainsKey(s) ? m_Lacks[s] : null;
	}
}
