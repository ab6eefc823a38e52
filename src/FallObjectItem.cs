/*
 * Prepares a falling UI object from a FallObjectInfo: activates it, copies trigger type and count,
 * and sets physics drag and sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class FallObjectItem : MonoBehaviour
{
    public TriggerType triggerType;
    public int addCount;
    public float drag;

    public void Init(FallObjectInfo info)
    {
        gameObject.SetActive(true);
        triggerType = info.triggerType;
        addCount = info.addCount;
        // Drag and sprite go to the Rigidbody2D and Image on this same object, so both components
        // must be present.
        transform.GetComponent<Rigidbody2D>().drag = info.drag;
        transform.GetComponent<Image>().sprite =
            GlobalManager.Instance.resourceManager.LoadSprite(info.iconPath);
    }
}
