/*
 * Runs one level scene. Awake loads the level named by ScInfoMgr.m_LevelToLoad, then sets up the
 * background, the dragon picture in the lower corner and the button rectangles. Start loads the
 * button textures, the explosion frames and the chapter music. Update handles button clicks and
 * advances the level while the tutorial does not block it, and FixedUpdate steps the animations
 * and the level instance. OnGUI makes most state changes: Play becomes WaitingNext on a win, then
 * AnimNext after a click near the X card or a timeout, then MenuScore, where progress is saved.
 * From MenuScore, StateUpdate either starts the next level or loads the next chapter's scene.
 */
using System;
using UnityEngine;
using TDebug = System.Diagnostics.Debug;

// Main script, that manages level
public class MainScript : ScBase
{
    /// <summary>
    /// Set in Awake to the instance that woke most recently, so other code can reach the running
    /// scene statically.
    /// </summary>
    public static MainScript m_Instance;

    /// <summary>
    /// Singleton from GamingStatsMgr.GetInstance(). It is told of level start, undo, reset, quit
    /// and end, in that order of events.
    /// </summary>
    private GamingStatsMgr GamingStatsMgr;
	
    /// <summary>
    /// Index of the loaded level inside m_LevelBk. It picks the next level and is drawn 1-based
    /// over the dragon.
    /// </summary>
    public int m_CurrentLevelIdx;

    public MthTutoMgr m_TutoMgr;
    public MthMenuWin m_MenuWin;
    public MthLevelBk m_LevelBk;
    public MthLevelInst m_LevelInst;
    public MthLevelResult m_LevelResult;

    public MouseUtil m_MouseUtil = new MouseUtil();

    /// <summary>
    /// Starts as AskLevelFile, the enum's zero value. It stays there if LoadGameLevel finds no
    /// usable level name.
    /// </summary>
    public State m_State;
    /// <summary>
    /// Time.time of the win. WaitingNext moves on without a click 2 seconds after this value.
    /// </summary>
    public float m_TimeWon;

    /// <summary>
    /// Scene object named "Fond", whose GUITexture holds the level background.
    /// </summary>
    private GameObject m_TheFond;

    private Texture2D m_TexBottomDragon;
    /// <summary>
    /// Cleared while the score menu is drawn. Set again by each ShowCurrentDragonOnDesk call.
    /// </summary>
    private bool m_DrawBottomDragon;

    private ActionAnimX m_ActionAnimX;
    private ActionAnimWinSousLevel m_ActionAnimWinSousLevel;
    private ActionAnimExplosion m_ActionAnimExplosion;

    public ActionMgr m_ActionMgr = new ActionMgr();

    public Texture2D m_TexButtonReplay;
    public Texture2D m_TexButtonUndo;
    public Texture2D m_TexButtonHint;
    public Texture2D m_TexButtonReportBug;

    public Rect m_RButtonReplay;
    public Rect m_RButtonUndo;
    public Rect m_RButtonHint;

    public bool m_DoShowUndo = true;

    /// <summary>
    /// Set to false when the score menu opens. The first click that dismisses the menu then flushes
    /// textures and unloads unused assets once, and sets it back to true.
    /// </summary>
    private bool m_HasCleanedMemory = true;


    /// <summary>
    /// Card that draws only its texture. The position is scaled by the _zoom argument, but the size
    /// is scaled by the card's own m_ZoomGlobal.
    /// </summary>
    class BottomDragonCard : MthCardBase
    {
        public BottomDragonCard()
        {

        }

        public override void DrawCardOnly(Vector2 _where, Vector2 _zoom)
        {
            if (!m_ShowCard)
            {
                return;
            }

            // Example: _where (100,50), m_WhereLocal (10,20,30,40), _zoom (2,2) and m_ZoomGlobal
            // (1,1) give (120,90,30,40).
            m_WhereGlobal = new Rect(_where.x + m_WhereLocal.x * _zoom.x, _where.y + m_WhereLocal.y * _zoom.y,
                                        m_WhereLocal.width * m_ZoomGlobal.x, m_WhereLocal.height * m_ZoomGlobal.y);

            if (m_Tex == null)
            {
                Debug.LogError("Tex null");
            }

            // m_WhereGlobal is in reference (iPad) units; AdaptToScreenR converts it to real
            // screen pixels before drawing.
            Rect RNew = GUIUtil.AdaptToScreenR(m_WhereGlobal);

            GUI.DrawTexture(RNew, m_Tex);
        }
    }

    /// <summary>
    /// Static, so the value outlives this instance. Together with m_TexBottomDragon these two let
    /// ShowCurrentDragonOnDesk skip the reload when the chapter and the dragon level are unchanged.
    /// </summary>
    static int DragonLastChapter = -1;
    static int DragonLastIdx = -1;

    /// <summary>
    /// Normal cycle: Play, then WaitingNext, AnimNext and MenuScore. ResetLevel is a one-pass state
    /// that OnGUI turns back into Play.
    /// </summary>
    public enum State
    {
        AskLevelFile,
        SeeText,
        Play,
        ResetLevel,
        WaitingNext,
        AnimNext,
        MenuScore
    }

    public void Awake()
    {
        m_Logger.SetLevel(Level.Error);

        m_Instance = this;
        GamingStatsMgr = GamingStatsMgr.GetInstance();

        MthCardBk.Start();
        MthCardCardBank.Start();
        m_ActionMgr.Start();

        // The level bank is shared with the chapter manager, so the level loaded here is the one
        // MthChapterMgr exposes.
        m_LevelBk = MthChapterMgr.m_LevelBk;
        m_LevelInst = new MthLevelInst();
        // The result object is bound to m_LevelInst. ComputeResult later reads the finished level
        // from it.
        m_LevelResult = new MthLevelResult(m_LevelInst);

        m_TutoMgr = new MthTutoMgr();

        m_MenuWin = new MthMenuWin();

        m_TheFond = GameObject.Find("Fond");

        m_CurrentLevelIdx = 0;

        m_ActionAnimX = new ActionAnimX();

        // Must run before ShowLevelBackground and ShowCurrentDragonOnDesk, which read
        // m_LevelInst.m_Pto and m_CurrentLevelIdx set by the load.
        LoadGameLevel(ScInfoMgr.m_LevelToLoad);

        m_ActionAnimX.EndAction();

        ShowLevelBackground();

        ShowCurrentDragonOnDesk();

        // No target scene is given. HandleGUIButtonClicks handles back itself and loads a level
        // menu scene.
        CreateScBackButton(null);

        // 48 reference units, or 72 on small screens, which makes the buttons easier to tap.
        int ButBackSize = 48;

        if (PrefMgr.m_Screen == PrefMgr.Screen.Small)
        {
            ButBackSize = (int)(ButBackSize * 1.500f);
        }

        // Replay sits in the top-right corner, 10 units from the right and top edges, before being
        // adapted to the screen.
        m_RButtonReplay = GUIUtil.AdaptToScreenR(new Rect(GUIUtil.IpadScreen.x - ButBackSize - 10, 10, ButBackSize, ButBackSize));

        m_RButtonUndo = m_RButtonReplay;
        // Undo and hint are each moved left by 1.2 button widths from the previous button, leaving
        // a gap of 0.2 widths. These shifts are in screen units, because the rectangles are
        // already adapted.
        m_RButtonUndo.x -= m_RButtonUndo.width * 1.2f;

        m_DoShowUndo = true;

        m_RButtonHint = m_RButtonUndo;
        m_RButtonHint.x -= m_RButtonHint.width * 1.2f;

        m_MouseUtil.AdaptToScreen();

        DebugMgr.Clear();
    }

    public void Start()
    {
        // OnGUI checks these textures for null, so a missing asset only hides its button.
        m_TexButtonReplay = (Texture2D)Resources.Load("Images/Fx/BTN04");
        m_TexButtonUndo = (Texture2D)Resources.Load("Images/Fx/BTNUndo");
        m_TexButtonHint = (Texture2D)Resources.Load("Images/Fx/BTN05");

        m_ActionAnimExplosion = new ActionAnimExplosion();

        // Loads the explosion assets for indices 0 to 4.
        for (int i = 0; i < 5; i++)
        {
            m_ActionAnimExplosion.DoLoad(i);
        }

        // Throws for chapter IDs outside 0 to 4, or if the clip resource is missing.
        AudioClip music = FindChapterMusic(MthChapterMgr.m_ChapterCurrentID);

        GOMusicMgr.PlayMusic(music,1f);

        // The win animation depends on whether the level defines a best solution. StartNewLevel
        // makes the same choice for each later level.
        if (m_LevelInst.m_Pto.m_BestSolution == null)
        {
            m_ActionAnimWinSousLevel = new ActionAnimWinSousLevel1();
        }
        else
        {
            m_ActionAnimWinSousLevel = new ActionAnimWinSousLevel3();
        }
    }

    /// <summary>
    /// Chapters 0 and 4 share the same loop. Each other chapter from 1 to 3 has its own variant.
    /// </summary>
    private AudioClip FindChapterMusic(int _ChapterCurrentID)
    {
        string name;
        switch (_ChapterCurrentID)
        {
            case 0: name = "SndLoop_Game_WhilePlaying"; break;
            case 1: name = "SndLoop_Game_WhilePlaying_v2"; break;
            case 2: name = "SndLoop_Game_WhilePlaying_v3"; break;
            case 3: name = "SndLoop_Game_WhilePlaying_v4"; break;
            case 4: name = "SndLoop_Game_WhilePlaying"; break;
            default: throw new Exception("Unkown current chapter " + _ChapterCurrentID);
        }

        string resPath = "Sons/" + name;
        AudioClip theAudioClip = (AudioClip)Resources.Load(resPath);
        if (theAudioClip == null) {
            throw new Exception("Sound resource " + resPath + " not found");
        } else {
            return theAudioClip;
        }
    }

    /// <summary>
    /// Keeps the text after the last '/', or the whole string when there is none, since LastIndexOf
    /// gives -1. Example: "a/b" gives "b". An empty name, or one starting with '.', loads nothing
    /// and leaves the state unchanged.
    /// </summary>
    private void LoadGameLevel(string _LevelName)
    {
        if (_LevelName == null)
        {
            m_Logger.Debug("LevelName = null");
            return;
        }

        int LastSlash = _LevelName.LastIndexOf("/");

        string Name = _LevelName.Substring(LastSlash + 1);

        if (Name != string.Empty && Name[0] != '.')
        {
            m_LevelBk.LoadLevelById(Name);

            // Card textures are flushed after the level data loads but before the instance starts
            // with it.
            MthCardBk.FlushAllTexture();

            m_LevelInst.Start(m_LevelBk.m_LvlDebug);

            GamingStatsMgr.NotifyLevelStart(m_LevelInst);
            m_State = State.Play;

            m_CurrentLevelIdx = m_LevelBk.FindLevelIdx(Name);
        }
    }

    void Update()
    {
        m_MouseUtil.Update();

		// Once a fade-out has started, the scene does no more updates, nor button clicks.
		if (LeavingScene()) {
			return;
		}

        // Clicks run before StateUpdate. A replay click therefore sets ResetLevel in this same
        // frame, and the level-update cases are skipped.
        HandleGUIButtonClicks();
		
        // While the tutorial blocks, the state machine is frozen. The tutorial itself updates
        // while blocking, or at the end of a drag.
        if (!m_TutoMgr.IsBlocking())
        {
            StateUpdate();
        }

        if (m_TutoMgr.IsBlocking() || m_MouseUtil.m_CurrentEvt.m_Type == MouseUtil.Type.DragEnd)
        {
            m_TutoMgr.Update();
        }
    }

    /// <summary>
    /// Only Play and WaitingNext advance the level here. AnimNext and ResetLevel are handled in
    /// OnGUI.
    /// </summary>
    void StateUpdate()
    {
        switch (m_State)
        {
            case State.AskLevelFile:
                break;
            case State.SeeText:
                break;
            case State.Play:
                m_LevelInst.Update();
                break;
            case State.WaitingNext:
                m_LevelInst.Update();
                break;
            case State.MenuScore:
                // Waits until the score menu has finished, then accepts a button release anywhere
                // on screen.
                if( m_MenuWin.HasFinished() && MouseFinger.TestButtonUp(new Rect(0, 0, Screen.width, Screen.height)))
                {
					// Runs once per score menu, because m_HasCleanedMemory is set back to true.
					if (m_ActionAnimExplosion != null && !m_HasCleanedMemory ) {
						MthCardBk.FlushAllTexture();
						Resources.UnloadUnusedAssets();
						m_HasCleanedMemory = true;
					}
					
                    // A release over the back or replay button only closes the menu here; the
                    // level is not advanced.
                    bool IsRetry = MouseFinger.TestButtonUp(m_RBackButton);
                    bool IsReplay = MouseFinger.TestButtonUp(m_RButtonReplay);

                    m_MenuWin.Close();

                    m_TheFond.guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);

                    if (!IsRetry && !IsReplay)
                    {
                        // Example: with 20 levels, finishing index 19 gives 20, which is not below
                        // 20, so the next chapter starts.
                        int NextLevelIdx = m_CurrentLevelIdx + 1;

                        if (NextLevelIdx >= m_LevelBk.NbLevels())
                        {
                            StartNextChapter();
                        }
                        else
                        {
                            StartNewLevel(NextLevelIdx);
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// The chapter is marked complete and saved before the fade. Chapter 0 leads to scene
    /// "ScVictory1".
    /// </summary>
    void StartNextChapter()
    {
        MarkChapterComplete(MthChapterMgr.m_ChapterCurrentID);
        string NextChapter = "ScVictory" + (MthChapterMgr.m_ChapterCurrentID + 1);
        
		LoadLevel(NextChapter);
    }

 

    /// <summary>
    /// Marks the chapter's last level as won and checks whether the next chapter unlocks. It saves
    /// the player, then points the chapter menu at the next chapter.
    /// </summary>
    static void MarkChapterComplete(int CurrentChapter)
    {
        PlPlayerStatus.ChapterStatus Chap = PlPlayerMgr.m_CurrentPlayer.GetOrCreateChapterStatus(CurrentChapter);

        Chap.m_LastLevelWon = true;

        PlPlayerMgr.m_CurrentPlayer.VerifyChapterUnlock(CurrentChapter + 1);

        PlPlayerMgr.SaveCurrentPlayer();

        ScMenuChap.SetCurrentIsleCurrentLevelDesign(CurrentChapter + 1);
    }

    /// <summary>
    /// Only requests the restart. OnGUI's ResetLevel case reloads the level on its next pass and
    /// returns to Play.
    /// </summary>
    public void RestartLevel()
    {
        m_State = State.ResetLevel;

        m_ActionAnimX.EndAction();

        m_TutoMgr.EndTuto();

        if (m_MenuWin != null)
        {
            m_MenuWin.Close();
        }
    }

    /// <summary>
    /// Back responds to a press on the button or to Escape. The stats are told the level was quit
    /// before the menu scene loads.
    /// </summary>
    void HandleGUIButtonClicks()
    {
        if (IsUserTriggersBack())
        {
            GamingStatsMgr.NotifyLevelQuit();

            m_TutoMgr.EndTuto();
            GOMusicMgr.PlayClip2D("Sons/click_sound", 1f);
            MthCardBk.FlushAllTexture();
            // Example: when the menu's current island is 0, scene "ScMenuLevel1" is loaded.
            LoadLevel("ScMenuLevel" + (ScMenuChap.GetCurrentIsleCurrentLevelDesign()+1));
        }

		// Replay is accepted in every state, including the score menu.
		if (MouseFinger.TestButtonUp(m_RButtonReplay))
        {
            GOMusicMgr.PlayClip2D("Sons/click_sound", 1f);
            RestartLevel();
        }

        // Undo is accepted whenever m_DoShowUndo is set, even though OnGUI draws the button only
        // in Play or WaitingNext and when an undo is possible.
        if (m_DoShowUndo && MouseFinger.TestButtonUp(m_RButtonUndo))
        {
            GamingStatsMgr.NotifyLevelUndo();
            m_LevelInst.m_EqtLineList.UndoEqtLine();
            GOMusicMgr.PlayClip2D("Sons/click_sound", 1f);
            m_ActionAnimX.EndAction();

            RlRuleMgr.m_Inst.SetNonAutoMode(null);

            // The tutorial gets the undo step while further undos remain. Otherwise the tutorial
            // starts over.
            if (m_LevelInst.m_EqtLineList.CanUndo())
            {
                m_TutoMgr.DoUndoTuto();
            }
            else
            {
                m_TutoMgr.RestartTuto();
            }
        }


        if (m_TutoMgr.HasHintTuto() && MouseFinger.TestButtonUp(m_RButtonHint))
        {
            m_TutoMgr.DoHintTuto();

            GOMusicMgr.PlayClip2D("Sons/click_sound", 1f);
        }
    }

    /// <summary>
    /// All of this stops while the tutorial blocks, except the tutorial's own FixedUpdate.
    /// FixedUpdateEnd always follows the level instance's FixedUpdate.
    /// </summary>
    void FixedUpdate()
    {
        if (!m_TutoMgr.IsBlocking())
        {
            if (m_ActionAnimX != null)
            {
                m_ActionAnimX.DoAction();
            }

            m_ActionMgr.FixedUpdate();

            m_LevelInst.FixedUpdate();

            m_LevelInst.FixedUpdateEnd();
        }

        m_TutoMgr.FixedUpdate();
    }

    /// <summary>
    /// Centres a full-screen rectangle on the GUITexture's position. Example: 1024x768 gives
    /// (-512,-384,1024,768). Integer division rounds odd sizes down.
    /// </summary>
    void ShowLevelBackground()
    {
            Rect backgroundRect;
            backgroundRect = new Rect();
            backgroundRect.x = -Screen.width / 2;
            backgroundRect.y = -Screen.height / 2;
            backgroundRect.width = Screen.width;
            backgroundRect.height = Screen.height;

            m_TheFond.guiTexture.pixelInset = backgroundRect;

        string IDForBackground;
        // Falls back to the chapter's background when the level has no Pto or no background name.
        if (m_LevelInst.m_Pto == null || m_LevelInst.m_Pto.m_BackgroundImage == null ||
                    m_LevelInst.m_Pto.m_BackgroundImage == string.Empty)
        {
            IDForBackground = MthChapterMgr.m_ChapterCurrent.m_Pto.m_BackgroundImage;
        }
        else
        {
            IDForBackground = m_LevelInst.m_Pto.m_BackgroundImage;
        }

        m_TheFond.guiTexture.texture = (Texture2D)Resources.Load("Images/fond/" + IDForBackground);
    }

    /// <summary>
    /// Lvl is the level's group plus one. Example: chapter 1 with group 2 loads
    /// "DragonsDemi/L2_03". The "_0" is fixed, so Lvl 10 gives "_010". The old texture is destroyed
    /// before a new one loads.
    /// </summary>
    void ShowCurrentDragonOnDesk()
    {
        PlPlayerStatus Player = PlPlayerMgr.m_CurrentPlayer;

        int ChapterCurrentID = MthChapterMgr.m_ChapterCurrentID;

        string LevelId = m_LevelBk.FindLevelId(m_CurrentLevelIdx);

        int Lvl = MthLevelBk.GetLevel(LevelId) + 1;

        // Set on every call. This brings the dragon back after the score menu has hidden it.
        m_DrawBottomDragon = true;

        if (m_TexBottomDragon == null ||
            DragonLastChapter != ChapterCurrentID || DragonLastIdx != Lvl)
        {
            if (m_TexBottomDragon != null)
            {
                TextureUtil.DestroyTex(ref m_TexBottomDragon);
            }

            TextureUtil.LoadFromBytes(ref m_TexBottomDragon, "DragonsDemi/L" + (ChapterCurrentID + 1) + "_0" + Lvl);
        }

        DragonLastChapter = ChapterCurrentID;
        DragonLastIdx = Lvl;
    }

    void OnGUIMenuWin()
    {

    }

    void OnGUI()
    {
		if (LeavingScene()) {
			return;
		}
		
        DebugMgr.OnGUI();

        if (!m_TutoMgr.IsBlocking())
        {
            if (m_ActionAnimX != null)
            {
                m_ActionAnimX.OnGUI();
            }
        }

        // A 90-unit square placed 100 units in from the bottom-right corner of the reference
        // screen.
        Rect RDragon = GUIUtil.AdaptToScreenR(new Rect(GUIUtil.IpadScreen.x - 100, GUIUtil.IpadScreen.y - 100, 90, 90));

        if (m_DrawBottomDragon)
        {
            GUI.DrawTexture(RDragon, m_TexBottomDragon, ScaleMode.ScaleToFit);

            GUISkin saveSkin = GUI.skin;

            GUI.skin = FontMgr.GetFontTuto(2);
            // The 1-based level number is drawn over the dragon with the tutorial font skin. The
            // previous skin is restored afterwards.
            GUI.Label(RDragon, (m_CurrentLevelIdx + 1).ToString());

            GUI.skin = saveSkin;
        }

        switch (m_State)
        {
            case State.AskLevelFile:
                break;
            case State.SeeText:
                m_LevelBk.m_LvlDebug.OnGUISeeText();
                break;
            case State.Play:
                m_LevelInst.OnGUI();

                bool won = m_LevelInst.IsWon();
                // A win counts only once the level instance is in its Waiting state. m_TimeWon is
                // set only when an X card is found.
                if (m_LevelInst.m_State == MthLevelInst.State.Waiting && won)
                {
                    m_State = State.WaitingNext;

                    MthCardBase X = m_LevelInst.FindX();
                    if (X != null)
                    {
                        m_ActionAnimX.SetCard(X);

                        m_ActionAnimX.StartAction();

                        m_TimeWon = Time.time;
                    }
                }
                break;
            case State.WaitingNext:
                m_LevelInst.OnGUI();

                bool won2 = m_LevelInst.IsWon();
                if (won2)
                {
                    // The card is refetched every frame, so the animation follows the current X
                    // card.
                    m_ActionAnimX.SetCard(m_LevelInst.FindX());

                    float TimeAllowedFor1stClickAfterWin = 2f; // second

                    // A press of Fire1, or the end of the 2-second window, starts the hit test
                    // below.
                    if ( Input.GetButtonDown("Fire1") || Time.time > m_TimeWon + TimeAllowedFor1stClickAfterWin)
                    {
                        Vector2 now = Input.mousePosition;
                        now = GUIUtil.AdaptScreenToIpad(now);

                        MthCardBase C = m_ActionAnimX.m_Card;

                        float distX = now.x - C.m_WhereLocal.x;
                        // Input.mousePosition counts y from the bottom, while the card counts from
                        // the top, so y is flipped against the reference height.
                        float distY = GUIUtil.IpadScreen.y - now.y - C.m_WhereLocal.y;

                        // The hit must fall strictly within 100 units of the card's top-left
                        // corner. Example: distances of 60 and 80 give 10000, which is not below
                        // 10000, so the click is ignored unless the timeout has passed.
                        if (distX * distX + distY * distY < 100 * 100 || Time.time > m_TimeWon + TimeAllowedFor1stClickAfterWin)
                        {
                            m_LevelInst.XParticleHide();


                            m_ActionAnimX.EndAction();

                            // The result is computed before the win animation, so m_NbStar is
                            // ready when AnimNext ends.
                            m_LevelResult.ComputeResult();

                            m_ActionAnimWinSousLevel.SetCard(C);

                            m_ActionAnimWinSousLevel.StartAction();

                            m_TutoMgr.EndTuto();

                            m_State = State.AnimNext;
                        }
                    }
                }
                else
                {
                    // The level is no longer won, for example after an undo, so the X animation
                    // stops and play resumes.
                    m_ActionAnimX.EndAction();
                    m_State = State.Play;
                }
                break;
            case State.AnimNext:
                m_LevelInst.OnGUI();

                // This block runs on the frame the win animation's OnGUI returns false.
                if (!m_ActionAnimWinSousLevel.OnGUI())
                {
                    string LevelIdToWin = m_LevelBk.FindLevelId(m_CurrentLevelIdx);

                    bool TransformAnimDeCyclope = false;

                    int PrevLvlPlanete = MthLevelBk.GetLevel(LevelIdToWin);
                    // When this is the last level, the next group equals the current one, so no
                    // transform happens.
                    int NextLvlPlanete = PrevLvlPlanete;

                    string LevelIdNext = null;
                    if (m_CurrentLevelIdx + 1 < m_LevelBk.NbLevels())
                    {
                        LevelIdNext = m_LevelBk.FindLevelId(m_CurrentLevelIdx + 1);
                        NextLvlPlanete = MthLevelBk.GetLevel(LevelIdNext);
                    }

                    TransformAnimDeCyclope = PrevLvlPlanete != NextLvlPlanete;

                    PlPlayerStatus.LevelStatus Status = PlPlayerMgr.m_CurrentPlayer.GetLevelStatus(MthChapterMgr.m_ChapterCurrentID, LevelIdToWin);
                    // Stars only go up. Example: 2 stored and 3 earned updates to 3; 3 stored and
                    // 1 earned keeps 3.
                    if (!Status.IsWon() || Status.GetNbStar() < m_LevelResult.m_NbStar)
                    {
                        Status.SetWon(m_LevelResult.m_NbStar);
                    }

                    m_Logger.Info("Won {0} {1}", LevelIdToWin, Status);

                    if (LevelIdNext != null)
                    {
                        PlPlayerStatus.LevelStatus NextStatus = PlPlayerMgr.m_CurrentPlayer.GetOrCreateLevelStatus(MthChapterMgr.m_ChapterCurrentID, LevelIdNext);
                        if (NextStatus.IsLocked())
                        {
                            NextStatus.Unlock();

                            m_Logger.Info("Unlock {0} {1}", LevelIdNext, NextStatus);
                        }
                    }

                    // Example: groups 1 then 2 transform with step 2. Groups 1 then 1 also use
                    // step 2, which is the next group plus one.
                    if (TransformAnimDeCyclope)
                    {
                        m_ActionAnimExplosion.m_KneuStep = NextLvlPlanete;
                    }
                    else
                    {
                        m_ActionAnimExplosion.m_KneuStep = NextLvlPlanete + 1;
                    }
                    m_ActionAnimExplosion.m_DoTransform = TransformAnimDeCyclope;

                    m_ActionAnimExplosion.StartAction();

                    m_State = State.MenuScore;

                    GamingStatsMgr.NotifyLevelEnd(m_LevelResult);

                    m_MenuWin.Open();

					// Arms the one-time memory cleanup in StateUpdate's MenuScore case.
					m_HasCleanedMemory = false;
                    PlPlayerMgr.SaveCurrentPlayer();
                }
                break;

            // The dragon picture is refreshed and the stats told of the reset before the level
            // instance restarts from the same level data.
            case State.ResetLevel:
                ShowCurrentDragonOnDesk();
                DebugMgr.Clear();

                GamingStatsMgr.NotifyLevelReset(m_LevelResult);

                m_LevelInst.Start(m_LevelBk.m_LvlDebug);
                m_State = State.Play;
                break;

            case State.MenuScore:
                m_DrawBottomDragon = false;
                m_MenuWin.OnGUI();
                m_ActionAnimExplosion.OnGUI();
                break;

        }

        if ( !m_TutoMgr.IsBlocking())
        {
            m_ActionMgr.OnGUI();
        }

        // Buttons are hidden while the tutorial blocks. The tutorial is drawn last, so it stays on
        // top.
        if (!m_TutoMgr.IsBlocking())
        {
            DrawBackButton();

            if (m_TexButtonReplay != null)
            {
                GUI.DrawTexture(m_RButtonReplay, m_TexButtonReplay);
            }

            if (m_State == State.Play || m_State == State.WaitingNext)
            {
                if (m_DoShowUndo && m_TexButtonUndo != null)
                {
                    if (m_LevelInst.m_EqtLineList.CanUndo())
                    {
                        GUI.DrawTexture(m_RButtonUndo, m_TexButtonUndo);
                    }
                }

                if (m_TutoMgr.HasHintTuto() && m_TexButtonHint != null)
                {
                    GUI.DrawTexture(m_RButtonHint, m_TexButtonHint);
                }
            }
        }

        m_TutoMgr.OnGUI();
    }

    /// <summary>
    /// Loads a level by index. m_CurrentLevelIdx is set before ShowCurrentDragonOnDesk, which reads
    /// it.
    /// </summary>
    void StartNewLevel(int which)
    {
        DebugMgr.Clear();

        string Name = m_LevelBk.FindLevelId(which);

        m_LevelBk.LoadLevelById(Name);
        m_LevelInst.Start(m_LevelBk.m_LvlDebug);

        m_CurrentLevelIdx = which;

        ShowLevelBackground();

        ShowCurrentDragonOnDesk();

        GamingStatsMgr.NotifyLevelStart(m_LevelInst);
        m_State = State.Play;


        m_TutoMgr.EndTuto();

        if (m_LevelInst.m_Pto.m_BestSolution == null)
        {
            m_ActionAnimWinSousLevel = new ActionAnimWinSousLevel1();
        }
        else
        {
            m_ActionAnimWinSousLevel = new ActionAnimWinSousLevel3();
        }
    }

	/// <summary>
	/// Frees the dragon texture this instance owns and stops the explosion animation.
	/// </summary>
	public void OnDestroy() {
        if (m_TexBottomDragon != null)
        {
            TextureUtil.DestroyTex(ref m_TexBottomDragon);
        }

		if (m_ActionAnimExplosion != null)
		{
			m_ActionAnimExplosion.EndAction();
		}
	}
}
