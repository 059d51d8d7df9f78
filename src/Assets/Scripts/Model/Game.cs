using System.Collections.Generic;
using System.Linq;

namespace Model
{
	/// <summary>
	/// The board of cells: width columns by height rows.
	/// </summary>
	public class Game
	{
		public Tile[,] GameBoard { get; private set; }

		public IEnumerable<Tile> AllTiles
		{
			get { return GameBoard.Cast<Tile>(); }
		}

		public IEnumerable<Tile> AvailableTiles
		{
			get { return AllTiles.Where(o => o.Status == TileStatus.Free); }
		}

		public IEnumerable<Tile> FilledTiles
		{
			get { return AllTiles.Where(o => o.Status != TileStatus.Free); }
		}

		// a random free cell, null when the board is full
		public Tile GetRandOpenTile
		{
			get
			{
				List<Tile> open = AvailableTiles.ToList();
				if (open.Count == 0)
				{
					return null;
				}
				return open[UnityEngine.Random.Range(0, open.Count)];
			}
		}

		public Game(int width, int height)
		{
			GameBoard = new Tile[width, height];
			for (int x = 0; x < width; x++)
			{
				for (int y = 0; y < height; y++)
				{
					GameBoard[x, y] = new Tile(x, y);
				}
			}
			foreach (Tile tile in AllTiles)
			{
				tile.FindNeighbours(GameBoard);
			}
		}
	}
}
