/*
 * Plays a timed dragon sprite animation of 15 steps, each m_HowLongStep (0.085 s) long, so about
 * 1.3 s in all. StartAction records the start time, fixes the draw centre, clamps m_KneuStep and
 * loads two textures: the one named at m_KneuStep - 1 and the one at m_KneuStep in
 * ScInfoMgr.m_ATexDragonName. OnGUI works out the current step from elapsed time on every call.
 * Without m_DoTransform it just shows the first texture; with it, it pulses the first texture and
 * then swaps to the second. EndAction destroys the two loaded textures.
 */
using System;
using UnityEngine;

public class ActionAnimExplosion : ActionCardBase
{
    /// <summary>
    /// Seconds per animation step; the step index is floor(elapsed / this value).
    /// </summary>
    private float m_HowLongStep = 0.085f;
    private float m_TimeStart;
    private int m_CurrentImage;
    private Vector2 m_MiddleScreen;
    public bool m_DoTransform;
    private Texture2D m_Tex;
    private Texture2D m_Tex3;
    private Texture2D m_TexEclair;
    /// <summary>
    /// Selects which pair of textures is loaded; StartAction clamps it to 1..7, so the name array
    /// is read at indices 0..7.
    /// </summary>
    public int m_KneuStep = 1;

    public ActionAnimExplosion()
    {
    }

    // Instantiate textures
    public void DoLoad(int num)
    {
        switch (num)
        {
            case 0:
                break;
            case 1:
                break;
            case 2:
                break;
            case 3:
                break;
            case 4:
                // Only num 4 loads anything here; OnGUI's step 12 draws m_TexEclair, so with
                // m_DoTransform set, DoLoad(4) has to have been called beforehand.
                m_TexEclair = (Texture2D)Resources.Load("Anims/Explosion/eclair");
                break;                 
        }
    }

    /// <summary>
    /// Static, so it is shared by every instance and rewritten by each LoadTextures call: 1 on
    /// large screens, 2 otherwise, and also 2 when the half-size folder is used.
    /// </summary>
    private static float m_DragonZoom = 1f;

    private void LoadTextures()
    {
        if (PrefMgr.m_Screen == PrefMgr.Screen.Large)
        {
            m_DragonZoom = 1f;
        }
        else
        {
            m_DragonZoom = 2f;
        }
        String folder = "Dragons";
        if (PrefMgr.m_Screen == PrefMgr.Screen.Small)
        {
            folder += "Demi";
        }

        TextureUtil.LoadFromBytes(ref m_Tex, folder + "/" + ScInfoMgr.m_ATexDragonName[m_KneuStep - 1]);
        TextureUtil.LoadFromBytes(ref m_Tex3, folder + "/" + ScInfoMgr.m_ATexDragonName[m_KneuStep]);
        // If the full-size first texture did not load on a non-small screen, both textures are
        // reloaded from the "Demi" folder and drawn at zoom 2.
        if (m_Tex == null && PrefMgr.m_Screen != PrefMgr.Screen.Small)
        {
            folder += "Demi";
            TextureUtil.LoadFromBytes(ref m_Tex, folder + "/" + ScInfoMgr.m_ATexDragonName[m_KneuStep - 1]);
            TextureUtil.LoadFromBytes(ref m_Tex3, folder + "/" + ScInfoMgr.m_ATexDragonName[m_KneuStep]);
            m_DragonZoom = 2f;
        }
    }

    public override void StartAction()
    {
        m_TimeStart = Time.time;
        m_CurrentImage = 0;
        m_MiddleScreen.x = GUIUtil.IpadScreen.x / 2;
        // The draw centre sits 120 units, scaled by the screen height factor, above the middle of
        // the reference screen.
        m_MiddleScreen.y = GUIUtil.IpadScreen.y / 2 - 120 * GUIUtil.AdaptScreenHeightFactor();
        // Clamp so that m_KneuStep - 1 and m_KneuStep stay within indices 0..7 of the name array.
        if (m_KneuStep >= 8)
        {
            m_KneuStep = 7;
        }
        if (m_KneuStep < 1)
        {
            m_KneuStep = 1;
        }

        LoadTextures();
    }
   
    public void DrawCentered(Texture _Tex, Vector2 _scale, float _alpha)
    {
        Rect Rsrc = new Rect();
        // The horizontal centre is three quarters of the reference width (m_MiddleScreen.x * 3/2),
        // not the middle. For example, a 256-wide texture at scale 2 becomes 512 wide and starts
        // at 0.75*W - 256. The rect is in reference units, and AdaptToScreenR converts it.
        Rsrc.x = m_MiddleScreen.x*3/2 - _Tex.width / 2*_scale.x;
        Rsrc.width = _Tex.width*_scale.x;
        Rsrc.y = m_MiddleScreen.y - _Tex.height / 2 * _scale.y;
        Rsrc.height = _Tex.height*_scale.y;

        // GUI.color is global Unity state, so the alpha applies only to this draw and the previous
        // colour is restored afterwards.
        Color GuiColor = GUI.color;
        Color OldColor = GuiColor;
        GuiColor.a = _alpha;
        GUI.color = GuiColor;
        GUI.DrawTexture(GUIUtil.AdaptToScreenR(Rsrc), _Tex);
        GUI.color = OldColor;
    }


    public bool IsFinished()
    {
        float currentTime = Time.time - m_TimeStart;
        // Same step computation as OnGUI; reaching step 15 means at least 15 * 0.085 = 1.275 s
        // have passed.
        m_CurrentImage = Mathf.FloorToInt(currentTime / m_HowLongStep);
        if (m_CurrentImage >= 15)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Shared scale factors for the pulse in steps 4 to 10: 1.0, 1.1, 1.21, 1.32, then back down.
    /// </summary>
    private static Vector2 Vector100 = new Vector2(1.0f, 1.0f);
    private static Vector2 Vector110 = new Vector2(1.1f, 1.1f);
    private static Vector2 Vector121 = new Vector2(1.21f, 1.21f);
    private static Vector2 Vector132 = new Vector2(1.32f, 1.32f);

    public override bool OnGUI()
    {
        float currentTime = Time.time - m_TimeStart;
        m_CurrentImage = Mathf.FloorToInt(currentTime / m_HowLongStep);

        // Without the transform, the first texture is shown steady at full alpha for the whole
        // duration.
        if (!m_DoTransform)
        {
            DrawCentered(m_Tex, Vector2.one * m_DragonZoom, 1f);
            return m_CurrentImage < 15;
        }

        // Step timeline, e.g. elapsed 0.5 s gives floor(0.5 / 0.085) = 5, so scale 1.1. Steps 0-2
        // draw nothing, 3 is a faint 0.35 alpha fade-in, and 4-10 pulse. Step 11 blows the first
        // texture up to 2.67, 12 shows m_TexEclair unzoomed with the second texture at 1.6, and 13
        // shows the second texture at 2.5.
        switch (m_CurrentImage)
        {
            case 0:
                break;
            case 1:
                break;
            case 2:
                break;
            case 3:
                DrawCentered(m_Tex, Vector100 * m_DragonZoom, 0.35f);
                break;
            case 4:
                DrawCentered(m_Tex, Vector100 * m_DragonZoom, 1f);
                break;
            case 5:
                DrawCentered(m_Tex, Vector110 * m_DragonZoom, 1f);
                break;
            case 6:
                DrawCentered(m_Tex, Vector121 * m_DragonZoom, 1f);
                break;
            case 7:
                DrawCentered(m_Tex, Vector132 * m_DragonZoom, 1f);
                break;
            case 8:
                DrawCentered(m_Tex, Vector121 * m_DragonZoom, 1f);
                break;
            case 9:
                DrawCentered(m_Tex, Vector110 * m_DragonZoom, 1f);
                break;
            case 10:
                DrawCentered(m_Tex, Vector100 * m_DragonZoom, 1f);
                break;
            case 11:
                DrawCentered(m_Tex, new Vector2(2.67f, 2.67f) * m_DragonZoom, 1f);
                break;
            case 12:
                DrawCentered(m_TexEclair, Vector100, 1f);
                DrawCentered(m_Tex3, new Vector2(1.6f, 1.6f) * m_DragonZoom, 1f);
                break;
            case 13:
                DrawCentered(m_Tex3, new Vector2(2.5f, 2.5f) * m_DragonZoom, 1f);
                break;
            case 14:
                break;
            default:
                break;
        }

        // From step 14 on, the second texture rests at its normal size until the animation ends.
        if (m_CurrentImage >= 14)
        {
            DrawCentered(m_Tex3, Vector100 * m_DragonZoom, 1f);
        }

        // True while running; the caller stops once 15 steps have elapsed.
        return m_CurrentImage < 15;
    }

    public override void EndAction()
    {
        // Releases the two textures that LoadTextures loaded.
        TextureUtil.DestroyTex(ref m_Tex);
        TextureUtil.DestroyTex(ref m_Tex3);
    }
}
