using System;
using UnityEngine;

namespace Dalrero.Generic
{
    /// <summary>
    /// Marks an int field that holds an id unique to its object, such as a purchase button's
    /// key in PlayerPrefs.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class InstanceIDAttribute : PropertyAttribute
    {
    }
}
