/*
 * Carries everything the interactive manager needs for one registration. root and objPath pick the
 * target object, strParam is an extra string, LayerMark and nButton are ints, and one settable
 * handler exists per event kind. Components fill only the handlers they need and hand the info
 * back through IInteractiveMgr.SetCallBack.
 */
using System;
using UnityEngine;

namespace SolvaDor
{
    public interface ILuaInteractiveInfo
    {
        GameObject root { get; set; }

        string objPath { get; set; }

        string strParam { get; set; }

        int LayerMark { get; set; }

        int nButton { get; set; }

        ClickDelegate OnClick { get; set; }

        Action<string, Vector2, Vector3> OnClickDown { get; set; }

        Action<string, Vector2, Vector3> OnPress { get; set; }

        Action<string, Vector2, Vector3> OnClickUp { get; set; }

        Action<string, Vector2, Vector3> OnDrop { get; set; }

        Action<bool> OnPointEnter { get; set; }

        Action<bool> OnMoveEnter { get; set; }

        Action<bool> OnMoveExit { get; set; }

        Action<string, Vector2, Vector3> OnDbClick { get; set; }

        MoveDelegate OnMove { get; set; }

        MoveDelegate OnDrag { get; set; }

        MoveDelegate OnDragBegin { get; set; }

        MoveDelegate OnDragEnd { get; set; }

        /// <summary>
        /// The three shake phases, and likewise the three rotate phases, are separate properties,
        /// so assigning one phase leaves the others as they were.
        /// </summary>
        ShakeDelegate OnShake { get; set; }

        ShakeDelegate OnShakeBegin { get; set; }

        ShakeDelegate OnShakeEnd { get; set; }

        RotateDelegate OnRotate { get; set; }

        RotateDelegate OnRotateBegin { get; set; }

        RotateDelegate OnRotateEnd { get; set; }

        SliderDelegate OnSlider { get; set; }

        /// <summary>
        /// Position change passes a path and two Vector3 values. The delegate types above carry
        /// richer data, such as focus flags and strParam.
        /// </summary>
        Action<string, Vector3, Vector3> OnPositionChange { get; set; }

        Action<string, string> OnKeyDown { get; set; }

        Action<string, string> OnKeyUp { get; set; }

        Action<string, float> OnScroll { get; set; }

        Action<string, Vector2, Vector2> OnMoveOver { get; set; }
    }
}
