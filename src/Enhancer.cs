/// <summary>
/// Formats any value with thousands separators and no decimals, e.g. 1234567 becomes "1,234,567".
/// </summary>
public static class Enhancer
{
	public static string WithComma(this object self)
	{
		return string.Format("{0:#,##0}", self);
	}
}
