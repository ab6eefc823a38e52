using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scrolls the road picture and the racing panel's item root down by the player's speed while the
/// race runs; unitSpeed turns road units into local height, as the panel uses it to place items.
/// </summary>
public class RoadCtrl : MonoBehaviour
{
    public float unitSpeed = 100f;
    public RawImage road;
    private RacingGamePanel panel;

    private void Awake()
    {
        panel = GetComponentInParent<RacingGamePanel>();
    }

    private void Update()
    {
        MiniGameManager miniGameManager = GlobalManager.Instance.miniGameManager;
        if (!miniGameManager.isPlaying || miniGameManager.isPauseGameGlobal)
        {
            return;
        }
        // Same distance step as the panel's OnUpdate, so an item reaches the player when the
        // panel's distance reaches the item's.
        float height = Time.deltaTime * panel.player.Speed * unitSpeed;
        panel.triggerItemRoot.localPosition += Vector3.down * height;
        Rect uv = road.uvRect;
        uv.y += height / road.rectTransform.rect.height;
        road.uvRect = uv;
    }
}
