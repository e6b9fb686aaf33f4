/// <summary>
/// Nine formation slots, numbered row by row, right to left.
/// </summary>
public class Formation
{
	// 配置についての情報を扱うクラス
	public enum Position{
		TopRight,
		TopMiddle,
		TopLeft,
		MiddleRight,
		MiddleMiddle,
		MiddleLeft,
		BottomRight,
		BottomMiddle,
		BottomLeft,
	}
}
