/*
 * Base class for data types that name themselves as T. This lets the static FromJson and FromBytes
 * return the derived type. All four methods hand the work to DataSaver's JSON and BinaryFormatter
 * helpers.
 */
using UnityEngine;
using System;
namespace Dalrero.Generic
{
    /// <summary>
    /// 可序列化数据
    /// </summary>
    [Serializable]
    public class SerializableData<T> where T : SerializableData<T>
    {
        public string ToJson()
        {
            return Albevo.DataSaver.ToJson(this);
        }
        public static T FromJson(string json)
        {
            return Albevo.DataSaver.FromJson<T>(json);
        }
        public byte[] ToBytes()
        {
            return Albevo.DataSaver.ToBytes(this);
        }
        public static T FromBytes(byte[] bytes)
        {
            // The 'as' cast gives null instead of throwing when the bytes hold another type.
            // GameTypesBinder's type limits apply to the read.
            return Albevo.DataSaver.FromBytes(bytes) as T;
        }

    }
}
