/*
 * Tracks pointer hover and clicks on a UI element and raises events for state and selection
 * changes, which UIAnimatorPreset listens to. Hover sets Highlight and exit sets Normal; a click
 * selects this element and, through a static event, deselects every other selected instance that
 * has run Start. Enabling resets the element to unselected Normal, and for objects tagged
 * UI-Guitar the highlight sound waits LateTime seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public enum UIState
{
    Normal,
    Highlight = 1,
    Pressed = 2,
    Locked = 3,
    /// <summary>
    /// Never set through UpdateState; selection goes through IsSelected instead.
    /// </summary>
    Selected = 10,
}

public class UIStateExpansion : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    public UIState state;

    [Header("高亮音效")]
    public AudioClip hightLightAudioclip;

    [Header("悬浮音效延迟时间")]
    public float LateTime = 1f;

    private bool isSelected;
    /// <summary>
    /// The setter raises OnUISelectedChange on every assignment, even when the value does not
    /// change.
    /// </summary>
    public bool IsSelected
    {
        get
        {
            return isSelected;
        }
        set
        {
            isSelected = value;
            OnUISelectedChange?.Invoke(isSelected, transform);
        }
    }

    public event System.Action<UIState, Transform> OnUIStateChange;
    public event System.Action<bool, Transform> OnUISelectedChange;
    /// <summary>
    /// Static and shared by all instances; each one subscribes in Start and unsubscribes in
    /// OnDestroy.
    /// </summary>
    public static event System.Action<UIStateExpansion> OnAnySelected;

    private Coroutine activationCoroutine;
    private bool canPlaySound;

    private void Start()
    {
        OnAnySelected += OnOtherSelected;
    }

    private void OnDestroy()
    {
        OnAnySelected -= OnOtherSelected;
    }

    public void OnEnable()
    {
        IsSelected = false;
        UpdateState(UIState.Normal);
        // Sound is blocked first and then re-enabled either at once or after the delay; restarting
        // cancels any pending delay from an earlier enable.
        canPlaySound = false; 
        if (gameObject.tag == "UI-Guitar")
        {
            if (activationCoroutine != null)
            {
                StopCoroutine(activationCoroutine);
            }
            activationCoroutine = StartCoroutine(EnableSoundAfterDelay(LateTime));
        }
        else
        {
            canPlaySound = true;
        }

    }

    private IEnumerator EnableSoundAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        canPlaySound = true;
    }

    /// <summary>
    /// Only the instances that were selected react, so unselected ones raise no event.
    /// </summary>
    private void OnOtherSelected(UIStateExpansion selectedUI)
    {
        if (selectedUI != this && IsSelected)
        {
            IsSelected = false;
        }
    }

    private void PlaySound(UIState state)
    {
        if (state == UIState.Highlight && canPlaySound)
        {
            if (hightLightAudioclip != null)
            {
                AudioManager.Instance.PlaySFX(hightLightAudioclip);
            }
        }
    }

    #region UI Expansion
    public void OnPointerEnter(PointerEventData eventData)
    {
        UpdateState(UIState.Highlight);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        UpdateState(UIState.Normal);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        IsSelected = true;
        OnAnySelected?.Invoke(this);
    }

    /// <summary>
    /// Only a real change raises the event and plays the highlight sound, so repeated enters in the
    /// same state do nothing.
    /// </summary>
    private void UpdateState(UIState targetState)
    {
        if (state != targetState)
        {
            state = targetState;
            OnUIStateChange?.Invoke(state, transform);
            PlaySound(state);
        }
    }
    #endregion
}
