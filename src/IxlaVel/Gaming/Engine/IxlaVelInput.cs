using UnityEngine;

namespace IxlaVel.Gaming.Engine
{
    public class IxlaVelInput : SingletonAuto<IxlaVelInput>
    {
        // The finger (or mouse button) was lifted this frame; Unity reports the first touch as mouse button 0.
        public bool IsTouchUp
        {
            get { return Input.GetMouseButtonUp(0); }
        }
    }
}
