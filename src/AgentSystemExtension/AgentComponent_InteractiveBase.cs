/*
 * Base component that keeps per-interactive-id state: an interactive info, an object path and an
 * interactive manager, each in its own dictionary. The typed Get*Param methods look up the id's
 * manager and read the named parameter from its data. For an unknown id they return a default: an
 * empty string, false, 0 or a zero vector. Derived components call GetInteractiveInfo and
 * GetInteractiveMgr, which resolve an instance from the container the first time an id is seen and
 * cache it. RemoveComponent tears down the info and manager for an id.
 */
using AgentAttributeInCSharp;
using AgentSystem;
using SolvaDor;
using Autofac;
using System.Collections.Generic;
using SRInputPerformanceLib;
using UnityEngine;

namespace AgentSystemExtension
{
    public class AgentComponent_InteractiveBase : AgentComponentBase
    {
    #region 交互对象

        /// <summary>
        /// Keyed by interactive id; entries are created lazily by GetInteractiveInfo.
        /// </summary>
        protected Dictionary<int, ILuaInteractiveInfo> m_dicLuaInteractiveInfo = new Dictionary<int, ILuaInteractiveInfo>();

        /// <summary>
        /// Kept apart from the other two maps; RemoveComponent does not clear entries here.
        /// </summary>
        protected Dictionary<int, string> m_objPath = new Dictionary<int, string>();
        protected Dictionary<int, SolvaDor.IInteractiveMgr> m_dicInteractiveMgr = new Dictionary<int, SolvaDor.IInteractiveMgr>();

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.EXPORT, FuncNetPro = FUNCNETPRO.NONE)]
        public string GetStringParam(int id, string ParamName)
        {
            IInteractiveMgr mgr;
            if (m_dicInteractiveMgr.TryGetValue(id, out mgr))
            {
                return mgr.data.GetStringParam(ParamName);
            }

            // An unknown id gives the empty string rather than null. Callers cannot tell a missing
            // id from a parameter that is really empty; the other getters behave the same way with
            // their own defaults.
            return string.Empty;
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.EXPORT, FuncNetPro = FUNCNETPRO.NONE)]
        public bool GetBoolParam(int nInterativeObjId, string ParamName)
        {
            IInteractiveMgr mgr;
            if (m_dicInteractiveMgr.TryGetValue(nInterativeObjId, out mgr))
            {
                return mgr.data.GetBoolParam(ParamName);
            }
            return false;
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.EXPORT, FuncNetPro = FUNCNETPRO.NONE)]
        public float GetFloatParam(int nInterativeObjId, string ParamName)
        {
            IInteractiveMgr mgr;
            if (m_dicInteractiveMgr.TryGetValue(nInterativeObjId, out mgr))
            {
                return mgr.data.GetFloatParam(ParamName);
            }

            return 0f;
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.EXPORT, FuncNetPro = FUNCNETPRO.NONE)]
        public int GetIntParam(int nInterativeObjId, string strParamName)
        {
            IInteractiveMgr mgr;
            if (m_dicInteractiveMgr.TryGetValue(nInterativeObjId, out mgr))
            {
                return mgr.data.GetIntParam(strParamName);
            }
            return 0;
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.EXPORT, FuncNetPro = FUNCNETPRO.NONE)]
        public Vector3 GetVector3Param(int nInterativeObjId, string strParamName)
        {
            IInteractiveMgr mgr;
            if (m_dicInteractiveMgr.TryGetValue(nInterativeObjId, out mgr))
            {
                return mgr.data.GetVector3Param(strParamName);
            }
            return Vector3.zero;
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.EXPORT, FuncNetPro = FUNCNETPRO.NONE)]
        public Vector2 GetVector2Param(int nInterativeObjId, string strParamName)
        {
            IInteractiveMgr mgr;
            if (m_dicInteractiveMgr.TryGetValue(nInterativeObjId, out mgr))
            {
                return mgr.data.GetVector2Param(strParamName);
            }
            return Vector2.zero;
        }

        protected void AddInteractivePath(int nInterativeObjId, string objPath)
        {
            // The indexer overwrites any earlier path for the same id.
            m_objPath[nInterativeObjId] = objPath;
        }

        protected string GetInteractivePath(int nInterativeObjId)
        {
            if (m_objPath.ContainsKey(nInterativeObjId))
                return m_objPath[nInterativeObjId];
            // An unknown id gives the empty string.
            return "";
        }

        protected ILuaInteractiveInfo GetInteractiveInfo(int nInterativeObjId)
        {
            ILuaInteractiveInfo _data;
            if (!m_dicLuaInteractiveInfo.TryGetValue(nInterativeObjId, out _data))
            {
                // Resolved only the first time an id is seen; later calls return the cached
                // instance.
                _data = Autofac.DependencyInjection.Container.Resolve<ILuaInteractiveInfo>();
                m_dicLuaInteractiveInfo.Add(nInterativeObjId, _data);
            }

            return _data;
        }

        protected IInteractiveMgr GetInteractiveMgr(int nInterativeObjId)
        {
            IInteractiveMgr _mgr;
            if (!m_dicInteractiveMgr.TryGetValue(nInterativeObjId, out _mgr))
            {
                // Resolved and cached per id, so the Get*Param methods only see managers that were
                // created here first.
                _mgr = Autofac.DependencyInjection.Container.Resolve<IInteractiveMgr>();
                m_dicInteractiveMgr.Add(nInterativeObjId, _mgr);
            }

            return _mgr;
        }

        protected void RemoveComponent<T>(int nInterativeObjId) where T : ISRPerformance
        {
            // The info is dropped whether or not a manager exists for this id.
            if (m_dicLuaInteractiveInfo.ContainsKey(nInterativeObjId))
                m_dicLuaInteractiveInfo.Remove(nInterativeObjId);

            IInteractiveMgr _mgr;
            if (m_dicInteractiveMgr.TryGetValue(nInterativeObjId, out _mgr))
            {
                // The manager removes the interactive of performance type T under this id, then
                // the cached manager is dropped. If no manager was cached, no removal call is
                // made.
                _mgr.RemoveInteractive<T>(nInterativeObjId);
                m_dicInteractiveMgr.Remove(nInterativeObjId);
            }
        }

        #endregion
    }
}
