public static class MathUtil
{
	/// <summary> _Value clamped to [_Min, _Max]. </summary>
	public static int Within(int _Value, int _Min, int _Max)
	{
		if (_Value < _Min) return _Min;
		if (_Value > _Max) return _Max;
		return _Value;
	}
}
