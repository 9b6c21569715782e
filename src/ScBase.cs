/*
 * 	Base script for screens
 */

using System.Collections;
using UnityEngine;

public class ScBase : MonoBehaviour {
	
	/// <summary>
	/// The logger uses the runtime type, so each derived screen logs under its own name.
	/// </summary>
	protected ScBase() {
		m_Logger = LogManager.getLogger(GetType(), Level.Error);
	}
			

    /// <summary>
    /// Converts a scene object's GUITexture inset from reference units to screen pixels. It returns
    /// null only when no object has that name.
    /// </summary>
    protected static GameObject FindAndAdaptToScreenR(string _GOName)
    {
        GameObject G = GameObject.Find(_GOName);
        if (G != null)
        {
            GUITexture T = G.guiTexture;
            if (T != null)
            {
                T.pixelInset = GUIUtil.AdaptToScreenR(T.pixelInset);
            }
        }

        return G;
    }

    protected Logger m_Logger;

	/// <summary>
	/// Set by LoadLevel and LoadLevelAsync and never cleared here. Derived screens check it to stop
	/// input and drawing.
	/// </summary>
	private bool _LeavingScene = false;

	protected Texture2D m_TexBackButton;
	public Rect m_RBackButton;
	
	private string m_SceneToLoadBack;
	
	/// <summary>
	/// Static, created by the first LoadLevel and kept across scenes with DontDestroyOnLoad.
	/// </summary>
	private static GameObject fader;

	private static FadeInOutTexture fadeInOutTexture;

   /// <summary>
   /// Turns black when back is pressed, so the back button draws black during the fade.
   /// </summary>
   private Color m_Color = Color.white;
	
 	protected void CreateScBackButton(string _SceneToLoad)
    {
		m_TexBackButton = (Texture2D) Resources.Load("Images/Fx/BTNBackFull");

        int ButBackSize = 48;

        if (PrefMgr.m_Screen == PrefMgr.Screen.Small)
        {
            ButBackSize = (int)(ButBackSize * 1.500f);
        }

        // A 48-unit square, or 72 on small screens, placed 10 units from the top-left corner.
        m_RBackButton = GUIUtil.AdaptToScreenR(new Rect(10, 10, ButBackSize, ButBackSize));
        m_SceneToLoadBack = _SceneToLoad;
    }
	
	public void DrawBackButton()
    {
        if (m_TexBackButton != null)
        {
            Color SaveColor = GUI.color;
   
			GUI.color = m_Color;
            GUI.DrawTexture(m_RBackButton, m_TexBackButton);
			GUI.color = SaveColor;
        }
    }
	
	
	protected bool IsUserTriggersBack()
    {
        // Back counts on a press of the button or the Escape key.
        return MouseFinger.TestButtonDown(m_RBackButton) || Input.GetKeyDown(KeyCode.Escape);
    }

	protected bool HandleOnScBackButton()
    {
        if (IsUserTriggersBack())
        {
            m_Color = Color.black;
            LoadLevel(m_SceneToLoadBack);
            GOMusicMgr.PlayClip2D("Sons/click_sound", 1f);
            return true;
        }
        return false;
    }
	
	public bool LeavingScene() {
		return _LeavingScene;
	}
	
	/// <summary>
	/// Fades to black, marks the scene as leaving, and loads the target once the fade is complete.
	/// </summary>
	protected void LoadLevel(string level) {
		if (fader == null) {
			fader = new GameObject("FaderGO");
			fadeInOutTexture = (FadeInOutTexture) fader.AddComponent("FadeInOutTexture");
			fadeInOutTexture.m_Texture = (Texture2D) Resources.Load("Images/Fx/black64");
			DontDestroyOnLoad(fader);
		} 
		
		FadeOut();
		
		_LeavingScene = true;
		StartCoroutine(LoadLevelAfterFading(level));
	}

	IEnumerator LoadLevelAfterFading(string level) {
		
		// Polls every 0.05 seconds instead of each frame.
		while (!fadeInOutTexture.IsFadeCompleted()) {
			yield return new WaitForSeconds(0.05f);
		}
		
		m_Logger.Debug("Loading scene: {0}", level);
		Application.LoadLevel(level);
	}
	
	public void FadeOut() {
		fadeInOutTexture.FadeOut();	
	}
	
	/// <summary>
	/// Marks the scene as leaving but skips the fade, returning the running load operation.
	/// </summary>
	protected AsyncOperation LoadLevelAsync(string level) {
		_LeavingScene = true;
		return Application.LoadLevelAsync(level);
	} 
}
