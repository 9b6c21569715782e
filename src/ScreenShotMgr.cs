/*
 * Drives the game automatically through a fixed sequence of scenes and menu states, saving a PNG
 * screenshot at each step, once per language. Update dispatches on m_State. Most states wait
 * m_WaitDelay seconds, capture into Screens/<language> under the external data path, advance the
 * enum and load the scene named after the new state. The profile and math-play states run their
 * own sub-state machines. Ending moves PrefMgr to the next language and restarts from the intro
 * until the language wraps back to English.
 */
using UnityEngine;
using System.IO;


public class ScreenShotMgr : MonoBehaviour {
    /// <summary>
    /// Order matters here: states advance by adding 1, and most names are also loaded as scene
    /// names, so each name has to match a scene and appear in capture order.
    /// </summary>
    enum State {
        Intro, ScOption, ScProfile2, ScMenuChap, ScMenuLevel1, MathPlay,
        ScVictory1, ScVictory5, ScAbout,
        Ending, Max
    };
    float m_StartTime = 0;
    float m_WaitDelay = 1.2f;
    State m_State;

    enum StateProfile {
        ScProfile2, ScProfile2_Destroy, ScProfile2_Create,
        ScProfile2_ChooseDrawingWait, ScProfile2_ChooseDrawing, ScProfile2_ChooseName,
        ScProfile2_Wait, Max
    };
    StateProfile m_StateProfile;

    enum StateMathPlay { Tuto000, Tuto011, Tuto020, Tuto030, Tuto050, Tuto100, Tuto120, Tuto140, Tuto200,  Max };
    StateMathPlay m_StateMathPlay;

    int m_CurrentChapter;

    /// <summary>
    /// Per-shot waits for the first tutorial level. Each wait is measured from the previous
    /// capture, so the shots land about 1, 3, 6, 9.5 and 16.5 seconds in.
    /// </summary>
    float[] m_DelayTutoGoal = { 1f, 2f, 3f, 3.5f, 7f };
    int m_WhichDelayTutoGoal = 0;

    float m_WaitDelayTuto = 2;

    string m_DirName;

    public static GameObject m_GOInst = null;
    void Start() {
        // Kept across scene loads, so this object and its state machine survive every
        // Application.LoadLevel it triggers.
        m_GOInst = gameObject;
        DontDestroyOnLoad(m_GOInst);

        StartLanguage( TextMgr.Language.English);


    }

    void StartLanguage( TextMgr.Language _Lang) {
        PrefMgr.SetCurrentLanguage(_Lang);

        Application.LoadLevel("Intro");
        m_StartTime = Time.time;
        m_State = State.Intro;
        m_DirName = CreateScreenshotDirectory(_Lang.ToString());
        // Clearing this flag is what makes each later language reload the player and capture the
        // chapter menu; left true, the chapter step would go straight to UpdateScMenuChap.
        m_ChapterPrepared = false;
        m_LevelPrepared = false;
    }

    string CreateScreenshotDirectory( string _LangStr) {
        // Creates the parent Screens folder first and then the per-language folder; folders that
        // already exist are reused.
        string DirName = FileUtil.GetExternDataPath() + "/Screens";
        if( ! Directory.Exists(DirName) ) {
            Directory.CreateDirectory(DirName);
        }

        DirName = DirName + "/" + _LangStr;
        if( ! Directory.Exists(DirName) ) {
            Directory.CreateDirectory(DirName);
        }

        return DirName;
    }

    void UpdateStd() {

        // The capture is named after the state being left, and then the next state's scene is
        // loaded. Reaching Ending loads nothing; Update's Ending case takes over after one more
        // delay.
        if (Time.time > m_StartTime + m_WaitDelay) {
            string s = m_DirName +"/"+ m_State+ ".png";
            Application.CaptureScreenshot(s);

            m_State = (State)(((int)m_State) + 1);
            if (m_State != State.Ending) {
                Application.LoadLevel(m_State.ToString());
            }
            m_StartTime = Time.time;
        }
    }
    void UpdateProfile() {
        if (Time.time > m_StartTime + m_WaitDelay) {
            string s = m_DirName +"/"+ m_StateProfile+ ".png";
            // Each step captures under its own name before acting, except the drawing-wait step,
            // which only prepares the slot editor.
            if(m_StateProfile!=StateProfile.ScProfile2_ChooseDrawingWait) {
                Application.CaptureScreenshot(s);
            }
            m_StartTime = Time.time;
            switch(m_StateProfile) {
                case StateProfile.ScProfile2:
                    PrefMgr.m_SlotSelected=1;
                    m_StateProfile = (StateProfile)(((int)m_StateProfile) + 1);
                    break;
                case StateProfile.ScProfile2_Destroy:
                    ScMenuProfile2.m_Inst.ButtonDestroyPushed();
                    m_StateProfile = (StateProfile)(((int)m_StateProfile) + 1);
                    break;
                case StateProfile.ScProfile2_Create:
                    PrefMgr.m_SlotSelected=3;
                    ScMenuProfile2.m_Inst.UpdateButtonSelect();
                    ScMenuProfile2.m_Inst.SetTexturesSelect();
                    m_StateProfile = (StateProfile)(((int)m_StateProfile) + 1);
                    break;
                case StateProfile.ScProfile2_ChooseDrawingWait:
                    PrefMgr.m_SlotSelected=1;
                    ScMenuProfile2.m_Inst.SetTexturesEdit();
                    ScMenuProfile2.m_Inst.m_MenuSlot.Start(1);
                    ScMenuProfile2.m_Inst.m_MenuSlot.Update();
                    m_StateProfile = (StateProfile)(((int)m_StateProfile) + 1);
                    break;
                case StateProfile.ScProfile2_ChooseDrawing:
                    m_StateProfile = (StateProfile)(((int)m_StateProfile) + 1);
                    break;
                case StateProfile.ScProfile2_ChooseName:
                    ScMenuProfile2.m_Inst.m_MenuText.Start( ScMenuProfile2.m_Inst.m_AAvatarSlot[
                            PrefMgr.m_SlotSelected
                            ].m_Name);
                    ScMenuProfile2.m_WhichMenu = ScMenuProfile2.State.EditName;
                    // The last step resets the sub-state for the next language and moves on to the
                    // chapter menu scene.
                    m_StateProfile = StateProfile.ScProfile2;
                    m_State = (State)(((int)m_State) + 1);
                    Application.LoadLevel(m_State.ToString());
                    break;
            }
        }
    }

    bool m_ChapterPrepared;
    bool m_LevelPrepared;

    void UpdateScMenuChap() {
        if (Time.time > m_StartTime + m_WaitDelay) {
            // On this second timeout in the chapter menu, the state moves to ScMenuLevel1 without
            // loading a scene here, and chapter 0 is started through the menu instead.
            m_State = (State)(((int)m_State) + 1);
            ScMenuChap.m_Inst.StartChapter(0);
            m_CurrentChapter = 0;
            m_StartTime = Time.time;
        }
    }

    void UpdateTutoGoal() {
        // Indexes the delay table by shot number; after the last delay, the counter resets and
        // play moves to Tuto011.
        if (Time.time > m_StartTime + m_DelayTutoGoal[m_WhichDelayTutoGoal]) {
            string s = m_DirName +"/" + m_StateMathPlay + "_" + m_WhichDelayTutoGoal + ".png";
            Application.CaptureScreenshot(s);

            m_StartTime = Time.time;
            m_WhichDelayTutoGoal++;
            if (m_WhichDelayTutoGoal >= m_DelayTutoGoal.GetLength(0)) {
                m_WhichDelayTutoGoal=0;
                m_StateMathPlay=(StateMathPlay)(((int)m_StateMathPlay) + 1);

                string sFullName = m_StateMathPlay.ToString();
                // The level to load is the last two characters of the sub-state name; for example,
                // Tuto011 gives "11".
                string sLastTwo = sFullName.Substring(sFullName.Length - 2, 2);
                ScInfoMgr.m_LevelToLoad = sLastTwo;
                Application.LoadLevel("MathPlay");
            }
        }
    }

    void UpdateMathPlay() {
        if (m_StateMathPlay == StateMathPlay.Tuto000) {
            UpdateTutoGoal();
        } else {
            if (Time.time > m_StartTime + m_WaitDelayTuto) {
                string s = m_DirName +"/"+ m_StateMathPlay + ".png";
                Application.CaptureScreenshot(s);

                m_StartTime = Time.time;
                m_StateMathPlay=(StateMathPlay)(((int)m_StateMathPlay) + 1);

                // After Tuto200 the sub-state reaches Max, and the outer sequence moves on to
                // ScVictory1.
                if (m_StateMathPlay == StateMathPlay.Max) {
                    m_State = (State)(((int)m_State) + 1);
                    Application.LoadLevel(m_State.ToString());
                } else {

                    string sFullName = m_StateMathPlay.ToString();
                    // The chapter is the third character from the end, so Tuto120 gives chapter 1
                    // and level "20". Moving from Tuto050 to Tuto100 changes chapter 0 to 1, so
                    // that chapter is started before the level loads.
                    int c = int.Parse( sFullName.Substring(sFullName.Length - 3, 1));
                    if ( c != m_CurrentChapter ) {
                        m_CurrentChapter = c;
                        MthChapterMgr.StartChapter(c);
                        MthLevelBk.m_Inst.StartChapter(MthChapterMgr.m_ChapterCurrent.m_Pto);
                    }
                    string sLastTwo = sFullName.Substring(sFullName.Length - 2, 2);
                    ScInfoMgr.m_LevelToLoad = sLastTwo;
                    Application.LoadLevel("MathPlay");
                }

            }
        }
    }

    void Update() {
        switch (m_State) {
            case State.Intro:
                UpdateStd();
                break;
            case State.ScOption:
                UpdateStd();
                break;
            case State.ScProfile2:
                UpdateProfile();
                break;
            case State.ScMenuChap:
                // The first timeout loads the selected profile slot into the player and captures
                // the menu; the next timeout is handled by UpdateScMenuChap.
                if (Time.time > m_StartTime + m_WaitDelay) {
                    if (m_ChapterPrepared==false) {
                        m_ChapterPrepared = true;
                        PlPlayerMgr.LoadPlayer( ScMenuProfile2.m_Inst.m_AAvatarSlot[
                                PrefMgr.m_SlotSelected
                                ]);
                        PlPlayerMgr.SetCurrentLevelDesign() ;
                        m_StartTime=Time.time;
                        string s = m_DirName +"/"+ m_State+ ".png";
                        Application.CaptureScreenshot(s);

                    } else {
                        UpdateScMenuChap();
                    }
                }
                break;
            case State.ScMenuLevel1:
                // Runs every frame while waiting, so the first math level and the tutorial
                // counters are already set when UpdateStd loads MathPlay.
                ScInfoMgr.m_LevelToLoad= "00";
                m_StateMathPlay = StateMathPlay.Tuto000;
                m_WhichDelayTutoGoal = 0;

                UpdateStd();
                break;
            case State.MathPlay:
                UpdateMathPlay();
                break;
            case State.ScVictory1:
                UpdateStd();
                break;
            case State.ScVictory5:
                UpdateStd();
                break;
            case State.ScAbout:
                UpdateStd();
                break;
            case State.Ending:
                if( Time.time > m_StartTime + m_WaitDelay) {
                    // Languages cycle by enum value starting from English; reaching English again
                    // ends the run in Max, where Update does nothing.
                    PrefMgr.NextLanguage();
                    if( PrefMgr.GetCurrentLanguage()==TextMgr.Language.English) {
                        m_State = State.Max;
                    }
                    else {
                        StartLanguage( PrefMgr.GetCurrentLanguage());
                    }
                }
                break;
            case State.Max:
                break;
        }
    }
}
