/*
 * Keeps the object alive across scene loads from its first Start on.
 */
using UnityEngine;

public class DonotDestroy : MonoBehaviour
{
    void Start()
    {
        DontDestroyOnLoad(this);
    }
}
