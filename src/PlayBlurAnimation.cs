using UnityEngine;

/// <summary>
/// The value is pushed to the shared material every frame so that an animated blurSize reaches the
/// shader.
/// </summary>
public class PlayBlurAnimation : MonoBehaviour
{
    public Material material;

    public float blurSize;

    // Update is called once per frame
    void Update()
    {
        material.SetFloat("_BlurSize", blurSize);
    }
}
