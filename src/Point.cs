//=======================================================
/// <summary>
/// A tile position on the board. A struct, so arrays of points hold copies.
/// </summary>
public struct Point
{
	public int x, y;

	public Point(int x, int y)
	{
		this.x = x;
		this.y = y;
	}

	//-----------------------------------------------------
	public void Set(int x, int y)
	{
		this.x = x;
		this.y = y;
	}

	//-----------------------------------------------------
	public void Set(Point p)
	{
		x = p.x;
		y = p.y;
	}

	//-----------------------------------------------------
	public override string ToString()
	{
		return "(" + x + ", " + y + ")";
	}
}
