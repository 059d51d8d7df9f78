// Stand-in for InControl's InputControl (the gamepad input plugin by Gallant Games): a button with IsPressed and the
// per-frame edges WasPressed/WasReleased. A state set by a program holds from the next frame (Time.frameCount + 1);
// the edges are true in the one frame where the state changed. Only the members the highlight library reads.
using UnityEngine;

namespace InControl
{
    public class InputControl
    {
        readonly FrameValue<bool> state = new FrameValue<bool>();

        public bool IsPressed { get { return state.Current; } }
        public bool WasPressed { get { return state.Current && !state.Previous; } }
        public bool WasReleased { get { return !state.Current && state.Previous; } }

        // The state from the given frame on (a program's input: the next frame; a filter: the current one).
        internal void SetState(bool pressed, int fromFrame) { state.Set(pressed, fromFrame); }
    }

    // A value that holds from a given frame on, remembering the one it replaced, so that any frame reads its own value
    // and the previous frame's without anyone advancing it.
    internal sealed class FrameValue<T>
    {
        T value, before;
        int from;

        public T Current { get { return ValueAt(Time.frameCount); } }
        public T Previous { get { return ValueAt(Time.frameCount - 1); } }

        T ValueAt(int frame) { return from <= frame ? value : before; }

        public void Set(T newValue, int fromFrame)
        {
            if (from < fromFrame) before = ValueAt(fromFrame - 1);
            value = newValue;
            from = fromFrame;
        }
    }
}
