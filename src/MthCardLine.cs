using System.Collections.Generic;

/// <summary>
/// An equation line: left side = right side, each a sum (MthCardGroupAdd) of terms.
/// </summary>
public class MthCardLine
{
	public MthCardGroupBase m_LeftSide = new MthCardGroupAdd();
	public MthCardGroupBase m_RightSide = new MthCardGroupAdd();

	/// <summary>
	/// A copy of both sides and all their cards.
	/// </summary>
	public MthCardLine Clone()
	{
		MthCardLine Line = new MthCardLine();
		Line.m_LeftSide = (MthCardGroupBase)m_LeftSide.Clone();
		Line.m_RightSide = (MthCardGroupBase)m_RightSide.Clone();
		return Line;
	}

	/// <summary>
	/// "x + 0 = 3".
	/// </summary>
	public override string ToString()
	{
		return m_LeftSide.GetText() + " = " + m_RightSide.GetText();
	}

	/// <summary>
	/// Reads a side of the level data: terms joined by + and -, a term is factors joined by * and
	/// / (a factor after / goes below the bar), a factor is a whole number (MthCardEltNum), x (the
	/// box, MthCardCapsule), another name (MthCardEltStr) or a bracket. "1*(x + 0)" gives
	/// Add[ Mult[ 1, Add[ x, 0 ] ] ]; a term of one factor is that factor.
	/// </summary>
	public static MthCardGroupAdd ParseSide(string _Expr, MthCardPto.CardType _CardType)
	{
		List<string> LTok = Tokenize(_Expr);
		int Pos = 0;
		return ParseSum(LTok, ref Pos, _CardType);
	}

	private static List<string> Tokenize(string _Expr)
	{
		List<string> LTok = new List<string>();
		int i = 0;
		while (i < _Expr.Length)
		{
			char C = _Expr[i];
			if (char.IsWhiteSpace(C))
			{
				i++;
			}
			else if (char.IsLetterOrDigit(C))
			{
				int Start = i;
				while (i < _Expr.Length && char.IsLetterOrDigit(_Expr[i]))
				{
					i++;
				}
				LTok.Add(_Expr.Substring(Start, i - Start));
			}
			else
			{
				LTok.Add(C.ToString());
				i++;
			}
		}
		return LTok;
	}

	private static MthCardGroupAdd ParseSum(List<string> _LTok, ref int _Pos, MthCardPto.CardType _CardType)
	{
		MthCardGroupAdd Sum = new MthCardGroupAdd();
		bool Positiv = true;
		if (_Pos < _LTok.Count && _LTok[_Pos] == "-")
		{
			Positiv = false;
			_Pos++;
		}
		Sum.Add(ParseTerm(_LTok, ref _Pos, _CardType), Positiv, false);
		while (_Pos < _LTok.Count && (_LTok[_Pos] == "+" || _LTok[_Pos] == "-"))
		{
			Positiv = _LTok[_Pos++] == "+";
			Sum.Add(ParseTerm(_LTok, ref _Pos, _CardType), Positiv, false);
		}
		return Sum;
	}

	private static MthCardBase ParseTerm(List<string> _LTok, ref int _Pos, MthCardPto.CardType _CardType)
	{
		MthCardBase First = ParseFactor(_LTok, ref _Pos, _CardType);
		if (_Pos >= _LTok.Count || (_LTok[_Pos] != "*" && _LTok[_Pos] != "/"))
		{
			return First;
		}
		MthCardGroupMult Mult = new MthCardGroupMult();
		Mult.Add(First);
		while (_Pos < _LTok.Count && (_LTok[_Pos] == "*" || _LTok[_Pos] == "/"))
		{
			bool Positiv = _LTok[_Pos++] == "*";
			Mult.Add(ParseFactor(_LTok, ref _Pos, _CardType), Positiv, false);
		}
		return Mult;
	}

	private static MthCardBase ParseFactor(List<string> _LTok, ref int _Pos, MthCardPto.CardType _CardType)
	{
		string Tok = _LTok[_Pos++];
		if (Tok == "(")
		{
			MthCardGroupAdd Bracket = ParseSum(_LTok, ref _Pos, _CardType);
			// The ")".
			_Pos++;
			return Bracket;
		}
		int Value;
		if (int.TryParse(Tok, out Value))
		{
			return new MthCardEltNum(Value, _CardType);
		}
		if (Tok == MthCardCapsule.NAME)
		{
			return new MthCardCapsule(_CardType);
		}
		return new MthCardEltStr(Tok, _CardType);
	}
}
