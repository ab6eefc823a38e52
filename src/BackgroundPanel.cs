/*
 * Registers this component with the UI manager while it is enabled and unregisters it when it is
 * disabled.
 */
using UnityEngine;

public class BackgroundPanel : MonoBehaviour
{
    private void OnEnable()
    {
        SUIFW.UIManager.Instance.RegiestBackgroundPanel(this);
    }

    private void OnDisable()
    {
        SUIFW.UIManager.Instance.UnRegiestBackgroundPanel(this);
    }
}
