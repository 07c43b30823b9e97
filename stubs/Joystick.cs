// Replacement of the Standard Assets on-screen joystick: while the pointer is held, the axes are
// its offset from the joystick's position divided by the movement range, clamped to -1..1; 0 when
// released.
using System;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public class Joystick : MonoBehaviour
    {
        public float movementRange = 100f;
        public float mHorizontalAxis;
        public float mVerticalAxis;

        void Update()
        {
            Vector3 offset = Input.GetMouseButton(0) ? Input.mousePosition - transform.position : Vector3.zero;
            mHorizontalAxis = Math.Clamp(offset.x / movementRange, -1f, 1f);
            mVerticalAxis = Math.Clamp(offset.y / movementRange, -1f, 1f);
        }
    }
}
