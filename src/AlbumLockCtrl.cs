/*
 * Shows or hides an album lock from the highlight state reported by the sibling UIStateExpansion.
 * Highlight widens the tip from zero X scale over 0.3 s and hides the lock, and any other state
 * reverses both.
 */
using DG.Tweening;
using UnityEngine;

public class AlbumLockCtrl : MonoBehaviour
{
    public GameObject tipObj;
    public GameObject lockObj;
    
    private UIStateExpansion uiStateExpansion;

    private void Awake()
    {
        uiStateExpansion = transform.GetComponent<UIStateExpansion>();
        // Collapses the tip at once, so it starts hidden before the first state event arrives.
        tipObj.transform.DOScaleX(0, 0);
    }

    public void OnEnable()
    {
        uiStateExpansion.OnUIStateChange += OnUIStateChange;
    }
    
    public void OnDisable()
    {
        uiStateExpansion.OnUIStateChange -= OnUIStateChange;
    }
    
    private void OnUIStateChange(UIState state, Transform owner)
    {
        if (state == UIState.Highlight)
        {
            tipObj.transform.DOScaleX(1,0.3f);
            lockObj.SetActive(false);
        }
        else
        {
            tipObj.transform.DOScaleX(0,0.3f);
            lockObj.SetActive(true);
        }
    }
}
