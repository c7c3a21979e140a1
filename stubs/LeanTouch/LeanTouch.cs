// Stand-in for the legacy LeanTouch: one finger read from the left mouse button each frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lean
{
    public class LeanFinger
    {
        public Vector2 ScreenPosition, LastScreenPosition;

        public Vector2 DeltaScreenPosition => ScreenPosition - LastScreenPosition;
    }

    public class LeanTouch : MonoBehaviour
    {
        public static List<LeanFinger> Fingers = new List<LeanFinger>();
        public static Action<LeanFinger> OnFingerDrag, OnFingerUp;

        void Update()
        {
            Vector2 position = Input.mousePosition;
            if (Input.GetMouseButton(0))
            {
                if (Fingers.Count == 0) Fingers.Add(new LeanFinger { ScreenPosition = position });
                var finger = Fingers[0];
                finger.LastScreenPosition = finger.ScreenPosition;
                finger.ScreenPosition = position;
                if (finger.DeltaScreenPosition.x != 0 || finger.DeltaScreenPosition.y != 0) OnFingerDrag?.Invoke(finger);
            }
            else if (Fingers.Count > 0)
            {
                var finger = Fingers[0];
                Fingers.Clear();
                OnFingerUp?.Invoke(finger);
            }
        }
    }
}
