/*
 * Converts NLua LuaTable contents into typed C# arrays and dictionaries. Lua numbers can arrive as
 * double or long, so numeric targets go through Convert.ChangeType instead of a direct cast, while
 * non-numeric targets need the stored object to already have the target type. The array converter
 * fills mismatches with default values. The dictionary converter logs an error and returns null at
 * the first mismatch or exception.
 */
using NLua;
using System;
using System.Collections.Generic;
using UnityEngine;
namespace SolvaDor
{
    public static class LuaConvertEx
    {
        /// <summary>
        /// 将LuaTable转换为数组
        /// </summary>
        /// <typeparam name="T">数组内类型 支持 double string LuaTable 其他lua类</typeparam>
        /// <param name="table">LuaTable</param>
        public static T[] LuaTable2Array<T>(this LuaTable table)
        {
            // A null or empty table gives null, not an empty array.
            if (table == null || table.Values == null || table.Values.Count <= 0) return null;
            var convert = table.Values;
            var array = new T[convert.Count];
            int i = 0;
            // Keys are ignored: element i is the i-th value in table.Values enumeration order.
            foreach (var val in convert)
            {
                // A long is converted only when T is double; a mismatched value becomes default.
                // For example, {1, "a"} read as double[] gives [1.0, 0.0].
                if (val is T)
                    array[i] = (T)val;
                else if (val is long && typeof(T) == typeof(double))
                    array[i] = (T)(object)ConvertDouble2Template<double>(val);
                else
                    array[i] = default(T);
                i++;
            }
            return array;
        }
        /// <summary>
        /// 将LuaTable转换为字典
        /// </summary>
        /// <typeparam name="TKey">Key</typeparam>
        /// <typeparam name="TValue">Value</typeparam>
        /// <param name="table">LuaTable</param>
        public static Dictionary<TKey, TValue> LuaTable2Dictionary<TKey, TValue>(LuaTable table)
            where TKey : IConvertible
            where TValue : IConvertible
        {
            // Unlike LuaTable2Array, an empty table is also logged as an error here.
            if (table == null || table.Values == null || table.Values.Count <= 0)
            {
                Debug.LogError("LuaTable2Dictionary Error!Table is null, or values are null, or count less than or equal to 0");
                return null;
            }
            var dictionary = new Dictionary<TKey, TValue>();
            try
            {
                // Numeric key or value types accept both double and long from Lua and convert
                // them; other types must already match exactly.
                var isTKeyNumber = IsNumberType(typeof(TKey));
                var isTValueNumber = IsNumberType(typeof(TValue));
                foreach (object key in table.Keys)
                {
                    if (isTKeyNumber)
                    {
                        if (!(key is double || key is long))
                        {
                            Debug.LogError("LuaTable2Dictionary Error!Key's type is not double!");
                            return null;
                        }
                    }
                    else
                    {
                        if (!(key is TKey))
                        {
                            Debug.LogErrorFormat("LuaTable2Dictionary Error!Key's type is not {0}!", typeof(TKey));
                            return null;
                        }
                    }
                    var value = table[key];
                    if (isTValueNumber)
                    {
                        if (!(value is double || value is long))
                        {
                            Debug.LogError("LuaTable2Dictionary Error!Value's type is not double!");
                            return null;
                        }
                    }
                    else
                    {
                        if (!(value is TValue))
                        {
                            Debug.LogErrorFormat("LuaTable2Dictionary Error!Value's type is not {0}!", typeof(TValue));
                            return null;
                        }
                    }
                    // Picks the conversion for each side separately. For example, with TKey int
                    // and TValue string, key 1.0 becomes 1 through ChangeType and the value is
                    // cast directly.
                    if (isTKeyNumber && isTValueNumber)
                        dictionary.Add(ConvertDouble2Template<TKey>(key), ConvertDouble2Template<TValue>(value));
                    else if (isTKeyNumber)
                        dictionary.Add(ConvertDouble2Template<TKey>(key), (TValue)value);
                    else if (isTValueNumber)
                        dictionary.Add((TKey)key, ConvertDouble2Template<TValue>(value));
                    else
                        dictionary.Add((TKey)key, (TValue)value);
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                return null;
            }
            return dictionary;
        }
        private static bool IsNumberType(Type t)
        {
            if (t == null) return false;
            // Only these eight types count as numeric; byte, sbyte and decimal fall through to the
            // exact-type check.
            if (t == typeof(System.Int32) || t == typeof(System.Single) || t == typeof(System.Double) || t == typeof(System.Int16) || t == typeof(System.Int64) || t == typeof(System.UInt16) || t == typeof(System.UInt32) || t == typeof(System.UInt64))
                return true;
            return false;
        }
        private static T ConvertDouble2Template<T>(object value) where T : IConvertible
        {
            // ChangeType rounds fractional doubles to the nearest integer with ties to even, so
            // 2.5 becomes 2 and 3.5 becomes 4 for int.
            return (T)Convert.ChangeType(value, typeof(T));
        }
    }
}
