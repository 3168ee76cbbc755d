/*
 * Declares the handler signatures behind the click, move, rotate, shake and slider properties of
 * ILuaInteractiveInfo. Every one starts with the object path and ends with strParam.
 */
using UnityEngine;

namespace SolvaDor
{
    public delegate void ClickDelegate(string path, string type, Vector3 screenPos, Vector3 worldPos, string strParam);

    public delegate void MoveDelegate(string path, string type, Vector3 worldPos, Vector3 v3offset, bool isFocus, string strParam);

    public delegate void RotateDelegate(string path, string type, Vector3 eulerAngles, Vector3 v3Offset, float process, bool isFocus, string strParam);

    /// <summary>
    /// ShakeDelegate has the same parameter list as RotateDelegate but is a distinct type, so a
    /// method group fits either one while an instance of one cannot be assigned to the other.
    /// </summary>
    public delegate void ShakeDelegate(string path, string type, Vector3 eulerAngles, Vector3 v3Offset, float process, bool isFocus, string strParam);

    public delegate void SliderDelegate(string path, Vector3 offset, float percent, string sliderStatus, bool isFocus, string strParam);
}
