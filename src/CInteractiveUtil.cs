/*
 * Passes mouse-to-world position queries straight through to SRInteractiveUtils. Both overloads
 * return the library's success flag and give the position in the out argument; one overload also
 * passes three points.
 */
using Autofac;
using SRInputInteractiveLib;
using UnityEngine;

namespace SolvaDor
{
    [Register(Singleton = true)]
    public class CInteractiveUtil : ILuaInteractiveUtilcs
    {

        public bool GetMousePointWorldPosition(out Vector3 WorldPosition)
        {
            return SRInteractiveUtils.GetMousePointWorldPosition(out WorldPosition);
        }

        public bool GetMousePointWorldPosition(Vector3 point1, Vector3 point2, Vector3 point3, out Vector3 WorldPosition)
        {
            return SRInteractiveUtils.GetMousePointWorldPosition(point1, point2, point3, out WorldPosition);
        }

    }
}
