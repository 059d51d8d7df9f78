// Stand-in for the PathFind A* library the game used: a found path as a chain of steps.
// Enumerates from the last step (the destination) back to the first (the start).
using System.Collections;

namespace PathFind
{
    public class Path : IEnumerable
    {
        public object LastStep { get; private set; }
        public Path PreviousSteps { get; private set; }
        public double TotalCost { get; private set; }

        private Path(object lastStep, Path previousSteps, double totalCost)
        {
            LastStep = lastStep;
            PreviousSteps = previousSteps;
            TotalCost = totalCost;
        }

        public Path(object start) : this(start, null, 0)
        {
        }

        public Path AddStep(object step, double stepCost)
        {
            return new Path(step, this, TotalCost + stepCost);
        }

        public IEnumerator GetEnumerator()
        {
            for (Path p = this; p != null; p = p.PreviousSteps)
            {
                yield return p.LastStep;
            }
        }
    }
}
