/*
 * Opens the colour-filling game panel at startup.
 */
using SUIFW;
using UnityEngine;

public class ColorFillingGameLauncher : MonoBehaviour
{
    void Start()
    {
        UIManager.Instance.ShowUIForms("ColorFillingGamePanel");
    }
}
