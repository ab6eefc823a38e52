/*
 * A UI obstacle that can show as one of two kinds. Setting TypeOfObstacle swaps the sprite, image
 * size and weighted animator layer, then resizes a companion area rectangle to match the image.
 * OnValidate runs the same update in the editor, so inspector changes show at once. Animations
 * play on the layer computed from the type, its enum value plus one: layer 1 for Cream, layer 2
 * for Dummy. BeHit adds a short scale pulse that does not depend on the type.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class FootballObstacle : MonoBehaviour
{
    public enum ObstacleType
    {
        Cream,
        Dummy
    }
    
    private Image image;
    [Header("障碍物sprite")]
    [SerializeField]
    private Sprite[] obstacleSprites;
    [Header("雪糕筒宽高")]
    [SerializeField]
    private Vector2 creamSize;
    [Header("假人宽高")]
    [SerializeField]
    private Vector2 dummySize;
    [Header("障碍区标记")]
    [SerializeField]
    private RectTransform obstacleArea;   
    [Header("障碍类型")]
    [SerializeField]
    private ObstacleType typeOfObstacle;
    /// <summary>
    /// Expected to hold layer 1 for the Cream animations and layer 2 for the Dummy ones, the
    /// indexes the setters weight and the play methods use.
    /// </summary>
    [SerializeField]
    private Animator animator;
    [Header("障碍区高度高于图片高度")]
    [SerializeField]
    private float obstacleAreaHeightOffset = 100f;
    [Header("默认状态动画")]
    [SerializeField]
    private string defaultAnimName = "Default";
    [Header("被击碎动画")]
    [SerializeField]
    private string brokenAnimName = "Break";
    
    public ObstacleType TypeOfObstacle
    {
        get => typeOfObstacle;
        set
        {
            typeOfObstacle = value;
            UpdateObstacleAppearance();
        }
    }

    private void Awake()
    {
        image = GetComponent<Image>();
    }
    public void BeHit()
    {
        transform.DOScale(1.1f, 0.1f).SetEase(Ease.OutSine).OnComplete(()=>
        {
            transform.DOScale(1f, 0.2f).SetEase(Ease.InSine);
        });
    }

    public void SetCreamSprite()
    {
        // With no sprites assigned nothing changes, including the animator layers and the area;
        // the Dummy branch reads index 1, so it needs at least two entries.
        if (obstacleSprites.Length == 0)
        {
            return;
        }
        image.sprite = obstacleSprites[0];
        image.rectTransform.sizeDelta = creamSize;
        animator.SetLayerWeight(1,1);
        animator.SetLayerWeight(2,0);
        SyncObstacleAreaSize();
    }
    public void SetDummySprite()
    {
        if (obstacleSprites.Length == 0)
        {
            return;
        }
        image.sprite = obstacleSprites[1];
        image.rectTransform.sizeDelta = dummySize;
        animator.SetLayerWeight(1,0);
        animator.SetLayerWeight(2,1);
        SyncObstacleAreaSize();
    }

    public void PlayDefaultAnimation()
    {
        animator.Play(defaultAnimName, (int) TypeOfObstacle+1);
    }
    public void PlayBrokenAnimation()
    {
        // The layer index follows the current type, so set the type before playing; an animator in
        // a different state is simply switched.
        animator.Play(brokenAnimName, (int) TypeOfObstacle+1);
    }
    
    private void SyncObstacleAreaSize()
    {
        // The area keeps the image width and is taller by obstacleAreaHeightOffset, so an 80x120
        // cone with offset 100 gives an 80x220 area; it is then moved to the image's world
        // position.
        obstacleArea.sizeDelta = new Vector2(image.rectTransform.sizeDelta.x, image.rectTransform.sizeDelta.y+obstacleAreaHeightOffset);
        obstacleArea.position = image.rectTransform.position;
    }
    
    private void OnValidate()
    {
        // In the editor OnValidate can run without Awake having cached the Image, so it is fetched
        // here when missing.
        if (image == null)
        {
            image = GetComponent<Image>();
        }
        UpdateObstacleAppearance();
    }

    private void UpdateObstacleAppearance()
    {
        switch (typeOfObstacle)
        {
            case ObstacleType.Cream:
                SetCreamSprite();
                break;
            case ObstacleType.Dummy:
                SetDummySprite();
                break;
            default:
                // Only reachable if typeOfObstacle holds a value outside the two enum members.
                throw new ArgumentOutOfRangeException();
        }
    }

    public void Reset()
    {
        
    }
}
