// Stand-in for the maker's SRInput interaction library (SRInputInteractiveLib): the component interfaces
// with the members src/ calls, one performance class that keeps each setting it is handed in a public
// field, the data handed to callbacks, and SRInteractiveUtils with the mouse's world point set by hand.
using System;
using System.Collections.Generic;
using SRInputEventSystemLib;
using SRInputPerformanceLib;
using UnityEngine;

namespace SRInputInteractiveLib
{
    public enum RotateType { X, Y, Z, Both }
    public enum SliderType { X, Y, Z }
    public enum PlaneType { XY, XZ, YZ }
    public enum RotateMode { Free, Fixed }
    public enum SupportDevice { PC, VR, All }

    public interface ISRClickComponent : ISRPerformance { }
    public interface ISRClickDownComponent : ISRPerformance { }
    public interface ISRClickUpComponent : ISRPerformance { }
    public interface ISRDoubleClickComponent : ISRPerformance { }
    public interface ISRKeyDownComponent : ISRPerformance { }
    public interface ISRKeyUpComponent : ISRPerformance { }
    public interface ISRScrollComponent : ISRPerformance { }
    public interface ISRMoveOverComponent : ISRPerformance { }
    public interface ISRPointEnterComponent : ISRPerformance { }

    public interface ISRShakeComponent : ISRPerformance
    {
        void SetAngleLimit(float angle);
    }

    public interface ISRScaleComponent : ISRPerformance
    {
        void SetScaleRange(Vector3 min, Vector3 max);
        void SetScaleSpeed(float speed);
    }

    public interface ISRPartSliderComponent : ISRPerformance
    {
        void SetPartSliderRange(SliderType type, float min, float max);
    }

    public interface ISRCursorComponent : ISRPerformance
    {
        SRPerformanceCursorViewModel ViewModel { get; }
        void Set(string type, string name);
        int GetHandIndex();
    }

    public interface ISRRotateComponent : ISRPerformance
    {
        void SetAngleRange(RotateType type, float min, float max);
        void SetRotateOffset(float angle);
        void SetRotateAxies(RotateType type);
        void SetCriticalAngle(float angle);
        void SetIgnoreGameObject(string[] paths);
        void SetRotateObject(GameObject obj);
        void SetSupport(SupportDevice device);
        void SetRotateMode(RotateMode mode);
        void SetPlaneRotateEnable();
    }

    public interface ISRMoveComponent : ISRPerformance
    {
        bool IsPrisonLock { get; set; }
        void SetBounds(Vector3 center, Vector3 size);
        void SetMovePlane(PlaneType type, Vector3 point);
        void SetMovePlane(Vector3 normal, Vector3 point);
        void SetPrisonLimit(Bounds bounds, Vector3 anchor, Vector3 angle);
        void SetIgnoreGameObject(string[] paths);
        void SetClimbEnable(bool enable);
        int AddLimitArea(PlaneType type, Vector2 min, Vector2 max);
        void RefreshLimitArea();
        void RemoveLimitArea(int areaId);
        void ClearLimitArea();
        void AddClimbIgnoreObject(ISREventObject obj);
        void RemoveClimbIgnoreObject(ISREventObject obj);
        void ClearClimbIgnoreList();
        void SetTimeLengthToGetSpeed(float length);
        void EnableTimespeed(bool enable);
        void SetIsKeepOriginalOffset(bool isKeep);
        void ForceRefreshBounds();
        void SetTypeOfGetMoveSpeed(int nType);
    }

    /// <summary>One performance of one kind on one object; it keeps every setting it is handed.</summary>
    public class SRInteractivePerformance : ISRClickComponent, ISRClickDownComponent, ISRClickUpComponent, ISRDoubleClickComponent,
        ISRKeyDownComponent, ISRKeyUpComponent, ISRScrollComponent, ISRMoveOverComponent, ISRPointEnterComponent,
        ISRShakeComponent, ISRScaleComponent, ISRPartSliderComponent, ISRCursorComponent, ISRRotateComponent, ISRMoveComponent
    {
        public readonly int id;
        public readonly GameObject obj;
        public readonly Type kind;
        public readonly string path, param;
        public readonly Dictionary<string, Action<SRInteractiveData>> callbacks = new Dictionary<string, Action<SRInteractiveData>>();
        public bool enabled = true, mutilHandleControlSupport, planeRotateEnable, climbEnable, timespeedEnabled, keepOriginalOffset;
        public float angleLimit, scaleSpeed, rotateOffset, criticalAngle, rangeMin, rangeMax, timeLengthToGetSpeed;
        public int typeOfGetMoveSpeed, handIndex;
        public Vector3 scaleMin, scaleMax, boundsCenter, boundsSize, planeNormal, planePoint, prisonAnchor, prisonAngle;
        public RotateType rangeType, rotateAxies;
        public SliderType sliderType;
        public PlaneType? planeType;
        public RotateMode rotateMode;
        public SupportDevice support;
        public string[] ignorePaths;
        public GameObject rotateObject;
        public Bounds? prisonLimit;
        public readonly Dictionary<int, (PlaneType type, Vector2 min, Vector2 max)> limitAreas = new Dictionary<int, (PlaneType, Vector2, Vector2)>();
        public readonly List<ISREventObject> climbIgnoreObjects = new List<ISREventObject>();
        int lastAreaId;

        public SRInteractivePerformance(int id, GameObject obj, Type kind, string path, string param)
        {
            this.id = id; this.obj = obj; this.kind = kind; this.path = path; this.param = param;
        }

        public SRPerformanceCursorViewModel ViewModel { get; } = new SRPerformanceCursorViewModel();
        public bool IsPrisonLock { get; set; }

        public void SetEnableCtrl(bool bEnable) => enabled = bEnable;
        public void SetCallBack(string key, Action<SRInteractiveData> callback) => callbacks[key] = callback;
        public void SetMutilHandleControlSupport(bool isSupport) => mutilHandleControlSupport = isSupport;
        public void SetAngleLimit(float angle) => angleLimit = angle;
        public void SetScaleRange(Vector3 min, Vector3 max) { scaleMin = min; scaleMax = max; }
        public void SetScaleSpeed(float speed) => scaleSpeed = speed;
        public void SetPartSliderRange(SliderType type, float min, float max) { sliderType = type; rangeMin = min; rangeMax = max; }
        public void Set(string type, string name) { ViewModel.type = type; ViewModel.name = name; }
        public int GetHandIndex() => handIndex;
        public void SetAngleRange(RotateType type, float min, float max) { rangeType = type; rangeMin = min; rangeMax = max; }
        public void SetRotateOffset(float angle) => rotateOffset = angle;
        public void SetRotateAxies(RotateType type) => rotateAxies = type;
        public void SetCriticalAngle(float angle) => criticalAngle = angle;
        public void SetIgnoreGameObject(string[] paths) => ignorePaths = paths;
        public void SetRotateObject(GameObject obj) => rotateObject = obj;
        public void SetSupport(SupportDevice device) => support = device;
        public void SetRotateMode(RotateMode mode) => rotateMode = mode;
        public void SetPlaneRotateEnable() => planeRotateEnable = true;
        public void SetBounds(Vector3 center, Vector3 size) { boundsCenter = center; boundsSize = size; }
        public void SetMovePlane(PlaneType type, Vector3 point) { planeType = type; planePoint = point; }
        public void SetMovePlane(Vector3 normal, Vector3 point) { planeType = null; planeNormal = normal; planePoint = point; }
        public void SetPrisonLimit(Bounds bounds, Vector3 anchor, Vector3 angle) { prisonLimit = bounds; prisonAnchor = anchor; prisonAngle = angle; }
        public void SetClimbEnable(bool enable) => climbEnable = enable;
        public int AddLimitArea(PlaneType type, Vector2 min, Vector2 max) { limitAreas[++lastAreaId] = (type, min, max); return lastAreaId; }
        public void RefreshLimitArea() { } // no view here whose areas could go stale
        public void RemoveLimitArea(int areaId) => limitAreas.Remove(areaId);
        public void ClearLimitArea() => limitAreas.Clear();
        public void AddClimbIgnoreObject(ISREventObject obj) => climbIgnoreObjects.Add(obj);
        public void RemoveClimbIgnoreObject(ISREventObject obj) => climbIgnoreObjects.Remove(obj);
        public void ClearClimbIgnoreList() => climbIgnoreObjects.Clear();
        public void SetTimeLengthToGetSpeed(float length) => timeLengthToGetSpeed = length;
        public void EnableTimespeed(bool enable) => timespeedEnabled = enable;
        public void SetIsKeepOriginalOffset(bool isKeep) => keepOriginalOffset = isKeep;
        public void ForceRefreshBounds() { } // no renderer here whose bounds could go stale
        public void SetTypeOfGetMoveSpeed(int nType) => typeOfGetMoveSpeed = nType;
    }

    public class SRInteractiveData
    {
        public GameObject m_goInteractiveObj;
        public string m_strPath, m_strParam, m_strType, m_strInteractiveType, keyCode;
        public Vector2 m_v2ScreenPosition, mouseDelta;
        public Vector3 m_v3WorldPosition, m_v3Offset, m_v3EulerAngles;
        public bool m_bEnter, m_bFocus;
        public float m_fProcess, m_fContinueTime, ScrollDelta;
        /// <summary>The interaction's parameters, filled by the device.</summary>
        public readonly Dictionary<string, object> m_dicParams = new Dictionary<string, object>();

        T GetParam<T>(string name) => m_dicParams.TryGetValue(name, out var value) ? (T)Convert.ChangeType(value, typeof(T)) : default;
        public string GetStringParam(string name) => GetParam<string>(name);
        public bool GetBoolParam(string name) => GetParam<bool>(name);
        public float GetFloatParam(string name) => GetParam<float>(name);
        public int GetIntParam(string name) => GetParam<int>(name);
        public Vector3 GetVector3Param(string name) => GetParam<Vector3>(name);
        public Vector2 GetVector2Param(string name) => GetParam<Vector2>(name);
    }

    public static class SRInteractiveUtils
    {
        /// <summary>The world point under the mouse, set by the device side; null while nothing is under it.</summary>
        public static Vector3? mouseWorldPoint;

        public static bool GetMousePointWorldPosition(out Vector3 WorldPosition)
        {
            WorldPosition = mouseWorldPoint ?? Vector3.zero;
            return mouseWorldPoint != null;
        }

        public static bool GetMousePointWorldPosition(Vector3 point1, Vector3 point2, Vector3 point3, out Vector3 WorldPosition)
        {
            WorldPosition = new Vector3(point3.x - point2.x, point3.y - point2.y, point3.z - point2.z);
            return true;
        }
    }
}
