/*
 * A plain property bag that implements ILuaInteractiveInfo. It holds the interaction target (a
 * root object plus a path beneath it), a few settings, and one settable delegate for each kind of
 * interaction, but it never invokes anything itself. Callers such as the cursor component fill in
 * root, objPath and the handlers they need, then pass the object to an interactive manager. The
 * class is marked with RegisterAttribute and Singleton = false for container registration.
 */
using System;
using Autofac;
using UnityEngine;

namespace SolvaDor
{
    [RegisterAttribute(Singleton = false)]
    public class LuaInteractiveInfo : ILuaInteractiveInfo
    {
        /// <summary>
        /// Together with objPath this names the target; Bind sets it to the agent's object.
        /// </summary>
        public GameObject root { get; set; }
        public string objPath { get; set; }
        public string type { get; set; }
        public string strParam { get; set; }
        public int LayerMark { get; set; }

        public ClickDelegate OnClick { get; set; }
        public Action<string, Vector2, Vector3> OnClickDown { get; set; }
        public Action<string, Vector2, Vector3> OnClickUp { get; set; }
        public Action<string, float> OnScroll { get; set; }
        public Action<string, string> OnKeyDown { get; set; }
        public Action<string, string> OnKeyUp { get; set; }
        public Action<bool> OnPointEnter { get; set; }
        public Action<bool> OnMoveEnter { get; set; }
        public Action<bool> OnMoveExit { get; set; }
        public Action<string, Vector2, Vector3> OnDbClick { get; set; }
        public MoveDelegate OnMove{ get; set; }
        public RotateDelegate OnRotate { get; set; }
        public RotateDelegate OnRotateBegin { get; set; }
        public RotateDelegate OnRotateEnd { get; set; }
        public int nButton { get; set; }
        /// <summary>
        /// This is an explicit interface implementation, so it can be read or set only through an
        /// ILuaInteractiveInfo reference, not through a LuaInteractiveInfo variable.
        /// </summary>
        SliderDelegate ILuaInteractiveInfo.OnSlider { get; set; }
        public Action<string, Vector3, Vector3> OnPositionChange { get; set; }
        public Action<string, Vector2, Vector3> OnPress { get; set; }
        public Action<string, Vector2, Vector3> OnDrop { get; set; }
        public Action<bool> OnPointExit { get; set; }
        public MoveDelegate OnDrag { get; set; }
        public MoveDelegate OnDragBegin { get; set; }
        public MoveDelegate OnDragEnd { get; set; }
        public ShakeDelegate OnShake { get; set; }
        public ShakeDelegate OnShakeBegin { get; set; }
        public ShakeDelegate OnShakeEnd { get; set; }
        public Action<string,Vector2,Vector2> OnMoveOver { get; set; }
        /// <summary>
        /// Sets nothing, so every delegate starts as null, strings as null and numbers as 0.
        /// </summary>
        public LuaInteractiveInfo ()
        {

        }
    }
}
