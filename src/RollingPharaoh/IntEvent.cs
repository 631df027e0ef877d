/*
 * Serializable UnityEvent with one int argument, so it can appear in the Inspector.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Dalrero.RollingPharaoh {
    [Serializable]
    public class IntEvent : UnityEvent<int>{}
}
