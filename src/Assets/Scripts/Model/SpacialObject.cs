namespace Model
{
	/// <summary>
	/// Anything that sits at a cell of the board.
	/// </summary>
	public class SpacialObject
	{
		public Point Location { get; private set; }

		public int X
		{
			get { return Location.X; }
		}

		public int Y
		{
			get { return Location.Y; }
		}

		public SpacialObject(Point location)
		{
			Location = location;
		}
	}
}
