/*
 * Plays a slide sound effect, loaded by path through the resource manager, each time a drag begins
 * on this object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIDragHandler : MonoBehaviour, IBeginDragHandler
{
    public void OnBeginDrag(PointerEventData eventData)
    {
        AudioManager.Instance.PlaySFX(GlobalManager.Instance.resourceManager.LoadAudioClip("AudioClip/UI/Sound_UI_Storyline_MouseSlide.ogg"));
    }
}
