using System.Collections.Generic;
using System.Linq;
using PathFind;

namespace Model
{
	/// <summary>
	/// One hexagon cell of the board. Even columns sit half a cell lower than odd ones.
	/// </summary>
	public class Tile : SpacialObject, IHasNeighbours<Tile>
	{
		public TileStatus Status { get; set; }

		public IEnumerable<Tile> AllNeighbours { get; private set; }

		// free cells around: the ways a moving cell can take
		public IEnumerable<Tile> Neighbours
		{
			get { return AllNeighbours.Where(o => o.Status == TileStatus.Free); }
		}

		public IEnumerable<Tile> EmptyNeighbours
		{
			get { return AllNeighbours.Where(o => o.Status == TileStatus.Free); }
		}

		// filled cells around, whoever owns them
		public IEnumerable<Tile> FilledAnyNeighbours
		{
			get { return AllNeighbours.Where(o => o.Status != TileStatus.Free); }
		}

		// filled cells around with the same owner as this one
		public IEnumerable<Tile> FilledNeighbours
		{
			get { return AllNeighbours.Where(o => o.Status != TileStatus.Free && o.Status == Status); }
		}

		public Tile(int x, int y) : base(new Point(x, y))
		{
			Status = TileStatus.Free;
			AllNeighbours = new List<Tile>();
		}

		public void FindNeighbours(Tile[,] board)
		{
			int width = board.GetLength(0);
			int height = board.GetLength(1);
			// the diagonal neighbours are one row down for even columns, one row up for odd ones
			int diagonal = X % 2 == 0 ? -1 : 1;
			Point[] shifts = new Point[]
			{
				new Point(0, 1), new Point(0, -1),
				new Point(1, 0), new Point(-1, 0),
				new Point(1, diagonal), new Point(-1, diagonal)
			};

			List<Tile> neighbours = new List<Tile>();
			foreach (Point shift in shifts)
			{
				int nx = X + shift.X;
				int ny = Y + shift.Y;
				if (nx >= 0 && nx < width && ny >= 0 && ny < height)
				{
					neighbours.Add(board[nx, ny]);
				}
			}
			AllNeighbours = neighbours;
		}

		public override string ToString()
		{
			return Location.ToString();
		}
	}
}
