// Stand-in for the PathFind A* library the game used (Path / PathFind.FindPath over nodes that know their neighbours):
// a node type the search can walk; the game's Model.Tile implements it.
using System.Collections.Generic;

namespace PathFind
{
    public interface IHasNeighbours<N>
    {
        IEnumerable<N> Neighbours { get; }
    }
}
