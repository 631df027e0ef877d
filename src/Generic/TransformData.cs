/*
 * Stores a Transform's world position, its rotation as Euler angles, and its local scale, and can
 * apply them back. Saving and loading come from SerializableData as JSON or binary.
 */
using UnityEngine;
using System;
using Newtonsoft.Json;

using Dalrero.Generic;
namespace Dalrero.Generic
{
    [Serializable]
    public class TransformData : SerializableData<TransformData>
    {
        public Vector3 positon;
        public Vector3 eulerAngle;
        public Vector3 localScale;

        /// <summary>
        /// Marked for Newtonsoft to build the object from JSON. The scale starts at one here.
        /// </summary>
        [JsonConstructor]
        public TransformData(Vector3 pos, Quaternion rotation)
        {
            positon = pos;
            // Rotation is kept as Euler angles, and SetTransform rebuilds a quaternion from them
            // with Quaternion.Euler.
            eulerAngle = rotation.eulerAngles;
            localScale = Vector3.one;
        }
        public TransformData(Transform tran) : this(tran.position, tran.rotation)
        {
            // The chained constructor runs first and sets the scale to one, which this line then
            // replaces with the Transform's local scale.
            this.localScale = tran.localScale;
        }
        public void SetTransform(Transform tran)
        {
            // Position and rotation are applied in world space, while the scale is applied as
            // local scale, the same way they were captured.
            tran.position = positon;
            tran.rotation = Quaternion.Euler(eulerAngle);
            tran.localScale = localScale;
        }
    }
}
