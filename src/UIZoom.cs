using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Zooms a UI element on mouse scroll while keeping the point under the cursor still. The scale
/// changes by 1 + scrollDelta.y * zoomSpeed, clamped to the range minScale to maxScale.
/// </summary>
public class UIZoom : MonoBehaviour, IScrollHandler, IEventSystemHandler
{
	public float zoomSpeed = 0.1f;

	public float minScale = 0.5f;

	public float maxScale = 2f;

	public RectTransform targetUIElement;

	public float curScale = 1f;

	private void Start()
	{
		if (targetUIElement == null)
		{
			targetUIElement = GetComponent<RectTransform>();
		}
	}

	public void OnScroll(PointerEventData eventData)
	{
		// One wheel notch up at speed 0.1 gives a factor of 1.1, so scale 1 becomes 1.1. At scale
		// 1.9 the result is clamped to 2.
		float num = 1f + eventData.scrollDelta.y * zoomSpeed;
		float num2 = Mathf.Clamp(targetUIElement.localScale.x * num, minScale, maxScale);
		RectTransformUtility.ScreenPointToLocalPointInRectangle(targetUIElement, eventData.position, eventData.enterEventCamera, out var localPoint);
		// This records the cursor point's world offset from the pivot before scaling. After
		// scaling, the element moves back by how far that point drifted.
		Vector3 vector = targetUIElement.TransformPoint(localPoint) - targetUIElement.position;
		targetUIElement.localScale = new Vector3(num2, num2, num2);
		Vector3 vector2 = targetUIElement.TransformPoint(localPoint) - targetUIElement.position - vector;
		RectTransform obj = targetUIElement;
		obj.position -= vector2;
		curScale = targetUIElement.localScale.x;
	}
}
