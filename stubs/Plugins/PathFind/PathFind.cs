// Stand-in for the PathFind A* library the game used: A* search from start to destination
// with the caller's step cost and estimate; null when the destination cannot be reached.
using System;
using System.Collections.Generic;

namespace PathFind
{
    public static class PathFind
    {
        public static Path FindPath<N>(N start, N destination, Func<N, N, double> distance, Func<N, double> estimate)
            where N : IHasNeighbours<N>
        {
            HashSet<N> closed = new HashSet<N>();
            PriorityQueue<Path, double> queue = new PriorityQueue<Path, double>();
            queue.Enqueue(new Path(start), 0);

            while (queue.Count > 0)
            {
                Path path = queue.Dequeue();
                N last = (N)path.LastStep;

                if (closed.Contains(last))
                {
                    continue;
                }
                if (last.Equals(destination))
                {
                    return path;
                }
                closed.Add(last);

                foreach (N n in last.Neighbours)
                {
                    Path newPath = path.AddStep(n, distance(last, n));
                    queue.Enqueue(newPath, newPath.TotalCost + estimate(n));
                }
            }
            return null;
        }
    }
}
