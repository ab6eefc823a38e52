using System;
using UnityEngine;

namespace SUIFW
{
    public static class UnityHelper
    {
        public static void ClearMemory()
        {
            Resources.UnloadUnusedAssets();
            GC.Collect();
        }

        /// <summary>
        /// Depth-first search of the whole hierarchy under goParent; null when no child has the name.
        /// </summary>
        public static Transform FindTheChild(GameObject goParent, string childName)
        {
            foreach (Transform child in goParent.transform)
            {
                Transform found = child.name == childName ? child : FindTheChild(child.gameObject, childName);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Both bounds are included: GetRandom(0, 5) gives one of six values.
        /// </summary>
        public static int GetRandom(int min, int max)
        {
            return UnityEngine.Random.Range(min, max + 1);
        }
    }
}
