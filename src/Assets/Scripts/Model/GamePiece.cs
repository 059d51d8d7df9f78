namespace Model
{
	/// <summary>
	/// A selected cell of a move: the first is the start, the second the destination.
	/// </summary>
	public class GamePiece : SpacialObject
	{
		public GamePiece(Point location) : base(location)
		{
		}
	}
}
