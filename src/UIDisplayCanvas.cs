/*
 * Holds the canvas's parent transforms for the normal, fixed, popup and effect UI layers.
 */
using UnityEngine;

public class UIDisplayCanvas : MonoBehaviour
{
    public Transform NormalNode;
    public Transform FixedNode;
    public Transform PopupNode;
    public Transform EffectNode;
}
