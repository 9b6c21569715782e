/*
 * Keeps the player's progress for each level design and stores it as one JSON string in
 * PreviewLabs.PlayerPrefs. For every chapter and level it holds a lock state (Locked, Opened, Won)
 * and a star count, plus a practice-unlocked flag. Most methods act on the design picked with
 * SetCurrentLevelDesign, which must be set first or CurrentLevelDesignStatus throws. Methods
 * covering every design from GameDataMgr switch the selection and then put the previous one back.
 * A design seen for the first time starts with chapter 0 and its level "00" open and chapters 1 to
 * 4 locked. Once a design is marked fully open, locked chapters and levels are unlocked as the
 * public getters reach them.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

public class PlPlayerStatus
{
	public bool m_UnlockedPractice=false;

	string m_CurrentLevelDesign;

	/// <summary>
	/// Keyed by level design name; entries are added lazily by CurrentLevelDesignStatus and by
	/// Load.
	/// </summary>
	Dictionary<string,LevelDesignStatus> m_LevelDesignStatuses = new Dictionary<string,LevelDesignStatus>();
	public PlPlayerStatus(){
		// m_CurrentLevelDesign is still null here, so the selection is null again once this
		// returns.
		CloseAllLevelDesigns();
	}

	/// <summary>
	/// Save writes these as ints (Won 0, Locked 1, Opened 2), so reordering them changes the
	/// meaning of stored progress.
	/// </summary>
	public enum LockState{Won,Locked,Opened};

	public void SetCurrentLevelDesign(string _LevelDesign){
		m_CurrentLevelDesign = _LevelDesign;
	}

	List<ChapterStatus> ChapterStatusesForCurrentLevelDesign(){
		return CurrentLevelDesignStatus().m_LChapterStatuses;
		}

	LevelDesignStatus CurrentLevelDesignStatus(){
		if(m_CurrentLevelDesign==null)throw new System.Exception("No Current Level Design selected");
		LevelDesignStatus lLevelDesignStatus=null;
		if(m_LevelDesignStatuses.ContainsKey(m_CurrentLevelDesign))
			lLevelDesignStatus=m_LevelDesignStatuses[m_CurrentLevelDesign];
		else{
			lLevelDesignStatus = new LevelDesignStatus();
			// The entry is stored before CloseAllCurrent runs, because CloseAllCurrent calls back
			// into this method. That second call then finds the entry instead of recursing.
			m_LevelDesignStatuses[m_CurrentLevelDesign]=lLevelDesignStatus;
			CloseAllCurrent();
		}
		return lLevelDesignStatus;
	}

	internal class LevelDesignStatus {
		internal bool m_FullyOpen=false;
		internal List<ChapterStatus> m_LChapterStatuses = new List<ChapterStatus>();

		public LevelDesignStatus() {
		}

		public void Clear(){
			m_FullyOpen=false;
			m_LChapterStatuses.Clear();
		}
	}

	public void FakeExample(){
		CloseAllLevelDesigns();
		GetLevelStatus (0, "00").SetWon(2);
		GetOrCreateLevelStatus (0, "01").SetWon(2);
		GetOrCreateLevelStatus (0, "10").SetWon (2);
		GetOrCreateLevelStatus (0, "11").SetWon (2);
	}
	public void CloseAllLevelDesigns(){
		string lSavedLevelDesign=m_CurrentLevelDesign;
		List<string> lAllLevelDesigns=GameDataMgr.Instance.GetLevelDesignLoadersKeys();
		foreach(string lLevelDesign in lAllLevelDesigns){
			SetCurrentLevelDesign(lLevelDesign);
			CloseAllCurrent();
		}
		SetCurrentLevelDesign(lSavedLevelDesign);
	}
	void CloseAllCurrent(){
		// Clear also drops the fully-open flag first, so the Lock calls below are not undone by
		// UnlockIfFullyOpen.
		CurrentLevelDesignStatus().Clear();
		OpenChapter (0);
		// Chapters 1 to 4 are locked explicitly; higher chapters are only created when first asked
		// for.
		for(int lChap=1;lChap<5;lChap++){
			GetOrCreateChapterStatus(lChap).Lock();
		}
		CurrentLevelDesignStatus().m_FullyOpen=false;
	}

	/// <summary>
	/// Walks levels in the sorted key order of the chapter's dictionary ("00", "01", "10", "11")
	/// and returns the one before the first locked level. It gives null when the chapter does not
	/// exist or its first level is locked; Won and Opened levels both count as unlocked.
	/// FindChapter is called without creating, so no chapter is added or unlocked.
	/// </summary>
	public LevelStatus FindLastUnlockedLevelForChapter(int _ChapterID){
		LevelStatus lLast = null;
		ChapterStatus lChapterStatus = FindChapter(_ChapterID,false);
		if(lChapterStatus!=null) {
			foreach (LevelStatus lLevelStatus in lChapterStatus.m_LLevelStatus.Values){
				if(lLevelStatus.IsLocked()) {
					break;
				}
				lLast = lLevelStatus;
			}
		}
		return lLast;
	}

	public void OpenAllLevelDesigns(){
		string lSavedLevelDesign=m_CurrentLevelDesign;
		List<string> lAllLevelDesigns=GameDataMgr.Instance.GetLevelDesignLoadersKeys();
		foreach(string lLevelDesign in lAllLevelDesigns){
			SetCurrentLevelDesign(lLevelDesign);
			OpenAllUpToChapter(5);
		}
		SetCurrentLevelDesign(lSavedLevelDesign);
	}
	public void OpenAllChapter0(){
		OpenAllUpToChapter(1);
	}
	/// <summary>
	/// Opens chapters 0 to _MaxChapter-1, then marks the design fully open, so anything still
	/// locked is unlocked later when a public getter reaches it. OpenAllChapter0 passes 1: chapter
	/// 0 opens now, and chapter 3 opens on its first GetOrCreateChapterStatus call.
	/// </summary>
	public void OpenAllUpToChapter(int _MaxChapter){
		CurrentLevelDesignStatus().Clear();
		for(int lChap=0;lChap<_MaxChapter;lChap++){
			OpenChapter(lChap);
		}
		CurrentLevelDesignStatus().m_FullyOpen=true;
	}
	public void OpenChapter(int _NumChapter){
		ChapterStatus lChapStats=GetOrCreateChapterStatus(_NumChapter);
		// Only a locked chapter is changed, so a Won chapter keeps its state. Level "00" is
		// unlocked unconditionally, which sets it to Opened with zero stars.
		if(lChapStats.IsLocked())lChapStats.Unlock();

		//Open Level 0 of the chapter
		LevelStatus lLevelStats = GetOrCreateLevelStatus(_NumChapter,"00");
		lLevelStats.Unlock();			
	}

	/**
	 *	Return chapter for given _ChapterIndex (can return null)
	 */
	ChapterStatus FindChapter(int _ChapterID,bool _DoCreate){
		// search chapter
		foreach(ChapterStatus chap in ChapterStatusesForCurrentLevelDesign()){
			if(chap.m_Index == _ChapterID){
				return chap;
			}
		}

		if(_DoCreate){
			// A created chapter starts Locked and is appended, so list order is creation order,
			// not index order.
			ChapterStatus lChapterStatus = new ChapterStatus(_ChapterID);
			ChapterStatusesForCurrentLevelDesign().Add(lChapterStatus);
			return lChapterStatus;
		}
		return null;
	}

	/**
	 *	Return level for given _chap and _LevelID (Create if needed)
	 */
	LevelStatus FindLevel(ChapterStatus _Chap,string _LevelID,bool _DoCreate){
		// Throws rather than returning null, so callers passing a FindChapter result made without
		// creation must check for null first, as GetLevelStatus does.
		if(_Chap==null)throw new System.Exception("null _Chap");
		if(_Chap.m_LLevelStatus.ContainsKey(_LevelID))
			return _Chap.m_LLevelStatus[_LevelID];

		if(_DoCreate){
			LevelStatus lLevelStatus = new LevelStatus(_LevelID);
			_Chap.m_LLevelStatus.Add(_LevelID, lLevelStatus);
			if(!_Chap.m_LLevelStatus.ContainsKey(_LevelID))throw new System.Exception("BUG");
			return lLevelStatus;
		}
		return null;
	}

	public bool IsLevelDesignFullyOpen(){
		return CurrentLevelDesignStatus().m_FullyOpen;
	}

	/**
	 *  Will unlock the status if the level has been previously totally opened
	 *  (null, a level GetLevelStatus does not find, is left as it is)
	 */
	void UnlockIfFullyOpen(Status status){
		if(IsLevelDesignFullyOpen()){
			// Won statuses are left alone; Unlock sets Opened and zero stars.
			if(status!=null && status.IsLocked())status.Unlock();
		}
	} 

	/**
	 *	Return chapter status for given Chapter
	 *	-- Always return a status object
	 */
	public ChapterStatus GetOrCreateChapterStatus(int _ChapterID){
		ChapterStatus lChapStatus = FindChapter(_ChapterID, true);
		UnlockIfFullyOpen(lChapStatus);
		return lChapStatus;
	}

	/**
	 *  Return level status for given Chapter and Level
	 * -- Can return null if chapter and level does not already exists
	 */
	public LevelStatus GetLevelStatus(int _ChapterID,string _LevelID){
		// Calls the private three-argument overload without creation, so a missing chapter or
		// level yields null and nothing is added.
		LevelStatus lNewLvStatus = GetLevelStatus(_ChapterID, _LevelID,false);
		UnlockIfFullyOpen(lNewLvStatus);
		return lNewLvStatus;
	}

	/**
	 *	Return level status for given Chapter and Level
	 *	-- Always return a status object
	 */
	public LevelStatus GetOrCreateLevelStatus(int _ChapterID,string _LevelID){
		LevelStatus lNewLvStatus = GetLevelStatus(_ChapterID, _LevelID, true);
		UnlockIfFullyOpen(lNewLvStatus);
		return lNewLvStatus;
	}


	/**
	 *	Return level status for given Chapter and Level
	 */
	LevelStatus GetLevelStatus(int _ChapterID,string _LevelID,bool _DoCreate){
		ChapterStatus lChap = FindChapter(_ChapterID, _DoCreate);

		// search level
		if(lChap!=null) {
			return FindLevel(lChap, _LevelID, _DoCreate);
		}
		return null;
	}

	public void SetLevelStatus(int _ChapterID,string _LevelID,LevelStatus _NewStatus){
		// Creates the chapter and level if needed and copies lock state and stars onto the stored
		// object, so existing references to it see the new state. The fully-open unlock is not
		// applied here.
		ChapterStatus lChapStatus = FindChapter(_ChapterID,true);
		LevelStatus lOldLvStatus = FindLevel (lChapStatus, _LevelID,true);
		lOldLvStatus.CopyStatus(_NewStatus);
	}

	/*
	 *	Au premier appel d'un niveau dont le chapitre précédent a été gagné, ça va créer les bons structures
	 */
	public void VerifyChapterUnlock(int _NumChapter){
		// When the design is fully open this call already unlocks the chapter, so the next check
		// returns early. Only the Opened state returns there; a Won chapter goes on to the
		// previous-chapter check.
		ChapterStatus lChapStatus = GetOrCreateChapterStatus(_NumChapter);

		// Premier chapitre toujours ouvert
		if(_NumChapter==0 || lChapStatus.IsOpen())return;
		// test du précédent
		ChapterStatus lPrevChapStatus = GetOrCreateChapterStatus(_NumChapter-1);
		// Opening depends only on the previous chapter's m_LastLevelWon flag.
		if(!lPrevChapStatus.m_LastLevelWon)return;
		int lPreviousNbStars = lPrevChapStatus.CountNbStars();
		OpenChapter(_NumChapter);
	}

	/// <summary>
	/// Sums won-level stars over every chapter of the current design only.
	/// </summary>
	public int CountResult(){
		int lResult=0;
		foreach(ChapterStatus Chap in ChapterStatusesForCurrentLevelDesign()){
			lResult+=Chap.CountNbStars();
		}
		return lResult;
	}

	/// <summary>
	/// New statuses start Locked with zero stars. Lock and Unlock both reset the stars to zero,
	/// while SetWon and SetStatus set them.
	/// </summary>
	public class Status {
		int m_NbStar = 0;
		LockState m_LockState=LockState.Locked;

		public Status() {}
		internal LockState GetLockState(){return m_LockState;}
		internal int GetNbStar() {return m_NbStar;}
		internal void Unlock(){SetStatus(LockState.Opened,0);}
		internal bool IsWon(){return m_LockState==LockState.Won;}
		internal bool IsOpen() {return m_LockState==LockState.Opened;}
		internal bool IsLocked() {return m_LockState==LockState.Locked;}
		internal void Lock(){SetStatus(LockState.Locked,0);}
		internal void CopyStatus(Status _NewStatus){
			SetStatus(_NewStatus.m_LockState,_NewStatus.GetNbStar());
		}

		internal void SetStatus(LockState _LockState, int _NbStar) {
			m_LockState = _LockState;
			m_NbStar = _NbStar;
		}
		internal void SetWon(int _NbStar) {SetStatus(LockState.Won,_NbStar);}

		public override string ToString()
		{
			return "Status: "+m_LockState+" stars:"+m_NbStar;
		}
	}

	public class LevelStatus : Status {
		public readonly string m_NumLevel;

		internal LevelStatus(string _NumLevel) {
			m_NumLevel = _NumLevel;
		}

		public override string ToString()
		{
			return "LevelStatus: " + m_NumLevel + " " + base.ToString();
		}
	};

	public class ChapterStatus : Status
	{
	    public bool m_LastLevelWon = false;
		
		internal readonly int m_Index = -1;
	    public SortedDictionary<string,LevelStatus> m_LLevelStatus=new SortedDictionary<string, LevelStatus>();

		public ChapterStatus(int _Index)
	    {
			m_Index = _Index;
	    }

		const int NB_STARS_ALWAYS_RECOMPUTED=-1;
		/// <summary>
		/// This overload stores -1 as the chapter's own star count. Chapter totals come from
		/// CountNbStars over its levels, and Save does not write this field.
		/// </summary>
		internal void SetStatus(LockState m_LockState) {SetStatus(m_LockState,NB_STARS_ALWAYS_RECOMPUTED);}

		public int CountNbStars() {
			int lResult=0;
			foreach(LevelStatus lLevelStatus in m_LLevelStatus.Values) {
				// Only Won levels add stars; a non-won level holding stars is logged and skipped.
				// Levels Won 2, Won 3 and Opened 0 give 5.
				if(lLevelStatus.IsWon()){
					lResult+=lLevelStatus.GetNbStar();
				} else if(lLevelStatus.GetNbStar()>0) {
					Debug.LogError("st invalid state: "+lLevelStatus);
				}
			}
			return lResult;
		}

		public override string ToString()
		{
			return "ChapterStatus : "+ m_LastLevelWon+" "+base.ToString()+ " - " + CountNbStars();
		}
	};

	public void Save(string _filename){
		Dictionary<string , object> lLevelDesignStatuses = new Dictionary<string, object>(m_LevelDesignStatuses.Count);
		foreach(string lLevelDesignStatusName in m_LevelDesignStatuses.Keys){
			LevelDesignStatus lLevelDesignStatus = m_LevelDesignStatuses[lLevelDesignStatusName];
			Dictionary<string, object> lLevelDesignStatusJsonFriendly = LevelDesignStatusToJsonFriendly(lLevelDesignStatus);
			// Each design is stored under "Chapters_" plus its name, next to a single
			// "UnlockedPractice" flag; Load recognises designs by that prefix.
			lLevelDesignStatuses.Add("Chapters_"+lLevelDesignStatusName,lLevelDesignStatusJsonFriendly);
		}
		lLevelDesignStatuses.Add ("UnlockedPractice",m_UnlockedPractice);

		string json = Json.Serialize(lLevelDesignStatuses);

		PreviewLabs.PlayerPrefs.SetString("PlayerStatus_"+_filename, json);
		// All progress lives in the one PlayerStatus_ entry; the Chapters_ and Levels_ entries
		// under the same filename are removed.
		PreviewLabs.PlayerPrefs.DeleteKey ("Chapters_"+_filename);
		PreviewLabs.PlayerPrefs.DeleteKey ("Levels_"+_filename);
	}

	Dictionary<string,object> LevelDesignStatusToJsonFriendly(LevelDesignStatus levelDesignStatus) {
		List<Dictionary<string,object>> lChapters = new List<Dictionary<string, object>>(levelDesignStatus.m_LChapterStatuses.Count);
		foreach(ChapterStatus lChapStatus in levelDesignStatus.m_LChapterStatuses){
			Dictionary<string,object> lChapter = new Dictionary<string, object>(5);
			lChapter.Add ("Index",lChapStatus.m_Index);
			// Lock states are written as enum ints.
			lChapter.Add ("LockState",(int)lChapStatus.GetLockState());
			lChapter.Add ("LastLevelWon",lChapStatus.m_LastLevelWon);
			List<Dictionary<string,object>> lLevels = new List<Dictionary<string, object>>();
			foreach(LevelStatus lLevelStatus in lChapStatus.m_LLevelStatus.Values) {
				Dictionary<string,object> lLevel = new Dictionary<string, object>(3);
				lLevel.Add ("NumLevel",lLevelStatus.m_NumLevel);
				lLevel.Add ("LockState",(int)lLevelStatus.GetLockState());
				lLevel.Add ("NbStar",lLevelStatus.GetNbStar());
				lLevels.Add(lLevel);
			}
			lChapter.Add ("Levels", lLevels);
			lChapters.Add(lChapter);
		}
		Dictionary<string,object> lLevelDesign = new Dictionary<string, object>(2);
		lLevelDesign.Add ("Chapters", lChapters);
		lLevelDesign.Add ("FullyOpen", levelDesignStatus.m_FullyOpen);
		return lLevelDesign;
	}

	public static void Destroy(string _filename){
		PreviewLabs.PlayerPrefs.DeleteKey ("PlayerStatus_"+_filename);
	}

	public static void Rename(string _newfilename,string _oldfilename){
		// Copies the stored JSON to the new name, then deletes the old entry.
		string lJson = PreviewLabs.PlayerPrefs.GetString("PlayerStatus_"+_oldfilename);
		PreviewLabs.PlayerPrefs.SetString("PlayerStatus_"+_newfilename,lJson);
		PreviewLabs.PlayerPrefs.DeleteKey ("PlayerStatus_"+_oldfilename);
	}

	public void Load(string _filename){
		string sJson = PreviewLabs.PlayerPrefs.GetString("PlayerStatus_"+_filename);

		// With no saved data, the current progress stays as it is.
		if(sJson==null || sJson.Length==0)return;
		Dictionary<string , object> lLevelDesignStatuses = (Dictionary<string , object>) Json.Deserialize(sJson);
		string lSavedLevelDesign=m_CurrentLevelDesign;
		foreach(string lStatusKey in lLevelDesignStatuses.Keys){
			// Only Chapters_ keys are designs; UnlockedPractice is read separately below. Designs
			// missing from the save keep their present state.
			if(!lStatusKey.StartsWith(@"Chapters_"))continue;
			string lLevelDesign = lStatusKey.Substring(@"Chapters_".Length);
			Dictionary<string , object> lLevelDesignStatus = (Dictionary<string , object>) lLevelDesignStatuses[lStatusKey];
			SetCurrentLevelDesign(lLevelDesign);
			// Clearing first means chapters and levels absent from the save do not survive from
			// earlier state.
			CurrentLevelDesignStatus().Clear();
			LoadStatusesForLevelDesign(lLevelDesignStatus);
		}
		SetCurrentLevelDesign(lSavedLevelDesign);

		m_UnlockedPractice = GetUnlockedPractice(lLevelDesignStatuses);
	}

	bool GetUnlockedPractice(Dictionary<string , object> statuses) {
		bool lUnlockedPractice = false;
		if(statuses.ContainsKey("UnlockedPractice")){
			// A save without this key reads as false.
			lUnlockedPractice = (bool)statuses["UnlockedPractice"];
		}
		return lUnlockedPractice;
	}


	void LoadStatusesForLevelDesign(Dictionary<string , object> _LevelDesignStatus) {
		bool lFullyOpen = (bool) _LevelDesignStatus["FullyOpen"];
		// FullyOpen is restored before chapters are created, so the GetOrCreate calls below may
		// unlock them, but the saved states applied right after overwrite that.
		CurrentLevelDesignStatus().m_FullyOpen=lFullyOpen;
		List<object> lChapters = (List<object>) _LevelDesignStatus["Chapters"];
		
		foreach(object chapO in lChapters){
			Dictionary<string , object> chapJson = (Dictionary<string , object>) chapO;
			int index = IntOf(chapJson["Index"]);
			ChapterStatus chapStatus = GetOrCreateChapterStatus(index);
			// Uses the one-argument ChapterStatus overload, which also sets the chapter's own
			// stars to -1.
			chapStatus.SetStatus((LockState) IntOf (chapJson["LockState"]));
			chapStatus.m_LastLevelWon = (bool)chapJson["LastLevelWon"];
			List<object> levelsJson = (List<object>) chapJson["Levels"];
			foreach(object levelO in levelsJson){
				Dictionary<string , object> levelJson = (Dictionary<string , object>) levelO;
				string numLevel = (string)levelJson["NumLevel"];
				LockState locks = (LockState) IntOf (levelJson["LockState"]);
				int nbStar = IntOf(levelJson["NbStar"]);
				// Levels go into the chapter's sorted dictionary, so their order in the saved list
				// does not matter.
				LevelStatus levelStatus = GetOrCreateLevelStatus(index, numLevel);
				levelStatus.SetStatus(locks,nbStar);
			}
		}
	}

	int IntOf(object int32){
		// The JSON parser may box whole numbers as int or as long.
		return System.Convert.ToInt32(int32);
	}
}
