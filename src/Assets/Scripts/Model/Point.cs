namespace Model
{
	/// <summary>
	/// A cell position on the board: column X, row Y.
	/// </summary>
	public class Point
	{
		public int X { get; private set; }
		public int Y { get; private set; }

		public Point(int x, int y)
		{
			X = x;
			Y = y;
		}

		public override string ToString()
		{
			return string.Format("[{0},{1}]", X, Y);
		}
	}
}
