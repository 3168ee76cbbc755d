/*
 * Binds Lua functions to blank-area click and double-click events and to interactive work events,
 * and reads the mouse world and screen positions. Every manager lookup here uses the fixed id
 * 1000, which the bind methods also return. Blank-area handlers live in single fields that are
 * read when the event fires, while work handlers are stored per callback so they can be removed
 * later.
 */
using System;
using System.Collections.Generic;
using AgentAttributeInCSharp;
using SolvaDor;
using Autofac;
using SRInputDeviceLib;
using NLua;
using UnityEngine;

namespace AgentSystemExtension
{
	public class AgentComponent_InteractiveCommon : AgentComponent_InteractiveBase
	{
		private LuaFunction _callback;
		private LuaFunction _dBCallback;
		/// <summary>
		/// Pairs each bound Lua function with the exact delegate handed to the manager, so removal
		/// can pass back that same delegate rather than a new lambda.
		/// </summary>
		private List<KeyValuePair<LuaFunction, Action<ulong, string, string, string>>> _workActions = new List<KeyValuePair<LuaFunction, Action<ulong, string, string, string>>>();
		//绑定点击背景消息
		[AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.API_READABLE, FuncNetPro = FUNCNETPRO.NONE)]
		public int BindClickBlank(string strAxisKeyName, LuaFunction callback)
		{
			IInteractiveMgr myMgr = GetInteractiveMgr(1000);
			// Only one click-blank function is kept: a second bind overwrites it, and Action calls
			// whichever function was stored last.
			_callback = callback;
			myMgr.AddClickBlank(strAxisKeyName, Action);
			return 1000;
		}

		private void Action()
		{
			if (_callback != null)
				_callback.Call(this.Owner.insTable);
		}
		private void DBAction()
		{
			if (_dBCallback != null)
				_dBCallback.Call(this.Owner.insTable);
		}

		[AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.API_READABLE, FuncNetPro = FUNCNETPRO.NONE)]
		public void RemoveClickBlank(string strAxisKeyName, LuaFunction callback)
		{
			IInteractiveMgr myMgr = GetInteractiveMgr(1000);
			// Overwrites _callback with the passed function before unregistering Action, so
			// afterwards the field holds this function, not the one bound earlier.
			_callback = callback;
			myMgr.DelClickBlank(strAxisKeyName, Action);
		}

		//绑定双击窗口背景点击消息
		[AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.API_READABLE, FuncNetPro = FUNCNETPRO.NONE)]
		public void BindDoubleClickBlank(string strAxisKeyName, LuaFunction callback)
		{
			IInteractiveMgr myMgr = GetInteractiveMgr(1000);
			_dBCallback = callback;
			myMgr.AddDoubleClickBlank(strAxisKeyName, DBAction);
		}

		[AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.API_READABLE, FuncNetPro = FUNCNETPRO.NONE)]
		public void RemoveDoubleClickBlank(string strAxisKeyName, LuaFunction callback)
		{
			IInteractiveMgr myMgr = GetInteractiveMgr(1000);
			_dBCallback = callback;
			myMgr.DelDoubleClickBlank(strAxisKeyName, DBAction);
		}

		//获取鼠标点击层级位置
		[AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.API_READABLE, FuncNetPro = FUNCNETPRO.NONE)]
		public bool GetPointWorldPosition(LuaTable table)
		{
			var utils = DependencyInjection.Container.Resolve<ILuaInteractiveUtilcs>();		
			Vector3 pos ;
			bool ret = utils.GetMousePointWorldPosition(out pos);
			// pos is written into the table even when ret is false, so callers should check the
			// return value before using worldPos.
			table["worldPos"] = pos;
			return ret;
		}

		[AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.API_READABLE, FuncNetPro = FUNCNETPRO.NONE)]
		public Vector3 GetMouseScreenPosition()
		{
			return SRInputDeviceLib.SRVLInputManager.mousePosition.Value;
		}

		//可交互行为
		[AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.API_READABLE, FuncNetPro = FUNCNETPRO.NONE)]
		public int BindInteractiveWork(LuaFunction callback)
		{
			IInteractiveMgr myMgr = GetInteractiveMgr(1000);
			Action<ulong, string, string, string> action = (id, path, type, interactParam) =>
			{
				if (callback != null)
				{
					callback.Call(this.Owner.insTable, id, path, type, interactParam);
				}
			};
			_workActions.Add(new KeyValuePair<LuaFunction, Action<ulong, string, string, string>>(callback, action));
			myMgr.AddInteractiveWork(action);
			return 1000;
		}
		[AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.API_READABLE, FuncNetPro = FUNCNETPRO.NONE)]
		public void RemoveInteractiveWork(LuaFunction callback)
		{
			IInteractiveMgr myMgr = GetInteractiveMgr(1000);
			// FindAll returns a separate list, so removing from _workActions inside the loop is
			// allowed; every pair matching callback is dropped, so a function bound twice is
			// unregistered twice.
			foreach (var work in _workActions.FindAll(pair => Equals(pair.Key, callback)))
			{
				_workActions.Remove(work);
				myMgr.RemoveInteractiveWork(work.Value);
			}
		}
	}
}
