using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One-time phone guide. Closing it saves the "PhoneGuide" key that PhoneViewPanel checks, so it is
/// not shown again.
/// </summary>
public class PhoneGuidePanel : MonoBehaviour
{
    public Button closeBtn;

    void Awake()
    {
        closeBtn.onClick.AddListener(() =>
        {
            ES3.Save("PhoneGuide", true);
            gameObject.SetActive(false);
        });
    }

    public void ShowUI(PhoneViewPanel phoneViewPanel)
    {
        gameObject.SetActive(true);
    }
}
