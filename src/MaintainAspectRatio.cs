using UnityEngine;

/// <summary>
/// Keeps a windowed game at 16:9: the window height follows its width.
/// </summary>
public class MaintainAspectRatio : MonoBehaviour
{
    private const float aspect = 16f / 9f;

    private void Update()
    {
        int height = Mathf.RoundToInt(Screen.width / aspect);
        if (Screen.fullScreenMode == FullScreenMode.Windowed && Screen.height != height)
        {
            Screen.SetResolution(Screen.width, height, FullScreenMode.Windowed);
        }
    }
}
