using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SettingPanelDropdownControl : MonoBehaviour
{
    public TMP_Dropdown dropdown;
    private RectTransform dropdownListRect;
    private bool dropdownShow = false;

    void Start()
    {
        if (dropdown == null)
        {
            dropdown = GetComponent<TMP_Dropdown>();
        }
    }

    /// <summary>
    /// Closes the dropdown on a mouse release that is over no UI, or defers to the precise hit
    /// tests below.
    /// </summary>
    void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {
            // 检查是否点击了下拉列表以外的区域
            if (dropdownShow && !EventSystem.current.IsPointerOverGameObject())
            {
                dropdown.Hide();
                dropdownShow = false;
            }
            else
            {
                HandlePanelClick();
            }
        }
    }

    private void HandlePanelClick()
    {
        if (dropdown is null)
            return;

        // The list object is looked up lazily because the dropdown may not have built it yet;
        // until it exists, clicks are ignored. The dropdown destroys its list whenever it closes,
        // by this script or by itself, so a destroyed list means the dropdown is closed.
        if (dropdownListRect == null)
        {
            dropdownShow = false;
            FindDropdownListImmediate();
            if (dropdownListRect == null)
                return;
        }

        Vector2 mousePosition = Input.mousePosition;
        
        // 检查点击位置是否在Dropdown按钮范围内
        if (RectTransformUtility.RectangleContainsScreenPoint(GetComponent<RectTransform>(), mousePosition, SUIFW.UIManager.Instance.UICameraNode))
        {
            // A click on the button itself toggles the tracked open state, mirroring the
            // dropdown's own toggle.
            if (!dropdownShow)
            {
                dropdownShow = true;
            }
            else
            {
                dropdown.Hide();
                dropdownShow = false;
            }
        }
        // 检查点击位置是否在下拉列表范围内
        else if (dropdownShow && !RectTransformUtility.RectangleContainsScreenPoint(dropdownListRect, mousePosition, SUIFW.UIManager.Instance.UICameraNode))
        {
            dropdown.Hide();
            dropdownShow = false;
        }
    }
    
    private void FindDropdownListImmediate()
    {
        // Looks up the direct child by the name "Dropdown List"; renaming that object breaks the
        // lookup.
        Transform dropdownListTransform = dropdown.transform.Find("Dropdown List");
        if (dropdownListTransform is object)
        {
            dropdownListRect = dropdownListTransform.GetComponent<RectTransform>();
        }
    }
}
