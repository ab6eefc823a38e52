/*
 * Drives the achievement book screen: page-selection toggles, left and right arrows, and the big
 * cards on each spread. Each toggle stands for a two-page spread, so toggle i maps to page 2*i.
 * GoToPageImmediately is the single path that changes page. It locks input, lifts and fades the
 * book out, switches page, toggles and sprites, refreshes the cards, then drops the book back in
 * and unlocks input. OnEnable switches the shared UI camera to perspective and subscribes to book
 * messages, and OnDisable reverses both.
 */
using System.Collections.Generic;
using DG.Tweening;
using SUIFW;
using UnityEngine;
using UnityEngine.UI;

public class AchievementPanel : BaseUIForms
{
	public Button backBtn;

	public Book book;

	public Button leftBtn;

	public Button rightBtn;

	public List<Toggle> pageCtrlToggles = new List<Toggle>();

	private CanvasGroup bookCanvasGroup;

	private CanvasGroup mainCanvasGroup;

	private void Awake()
	{
		base.CurrentUIType.UIForms_Type = UIFormsType.FirstPanel;
		base.CurrentUIType.UIForms_LucencyType = UIFormsLucencyType.Penetrate;
		backBtn.onClick.AddListener(OnBackButtonClick);
		leftBtn.onClick.AddListener(OnClickLeftPage);
		rightBtn.onClick.AddListener(OnClickRightPage);
		// One extra toggle is cloned from the last one, so the list ends one longer than set in
		// the Inspector.
		Toggle toggle = pageCtrlToggles[pageCtrlToggles.Count - 1];
		Toggle toggle2 = Object.Instantiate(toggle, toggle.transform.parent);
		toggle2.name = "PageToggle_4";
		toggle2.isOn = false;
		pageCtrlToggles.Add(toggle2);
		// Each toggle's "Number" child is hidden and replaced by a runtime Arial label showing its
		// 1-based index, stretched to fill the toggle.
		for (int i = 0; i < pageCtrlToggles.Count; i++)
		{
			Toggle toggle3 = pageCtrlToggles[i];
			Transform transform = toggle3.transform.Find("Number");
			if (transform != null)
			{
				transform.gameObject.SetActive(value: false);
			}
			GameObject gameObject = new GameObject("PageTextLabel");
			gameObject.transform.SetParent(toggle3.transform, worldPositionStays: false);
			Text text = gameObject.AddComponent<Text>();
			Font builtinResource = Resources.GetBuiltinResource<Font>("Arial.ttf");
			text.font = builtinResource;
			text.text = (i + 1).ToString();
			text.fontSize = 52;
			text.fontStyle = FontStyle.Bold;
			text.color = Color.black;
			text.alignment = TextAnchor.MiddleCenter;
			RectTransform component = text.GetComponent<RectTransform>();
			component.anchorMin = Vector2.zero;
			component.anchorMax = Vector2.one;
			component.sizeDelta = Vector2.zero;
		}
		// The ToggleGroup is added only when the first toggle has none. Switching off is
		// disallowed, so exactly one toggle stays on.
		if (pageCtrlToggles[0].group == null)
		{
			ToggleGroup toggleGroup = base.gameObject.AddComponent<ToggleGroup>();
			toggleGroup.allowSwitchOff = false;
			foreach (Toggle pageCtrlToggle in pageCtrlToggles)
			{
				pageCtrlToggle.group = toggleGroup;
			}
		}
		for (int j = 0; j < pageCtrlToggles.Count; j++)
		{
			Toggle toggle3 = pageCtrlToggles[j];
			// A per-iteration copy of the index is captured, so each listener reports its own
			// toggle.
			int index = j;
			toggle3.onValueChanged.AddListener(delegate(bool isOn)
			{
				OnToggleValueChange(isOn, toggle3.transform, index);
			});
		}
		bookCanvasGroup = ((Component)book).GetComponent<CanvasGroup>();
		// The book starts invisible; the fade-in at the end of GoToPageImmediately is what shows
		// it.
		bookCanvasGroup.alpha = 0f;
		mainCanvasGroup = ((Component)base.transform).GetComponent<CanvasGroup>();
		RectTransform component2 = ((Component)((Component)pageCtrlToggles[0]).transform.parent).GetComponent<RectTransform>();
		if ((bool)component2)
		{
			Vector2 anchoredPosition = component2.anchoredPosition;
			// The toggle row's container is moved 350 units left once per Awake.
			anchoredPosition.x -= 350f;
			component2.anchoredPosition = anchoredPosition;
		}
	}

	public void OnEnable()
	{
		MessageCenter.AddMsgListener("OnBookPageChange", OnBookPageChange);
		MessageCenter.AddMsgListener("OnStartFlip", OnStartFlip);
		UIManager.Instance.UICameraNode.orthographic = false;
		((Component)UIManager.Instance.UICameraNode).transform.localPosition = new Vector3(0f, 0f, -1665f);
		CheckButtonInteractable();
		// The page jump runs after 0.1 s and a further card refresh after 0.4 s, so cards are
		// redrawn once the first jump's fade has finished.
		DOVirtual.DelayedCall(0.4f, delegate
		{
			RefreshAchievementDisplay();
		});
		DOVirtual.DelayedCall(0.1f, delegate
		{
			GoToPageImmediately(0);
		});
	}

	public void OnDisable()
	{
		MessageCenter.RemoveMsgListener("OnBookPageChange", OnBookPageChange);
		MessageCenter.RemoveMsgListener("OnStartFlip", OnStartFlip);
		UIManager.Instance.UICameraNode.orthographic = true;
		((Component)UIManager.Instance.UICameraNode).transform.localPosition = Vector3.zero;
	}

	private void OnStartFlip(object[] kv)
	{
		SetToggleInteractable(interactable: false);
	}

	private void OnBookPageChange(object[] kv)
	{
		// kv[0] is a page number, and halving it gives the spread's toggle: page 4 selects toggle
		// 2.
		int num = (int)kv[0] / 2;
		pageCtrlToggles[num].isOn = true;
		RefreshAchievementDisplay();
		CheckButtonInteractable();
	}

	private void CheckButtonInteractable()
	{
		// The left arrow is disabled on page 0. The right arrow is disabled once the page reaches
		// bookPages.Length + 1.
		if (book.currentPage == 0)
		{
			leftBtn.interactable = false;
			rightBtn.interactable = true;
		}
		else if (book.currentPage >= book.bookPages.Length + 1)
		{
			leftBtn.interactable = true;
			rightBtn.interactable = false;
		}
		else
		{
			leftBtn.interactable = true;
			rightBtn.interactable = true;
		}
	}

	public override void Display(params object[] list)
	{
		base.Display(list);
	}

	private void OnUIStateChange(UIState state, Transform owner)
	{
		if (owner.name.Equals("LeftPageButton"))
		{
			if (state == UIState.Highlight)
			{
				book.OnLeftPageHighlight();
			}
			else if (state == UIState.Normal && book.interactable)
			{
				book.ReleasePage();
			}
		}
		else if (owner.name.Equals("RightPageButton"))
		{
			if (state == UIState.Highlight)
			{
				book.OnRightPageHighlight();
			}
			else if (state == UIState.Normal && book.interactable)
			{
				book.ReleasePage();
			}
		}
	}

	private void SetToggleInteractable(bool interactable)
	{
		for (int i = 0; i < pageCtrlToggles.Count; i++)
		{
			pageCtrlToggles[i].interactable = interactable;
		}
		mainCanvasGroup.interactable = interactable;
	}

	private void OnToggleValueChange(bool isOn, Transform owner, int index)
	{
		// Any toggle change first re-enables input. GoToPageImmediately locks it again after
		// setting isOn.
		SetToggleInteractable(interactable: true);
		// Child 0 is the selected look and child 1 the unselected look.
		owner.GetChild(0).gameObject.SetActive(isOn);
		owner.GetChild(1).gameObject.SetActive(!isOn);
		if (!isOn)
		{
			Transform transform = owner.Find("Selected");
			if (transform != null)
			{
				transform.gameObject.SetActive(value: false);
			}
		}
		else
		{
			// In GoToPageImmediately currentPage is set before the toggles change, so the toggle
			// being selected hits 2*index == currentPage and returns here without another jump.
			if (!isOn || 2 * index == book.currentPage)
			{
				return;
			}
			AudioManager.Instance.PlaySFX(MonoSingleton<GlobalManager>.Instance.resourceManager.LoadAudioClip("AudioClip/UI/Sound_UI_Achievement_Page.ogg"));
			// The jump happens only when this helper returns a GameObject for this toggle's name.
			MethodTools.CompareNameWithPointerOverUI(owner.name, out var gameObject, UICompareType.Name, null);
			if (gameObject != null)
			{
				GoToPageImmediately(2 * index);
			}
		}
	}

	private void OnBackButtonClick()
	{
		UIManager.Instance.ShowUIForms(UIConst.LoginPanel);
	}

	public void GoToPageImmediately(int targetPage)
	{
		SetToggleInteractable(interactable: false);
		((Component)book).transform.DOMoveY(((Component)book).transform.position.y + 1.5f, 0.05f);
		bookCanvasGroup.DOFade(0f, 0.05f).OnComplete(delegate
		{
			book.currentPage = targetPage;
			int num = targetPage / 2;
			// Only the selected toggle keeps its background alpha and check graphic visible.
			for (int i = 0; i < pageCtrlToggles.Count; i++)
			{
				pageCtrlToggles[i].isOn = i == num;
				pageCtrlToggles[i].targetGraphic.canvasRenderer.SetAlpha((i == num) ? 1f : 0f);
				if (pageCtrlToggles[i].graphic != null)
				{
					((Component)pageCtrlToggles[i].graphic).gameObject.SetActive(i == num);
				}
			}
			// Setting isOn ran the toggle handler, which unlocks input; it stays locked until the
			// lowering ends.
			SetToggleInteractable(interactable: false);
			RefreshAchievementDisplay();
			// Page 0 pairs the left background with bookPages[0]. Page 4 pairs bookPages[3] with
			// bookPages[4]. Pages at or past the end show both backgrounds.
			if (targetPage < book.bookPages.Length)
			{
				book.LeftNext.sprite = ((targetPage == 0) ? book.leftBackground : book.bookPages[targetPage - 1]);
				book.RightNext.sprite = book.bookPages[targetPage];
			}
			else
			{
				book.LeftNext.sprite = book.leftBackground;
				book.RightNext.sprite = book.rightBackground;
			}
			bookCanvasGroup.DOFade(1f, 0.2f);
			((Component)book).transform.DOMoveY(((Component)book).transform.position.y - 1.5f, 0.2f).OnComplete(delegate
			{
				SetToggleInteractable(interactable: true);
				CheckButtonInteractable();
			});
		});
	}

	private void RefreshAchievementDisplay()
	{
		// All big cards are hidden first. DisplayStatic then re-inits each area's card for the
		// current page, inactive areas included.
		Transform transform = UnityHelper.FindTheChild(((Component)base.transform.root).gameObject, "BigCardContainer");
		if (transform != null)
		{
			for (int i = 0; i < transform.childCount; i++)
			{
				transform.GetChild(i).gameObject.SetActive(value: false);
			}
		}
		AchievementAreaCheck[] componentsInChildren = ((Component)base.transform).GetComponentsInChildren<AchievementAreaCheck>(includeInactive: true);
		foreach (AchievementAreaCheck obj in componentsInChildren)
		{
			obj.DisplayStatic();
		}
	}

	public void OnClickLeftPage()
	{
		if (book.currentPage >= 2)
		{
			GoToPageImmediately(book.currentPage - 2);
		}
	}

	public void OnClickRightPage()
	{
		// This allows a step while currentPage <= bookPages.Length. With 8 pages, page 8 can still
		// move to 10.
		if (book.currentPage + 2 <= book.bookPages.Length + 2)
		{
			GoToPageImmediately(book.currentPage + 2);
		}
	}
}
