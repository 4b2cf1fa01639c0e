// Stand-in for Unity Standard Assets' CrossPlatformInputManager: virtual buttons and axes fed by the host.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        class VirtualButton { public bool pressed; public int pressedFrame = -5, releasedFrame = -5; }

        static readonly Dictionary<string, VirtualButton> buttons = new Dictionary<string, VirtualButton>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        static VirtualButton Button(string name)
        {
            VirtualButton b;
            if (!buttons.TryGetValue(name, out b)) buttons[name] = b = new VirtualButton();
            return b;
        }

        // Rule (Standard Assets' VirtualButton): a Set* call records Time.frameCount; GetButtonDown/Up answer true
        // only while Time.frameCount is that number + 1, i.e. during the one frame that follows the call.
        public static void SetButtonDown(string name)
        {
            VirtualButton b = Button(name);
            if (b.pressed) return;
            b.pressed = true;
            b.pressedFrame = Time.frameCount;
        }

        public static void SetButtonUp(string name)
        {
            VirtualButton b = Button(name);
            b.pressed = false;
            b.releasedFrame = Time.frameCount;
        }

        public static void SetAxis(string name, float value) { axes[name] = value; }

        public static bool GetButton(string name) { return Button(name).pressed; }
        public static bool GetButtonDown(string name) { return Button(name).pressedFrame == Time.frameCount - 1; }
        public static bool GetButtonUp(string name) { return Button(name).releasedFrame == Time.frameCount - 1; }

        public static float GetAxis(string name)
        {
            float v;
            return axes.TryGetValue(name, out v) ? v : 0f;
        }

        // For tests: all buttons up, all axes 0.
        public static void Reset()
        {
            buttons.Clear();
            axes.Clear();
        }
    }
}
