// Stand-in for Unity's UnityEngine.EventSystems.EventSystem (current event system and UI raycasts).
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        /// <summary>
        /// The last one enabled becomes current and disabling it leaves none, while Unity keeps the
        /// first enabled one current and falls back to another.
        /// </summary>
        private void OnEnable() { current = this; }

        private void OnDisable()
        {
            if (current == this) current = null;
        }

        public bool IsPointerOverGameObject()
        {
            List<RaycastResult> hits = new List<RaycastResult>();
            RaycastAll(new PointerEventData(this) { position = Input.mousePosition }, hits);
            return hits.Count > 0;
        }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            // Needs no GraphicRaycaster on the canvas, unlike Unity.
            foreach (GameObject root in EngineHost.RootObjects()) Raycast(root, eventData.position, raycastResults);
        }

        // The graphics under a canvas that take raycasts and contain the point, topmost (last drawn) first.
        internal static void Raycast(GameObject scope, Vector2 point, List<RaycastResult> results)
        {
            List<GameObject> hits = new List<GameObject>();
            Collect(scope.transform, point, scope.GetComponentInParent<Canvas>() != null, hits);
            for (int i = hits.Count - 1; i >= 0; i--) results.Add(new RaycastResult { gameObject = hits[i] });
        }

        private static void Collect(Transform t, Vector2 point, bool underCanvas, List<GameObject> hits)
        {
            if (!t.gameObject.activeInHierarchy) return;
            CanvasGroup group = t.GetComponent<CanvasGroup>();
            if (group != null && group.enabled && !group.blocksRaycasts) return;
            underCanvas |= t.GetComponent<Canvas>() != null;
            Graphic g = t.GetComponent<Graphic>();
            if (underCanvas && g != null && g.isActiveAndEnabled && g.raycastTarget && RectTransformUtility.ScreenRect(t).Contains(point)) hits.Add(t.gameObject);
            for (int i = 0; i < t.childCount; i++) Collect(t.GetChild(i), point, underCanvas, hits);
        }
    }
}
