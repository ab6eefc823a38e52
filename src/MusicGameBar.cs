/*
 * Scrolls two equal-width images left without end to form a continuous strip. They start side by
 * side, and whenever one has moved a full width past the origin, it is placed right after the
 * other.
 */
using UnityEngine;
using UnityEngine.UI;

public class MusicGameBar : MonoBehaviour
{
    [Header("滚动条Image")]
    [SerializeField] private Image barImage;
    [Header("iamge向左流动速度")]
    [SerializeField] private float leftFlowSpeed = 300;

    private float imageWidth;
    public bool isMagnificent = false;
    [Header("向左流动image1")]
    [SerializeField] private Image leftFlowImage1;
    [Header("向左流动image2")]
    [SerializeField] private Image leftFlowImage2;
    private Material material;
    private static readonly int blendProperty = Shader.PropertyToID("_Blend");
    private static readonly int targetTextureProperty = Shader.PropertyToID("_TargetTex");

    private void Awake()
    {
        // Both images are taken to have image1's width.
        imageWidth = leftFlowImage1.rectTransform.rect.width;
        ResetPosition();
    }

    private void Update()
    {
        MoveImages();
    }

    private void ResetPosition()
    {
        leftFlowImage1.rectTransform.anchoredPosition = new Vector2(0f, 0f);
        // Image2 starts exactly one width to the right, so the strip has no gap.
        leftFlowImage2.rectTransform.anchoredPosition = new Vector2(imageWidth, 0f);
    }

    private void MoveImages()
    {
        // Move the images to the left
        leftFlowImage1.rectTransform.anchoredPosition += Vector2.left * leftFlowSpeed * Time.deltaTime;
        leftFlowImage2.rectTransform.anchoredPosition += Vector2.left * leftFlowSpeed * Time.deltaTime;

        // Check if an image has gone fully off-screen and reset its position
        if (leftFlowImage1.rectTransform.anchoredPosition.x <= -imageWidth)
        {
            leftFlowImage1.rectTransform.anchoredPosition = new Vector2(
                leftFlowImage2.rectTransform.anchoredPosition.x + imageWidth, 0f);
        }

        // Checked after image1 may have been moved, and it uses image1's new position, so the two
        // images stay one width apart.
        if (leftFlowImage2.rectTransform.anchoredPosition.x <= -imageWidth)
        {
            leftFlowImage2.rectTransform.anchoredPosition = new Vector2(
                leftFlowImage1.rectTransform.anchoredPosition.x + imageWidth, 0f);
        }
    }

    public void TurnToMagnificent()
    {
    }

    public void TurnToNormal()
    {
    }
}
