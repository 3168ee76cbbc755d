using SolvaDor;
using SRInputPerformanceLib;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;


///用于向lua提供有关鼠标交互与world坐标系的接口
public interface ILuaInteractiveUtilcs
{

    /// <summary>
    /// 用于获取点云交点到鼠标交点的相对位置信息
    /// </summary>
    /// <param name="point1">点云交点坐标</param>
    /// <param name="point2">第一步向目标交点平移点云交点坐标</param>
    /// <param name="point3">鼠标交点坐标</param>
    /// <param name="WorldPosition"> 第一步向目标交点平移点云交点坐标与第二步交点间的相对位移</param>
    /// <returns></returns>
    bool GetMousePointWorldPosition(Vector3 point1, Vector3 point2, Vector3 point3, out Vector3 WorldPosition);

    /// <summary>
    /// 用于获取鼠标所在位置在World世界的坐标
    /// </summary>
    /// <param name="WorldPosition"></param>
    /// <returns></returns>
    bool GetMousePointWorldPosition(out Vector3 WorldPosition);
}
