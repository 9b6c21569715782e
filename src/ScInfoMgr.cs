/*
 * Builds resource paths for dragon textures from a chapter and a level, and loads them with
 * Resources.Load. The Current variants read the chapter from MthChapterMgr and the level index
 * from MainScript.
 */
using UnityEngine;


public class ScInfoMgr
{
	public static string m_LevelToLoad;
	static public Texture2D[] m_ATexDragon = new Texture2D[10];
	static public string[] m_ATexDragonName = new string[10];
	
	static public string GetDragonTexName(int _numChapter,int _numLevel,bool _HalfSize)
	{
		string idLevel = MthChapterMgr.m_LevelBk.FindLevelId(_numLevel);
		int numLevelIn = MthLevelBk.GetLevel(idLevel);
		numLevelIn++;
		string tempo = "Dragons/L";
		if (_HalfSize)
		{
			tempo = "DragonsDemi/L";
		}
		// The chapter is zero-based and printed plus one, and the in-chapter level from MthLevelBk
		// is incremented too. For example, chapter 0 whose level maps to index 2 gives
		// "Dragons/L1_03", or "DragonsDemi/L1_03" for half size.
		tempo += (_numChapter+1) + "_0" + numLevelIn;
		return tempo;
	}
	
	public static Texture2D GetDragonTex(int _numChapter,int _numLevel,bool _HalfSize)
	{
		return (Texture2D)Resources.Load(GetDragonTexName (_numChapter,_numLevel,_HalfSize));
	}
	
	static public string GetCurrentDragonTexName(bool _HalfSize)
	{
		int numChapter = MthChapterMgr.m_ChapterCurrentID;
		return GetDragonTexName(numChapter,MainScript.m_Instance.m_CurrentLevelIdx,_HalfSize);
	}
	
	public static Texture2D GetCurrentDragonTex(bool _HalfSize)
	{
		return (Texture2D)Resources.Load(GetCurrentDragonTexName (_HalfSize));
	}
}
