using DG.Tweening;
using UnityEngine;
/// <summary>
/// Holds no state or behaviour, because Start and Update are empty.
/// </summary>
public class PlayerUnit : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
