/*
 * Each hover area owns one enlarged card, created hidden in Awake under the root's
 * "BigCardContainer". Hovering moves that card onto the area and plays a clip. DisplayStatic
 * refreshes the same card without sound and resets its scale.
 */
using SUIFW;
using UnityEngine;
using UnityEngine.EventSystems;

public class AchievementAreaCheck : MonoBehaviour, IPointerEnterHandler, IEventSystemHandler
{
	public int id;

	private AchievementBigCard bigCard;

	[Header("刷拍立得音效")]
	public AudioClip customClip;

	private void Awake()
	{
		GameObject original = MonoSingleton<GlobalManager>.Instance.resourceManager.LoadPrefab("Achievement/BigCard");
		Transform transform = UnityHelper.FindTheChild(base.transform.root.gameObject, "BigCardContainer");
		bigCard = Object.Instantiate(original, transform).GetComponent<AchievementBigCard>();
		bigCard.gameObject.SetActive(value: false);
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		// Init maps this area's slot id to an achievement on the open page and places the card at
		// this area's position.
		bigCard.Init(id, base.transform);
		bigCard.SetHoverState(state: true);
		AudioManager.Instance.PlaySFX(customClip);
	}

	public void DisplayStatic()
	{
		bigCard.Init(id, base.transform);
		bigCard.transform.localScale = Vector3.one;
	}
}
