/*
 * Mirrors the required Toggle's on state onto the target object's active state, logging the object
 * name and value on each change.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class ToggleAnimation : MonoBehaviour
{
    public GameObject target;
    private Toggle toggle;

    private void Awake()
    {
        toggle = transform.GetComponent<Toggle>();

        toggle.onValueChanged.AddListener((isOn) =>
        {
            OnValueChange(isOn);
        });
    }

    private void OnValueChange(bool isOn)
    {
        Debug.Log(transform.name + isOn.ToString());
        target.SetActive(isOn);
    }

}
