/*
 * Shows an enlarged, tilting achievement card for one slot on the achievement book. Init turns a
 * slot id plus the book's current page into an achievement id, fades the card when that
 * achievement is not unlocked, positions and reveals it, then fills the shared AchievementItem
 * display. Update tilts the card toward the mouse and enlarges it while the cursor is over it.
 * Start must run before Update, since Update reads the cached rectTransform.
 */
using DG.Tweening;
using SUIFW;
using UnityEngine;
using UnityEngine.EventSystems;

public class AchievementBigCard : MonoBehaviour
{
	private bool isHover;

	private float maxRotationAngle = -30f;

	private AchievementItem item;

	private RectTransform rectTransform;

	private float height;

	private float width;

	private float yRotation;

	private float xRotation;

	private Vector2 centerPoint;

	private bool isLocked;

	public void SetHoverState(bool state)
	{
		isHover = state;
	}

	/// <summary>
	/// Caches the rect size once; the tilt math divides by these, so it assumes the rect size does
	/// not change later.
	/// </summary>
	private void Start()
	{
		rectTransform = GetComponent<RectTransform>();
		height = rectTransform.rect.height;
		width = rectTransform.rect.width;
		centerPoint = rectTransform.rect.center;
	}

	public void Init(int posId, Transform owner)
	{
		if (item == null)
		{
			item = base.transform.GetComponent<AchievementItem>();
		}
		// When the book is mid-flip the card is left untouched, though the AchievementItem lookup
		// above is still cached.
		if (!MonoSingleton<GlobalManager>.Instance.achievementManager.book.interactable)
		{
			return;
		}
		// Each page holds 8 slots, so page 2, slot 3 gives id 2*8+3 = 19.
		int num = MonoSingleton<GlobalManager>.Instance.achievementManager.book.currentPage * 8;
		int num2 = posId + num;
		string time;
		if (!DataManager.Instance.unlockAchievementList.Contains(num2))
		{
			CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
			if (canvasGroup == null)
			{
				canvasGroup = base.gameObject.AddComponent<CanvasGroup>();
			}
			// Locked cards are drawn at quarter opacity, and isLocked stops Update from tilting or
			// enlarging them.
			canvasGroup.alpha = 0.25f;
			isLocked = true;
		}
		else
		{
			CanvasGroup component = GetComponent<CanvasGroup>();
			if (component != null)
			{
				component.alpha = 1f;
				isLocked = false;
			}
		}
		base.transform.position = owner.position;
		base.gameObject.SetActive(value: true);
		base.transform.DOScale(1f, 0.5f);
		base.transform.SetAsLastSibling();
		// The stored unlock time is shown when present; otherwise the fixed text is shown.
		if (DataManager.Instance.getAchievementTime.ContainsKey(num2))
		{
			time = DataManager.Instance.getAchievementTime[num2];
		}
		else
		{
			time = "Not unlocked";
		}
		item.Init(isUnlock: true, num2, time);
		isHover = false;
		// Ids outside 0 to 70 still run the setup above, but the card is then hidden again.
		if (num2 < 0 || num2 > 70)
		{
			base.gameObject.SetActive(value: false);
		}
	}

	private void Update()
	{
		// Locked cards keep whatever rotation and scale they had.
		if (isLocked)
		{
			return;
		}
		if (RectTransformUtility.RectangleContainsScreenPoint(rectTransform, Input.mousePosition, UIManager.Instance.UICameraNode))
		{
			isHover = true;
			RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, Input.mousePosition, UIManager.Instance.UICameraNode, out var localPoint);
			// localPoint is relative to the pivot, so a cursor at half the width right of it gives
			// 0.5 * -30 = -15 degrees; the y tilt is negated below.
			yRotation = localPoint.y / height * maxRotationAngle;
			xRotation = localPoint.x / width * maxRotationAngle;
			base.transform.localRotation = Quaternion.Euler(0f - yRotation, xRotation, 0f);
			// A new scale tween starts every frame while hovered or not.
			base.transform.DOScale(1.6f, 0.7f);
		}
		else
		{
			isHover = false;
			base.transform.localRotation = Quaternion.identity;
			base.transform.DOScale(1f, 0.3f);
		}
	}
}
