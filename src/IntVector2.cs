/// <summary>
/// 整数の2次元座標
/// </summary>
public class IntVector2
{
	/// <summary>
	/// Read-only, so a point cannot change once built.
	/// </summary>
	public readonly int x;
	public readonly int y;

	public IntVector2(int x, int y)
	{
		this.x = x;
		this.y = y;
	}
}
