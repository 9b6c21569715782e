using System.Collections.Generic;

/// <summary>
/// A level as read from the level data (LevelDesigns/&lt;key&gt;.json, a chapter's "Levels").
/// </summary>
public class MthLevelPto
{
	/// <summary>
	/// "PN": P the planet level 0..7 (MthLevelBk.GetLevel), N its order.
	/// </summary>
	public string m_Id;
	public string m_Left;
	public string m_Right;
	// Values of the deck cards.
	public List<string> m_LDeck = new List<string>();
	// Expected solution side, null when the level gives none.
	public string m_BestSolution;
	// Moves that earn the move star.
	public int m_NbMovesForStar;
	public string m_Tuto;
	public string m_Hint;
	public string m_BackgroundImage;
	public MthCardPto.CardType m_CardType = MthCardPto.CardType.Pokemon;

	/// <summary>
	/// Reads one level of the data: Id, Left, Right, Deck, Solution (optional), NbMovesForStar,
	/// Tuto, Hint, BackgroundImage (optional).
	/// </summary>
	public static MthLevelPto Read(Dictionary<string, object> _Data, MthCardPto.CardType _CardType)
	{
		MthLevelPto Pto = new MthLevelPto();
		Pto.m_Id = (string)_Data["Id"];
		Pto.m_Left = (string)_Data["Left"];
		Pto.m_Right = (string)_Data["Right"];
		foreach (object Card in (List<object>)_Data["Deck"])
		{
			Pto.m_LDeck.Add(Card.ToString());
		}
		object Value;
		Pto.m_BestSolution = _Data.TryGetValue("Solution", out Value) ? (string)Value : null;
		Pto.m_NbMovesForStar = (int)_Data["NbMovesForStar"];
		Pto.m_Tuto = (string)_Data["Tuto"];
		Pto.m_Hint = (string)_Data["Hint"];
		Pto.m_BackgroundImage = _Data.TryGetValue("BackgroundImage", out Value) ? (string)Value : null;
		Pto.m_CardType = _CardType;
		return Pto;
	}
}
