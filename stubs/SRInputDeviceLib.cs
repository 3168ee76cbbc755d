// Stand-in for the maker's SRInput device library (SRInputDeviceLib): keys, axes, buttons and the mouse
// are read from the public state below, which a host or test sets in place of the devices.
using System.Collections.Generic;
using UnityEngine;

namespace SRInputDeviceLib
{
    public enum VLKeyCode
    {
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Space, Return, Escape, LeftControl, LeftShift, LeftAlt
    }

    public static class SRVLInputManager
    {
        public static readonly HashSet<VLKeyCode> keysDown = new HashSet<VLKeyCode>();
        public static readonly HashSet<VLKeyCode> keysUp = new HashSet<VLKeyCode>();
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static readonly HashSet<string> buttonsDown = new HashSet<string>();
        public static readonly HashSet<string> buttonsUp = new HashSet<string>();
        public static readonly HashSet<string> buttonsHeld = new HashSet<string>();
        public static Vector3? mousePosition = Vector3.zero;

        public static bool GetKeyDown(VLKeyCode key, int device) => keysDown.Contains(key);
        public static bool GetKeyUp(VLKeyCode key, int device) => keysUp.Contains(key);
        public static float GetAxis(string axis, int device) => axes.GetValueOrDefault(axis);
        public static bool GetButtonDown(string button, int device, int hand) => buttonsDown.Contains(button);
        public static bool GetButtonUp(string button, int device, int hand) => buttonsUp.Contains(button);
        public static bool GetButton(string button, int device, int hand) => buttonsHeld.Contains(button);
    }
}
