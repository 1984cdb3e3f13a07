// Small working replacement for the Standard Assets' cross-platform input
// (UnityStandardAssets.CrossPlatformInput): an on-screen button's press is a button down on the
// next frame.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static Dictionary<string, int> downFrames = new Dictionary<string, int>();

        public static void SetButtonDown(string name) => downFrames[name] = Engine.frame + 1;

        public static bool GetButtonDown(string name) => downFrames.TryGetValue(name, out int frame) && frame == Engine.frame;
    }
}
