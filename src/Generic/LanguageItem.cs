/*
 * Base for localized components: Awake applies the current language through InitTarget.
 */
using UnityEngine;

namespace Dalrero.Generic
{
    public abstract class LanguageItem : MonoBehaviour
    {
        protected virtual void Awake()
        {
            InitTarget();
        }
        public abstract void InitTarget();
    }
}
