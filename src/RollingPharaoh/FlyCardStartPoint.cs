/*
 * Keeps a static stack of enabled start-point transforms, so CardGetButton launches its cards from
 * the most recently enabled one. Points are pushed on enable and removed on disable, and destroyed
 * or inactive entries are pruned every time CurTransform is read.
 */
namespace Dalrero.RollingPharaoh
{
    using System.Collections.Generic;
    using UnityEngine;

    public class FlyCardStartPoint : MonoBehaviour
    {
        private static List<Transform> pointsStack = new List<Transform>();

        public static Transform CurTransform
        {
            get
            {
                RemoveInvalid();
                int count = pointsStack.Count;
                // The last added valid point wins; an empty stack yields null.
                if (count > 0)
                    return pointsStack[count - 1];
                return null;
            }
        }

        private void OnEnable()
        {
            pointsStack.Add(transform);
        }

        private void OnDisable()
        {
            pointsStack.Remove(transform);
        }

        private static void RemoveInvalid()
        {
            int count = pointsStack.Count;
            // Walks backwards so RemoveAt does not shift entries that have not been checked yet.
            for (int a = count - 1; a >= 0; a--)
            {
                Transform tran = pointsStack[a];
                if (tran == null || !tran.gameObject.activeInHierarchy)
                    pointsStack.RemoveAt(a);
            }
        }
    }
}
