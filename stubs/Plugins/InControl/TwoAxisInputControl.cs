// Stand-in for InControl's TwoAxisInputControl: a stick (X, Y in -1..1) with Up/Down/Left/Right buttons that are
// pressed while the axis is beyond StateThreshold (Up is +Y). Filter copies another stick's axes into this one for the
// current frame, so its edges are this control's own. Only the members the highlight library reads.
using UnityEngine;

namespace InControl
{
    public class TwoAxisInputControl
    {
        readonly FrameValue<Vector2> axes = new FrameValue<Vector2>();

        public float StateThreshold = 0f;

        public InputControl Up { get; private set; }
        public InputControl Down { get; private set; }
        public InputControl Left { get; private set; }
        public InputControl Right { get; private set; }

        public TwoAxisInputControl()
        {
            Up = new InputControl();
            Down = new InputControl();
            Left = new InputControl();
            Right = new InputControl();
        }

        public float X { get { return axes.Current.x; } }
        public float Y { get { return axes.Current.y; } }

        public void Filter(TwoAxisInputControl twoAxisInputControl, float deltaTime)
        {
            SetAxes(twoAxisInputControl.X, twoAxisInputControl.Y, Time.frameCount);
        }

        internal void SetAxes(float x, float y, int fromFrame)
        {
            x = Mathf.Clamp(x, -1f, 1f);
            y = Mathf.Clamp(y, -1f, 1f);
            axes.Set(new Vector2(x, y), fromFrame);
            Up.SetState(y > StateThreshold, fromFrame);
            Down.SetState(-y > StateThreshold, fromFrame);
            Left.SetState(-x > StateThreshold, fromFrame);
            Right.SetState(x > StateThreshold, fromFrame);
        }
    }
}
