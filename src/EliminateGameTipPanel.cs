/*
 * MonoBehaviour with empty Start and Update bodies, adding no behavior.
 */
using UnityEngine;

public class EliminateGameTipPanel : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }
}
