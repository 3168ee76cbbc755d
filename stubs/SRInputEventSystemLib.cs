// Stand-in for the maker's SRInput event system (SRInputEventSystemLib): an object has an event object
// only while it carries a performance.
using SRInputPerformanceLib;
using UnityEngine;

namespace SRInputEventSystemLib
{
    public interface ISREventObject
    {
        GameObject gameObject { get; }
    }

    public record SREventObject(GameObject gameObject) : ISREventObject;

    public class SREventObjectManager
    {
        public ISREventObject GetEventObjectByGameObject(GameObject obj)
            => SRPerformanceFacade.HasPerformance(obj) ? new SREventObject(obj) : null;
    }

    public static class SREventFacade
    {
        public static readonly SREventObjectManager eventObjManager = new SREventObjectManager();
    }
}
