/*
 * Animates the goalkeeper for either team. SetLayer weights in one team's animator layer, and each
 * animation plays on that layer; one frame later the image is resized to its sprite's native size.
 * Save and FailToSave build DOTween sequences that wait, start a left or right dive depending on
 * which side of the keeper the target lies, and move the keeper in anchored space so the chosen
 * hand marker reaches the target. FailToSave first pushes the target outward by failOffset.
 * DelayedSave and MoveKeeperToSavePosition perform a similar dive in world space with
 * transform.position.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GoalKeeper : MonoBehaviour
{
    private Animator animator;
    [Header("动画层索引")]
    [SerializeField]
    private int PortugalLayerIndex, ArgentinaLayerIndex;
    [Header("动画名")]
    [SerializeField]
    private string defaultAnimName = "GoalKeeperDefault", rightSaveAnimName = "RightSave", leftSaveAnimName = "LeftSave",
        flyAwayAnimName = "FlyAway", flyInAnimName = "FlyIn", ShockAnimName = "Shock";
    [Header("扑救失败时与targetPos偏移")]
    [SerializeField]
    private Vector2 failOffset = new Vector2(0,0);
    [Header("扑球动画锁y轴帧数")]
    [SerializeField]
    private int saveAnimLockYFrame = 3;
    [Header("扑球动画总帧数")]
    [SerializeField]
    private int saveAnimTotalFrame = 8;
    [Header("扑球动画地面部分移动距离")]
    [SerializeField]
    private float initialMoveDistance = 100f;
    /// <summary>
    /// Written by SetLayer and read by PlayAnimation to pick the layer; a team matching neither
    /// case leaves the weights unchanged.
    /// </summary>
    public FootballGameMgr.EPlayerTeam currentTeam;
    [Header("救球时手掌位置")]
    [SerializeField]
    private RectTransform leftSavePos, rightSavePos;
    [SerializeField]
    private Image goalkeeperImage;
    
    private void Awake()
    {
        animator = GetComponent<Animator>();
    }

    public void SetLayer(FootballGameMgr.EPlayerTeam team)
    {
        currentTeam = team;
        switch (team)
        {
            case FootballGameMgr.EPlayerTeam.Portugal:
                animator.SetLayerWeight(PortugalLayerIndex, 1);
                animator.SetLayerWeight(ArgentinaLayerIndex, 0);
                break;
            case FootballGameMgr.EPlayerTeam.Argentina:
                animator.SetLayerWeight(PortugalLayerIndex, 0);
                animator.SetLayerWeight(ArgentinaLayerIndex, 1);
                break;
        }
    }
    
    private void PlayAnimation(string animationName)
    {
        // Layer 1 is used only when currentTeam matches neither case below.
        int layerIndex = 1; 
        switch (currentTeam)
        {
            case FootballGameMgr.EPlayerTeam.Portugal:
                layerIndex = PortugalLayerIndex;
                break;
            case FootballGameMgr.EPlayerTeam.Argentina:
                layerIndex = ArgentinaLayerIndex;
                break;
        }

        animator.Play(animationName, layerIndex);
        // The resize waits a frame so the native size comes from the sprite after the animator has
        // applied the new state, not the one shown before Play.
        StartCoroutine(DelayResizeImage());
    }

    private IEnumerator DelayResizeImage()
    {
        yield return null;
        ResizeImageToNative();
    }
    
    private void ResizeImageToNative()
    {
        if(goalkeeperImage!=null)
        {
            goalkeeperImage.SetNativeSize();
        }
    }
    public void PlayDefaultAnimation()
    {
        PlayAnimation(this.defaultAnimName);
    }
    public Sequence Save(Vector2 ballTargetPos, float moveTime, float delayTime = 0f)
    {
        Sequence sequence = DOTween.Sequence();
        Vector2 currentPos = GetComponent<RectTransform>().anchoredPosition;
        // Compared in anchored coordinates: a target left of the keeper picks the left dive and
        // left hand marker, and an equal x goes right.
        if (ballTargetPos.x < currentPos.x)
        {
            sequence.AppendInterval(delayTime).AppendCallback(() => PlayAnimation(leftSaveAnimName)).Append(PrepareSaveSequence(ballTargetPos, moveTime, leftSavePos));
        }
        else
        {
            sequence.AppendInterval(delayTime).AppendCallback(() => PlayAnimation(rightSaveAnimName)).Append(PrepareSaveSequence(ballTargetPos, moveTime, rightSavePos));
        }
        return sequence;
    }
    private IEnumerator DelayedSave(Vector2 ballTargetPos, float moveTime, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        // Unlike Save, this path compares and moves in world space.
        Vector2 keeperPos = transform.position;
        if (ballTargetPos.x < keeperPos.x)
        {
            LeftSave(ballTargetPos, moveTime);
        }
        else
        {
            RightSave(ballTargetPos, moveTime);
        }
    }
    public Sequence FailToSave(Vector2 ballTargetPos, float moveTime, float delayTime = 0f)
    {
        RectTransform currentTransform = GetComponent<RectTransform>();
        Sequence sequence = DOTween.Sequence();
        
        Vector2 currentPos = currentTransform.anchoredPosition;
        // With the keeper at x 0, target x -50 and failOffset (30, 10), direction is -1 and the
        // adjusted target is (-80, y+10), further from the keeper when failOffset.x is positive.
        int direction = ballTargetPos.x < currentPos.x ? -1 : 1;
        Vector2 adjustedTargetPos = new Vector2(ballTargetPos.x + direction * failOffset.x, ballTargetPos.y + failOffset.y);
    
        // Checked again after the shift, because a negative failOffset.x can move the target
        // across the keeper.
        if (adjustedTargetPos.x < currentPos.x)
        {
            sequence.AppendInterval(delayTime).AppendCallback(() => PlayAnimation(leftSaveAnimName)).Append(PrepareSaveSequence(adjustedTargetPos, moveTime, leftSavePos));
        }
        else
        {
            sequence.AppendInterval(delayTime).AppendCallback(() => PlayAnimation(rightSaveAnimName)).Append(PrepareSaveSequence(adjustedTargetPos, moveTime, rightSavePos));
        }

        return sequence;
    }
    

    private Sequence PrepareSaveSequence(Vector2 targetPos, float moveTime, RectTransform savePos)
    {
        RectTransform currentTransform = GetComponent<RectTransform>();
        Vector2 currentPos = currentTransform.anchoredPosition;
        int direction = targetPos.x < currentPos.x ? -1 : 1;
        Vector2 initialPos = currentPos + new Vector2(direction * initialMoveDistance, 0);//初始x坐标往外扩
        // The dive is split by animation frames: the first saveAnimLockYFrame of
        // saveAnimTotalFrame frames are a linear sideways step of initialMoveDistance, and the
        // rest eases toward offset. moveTime 0.8 with 3 of 8 frames gives 0.3 s on the ground and
        // 0.5 s in the air.
        float groundMoveTime = (float)saveAnimLockYFrame / saveAnimTotalFrame * moveTime;
        float skyMoveTime = moveTime - groundMoveTime;
        // The keeper position that puts the hand on the target, taking savePos.localPosition as
        // the hand's offset from the keeper.
        Vector2 offset = targetPos - (Vector2)savePos.localPosition;
        Sequence sequence = DOTween.Sequence();
        sequence.Append(currentTransform.DOAnchorPos(initialPos, groundMoveTime).SetEase(Ease.Linear)).Append(currentTransform.DOAnchorPos(offset, skyMoveTime).SetEase(Ease.InQuad));
        // When the target sits above the hand marker's anchored y, a third tween of equal air time
        // carries the keeper to middlePos at its starting height.
        if (targetPos.y > savePos.anchoredPosition.y)
        {
            // Together these give (3·target.x − hand.x)/2; target 100 and hand 40 gives (200 − 40
            // + 100)/2 = 130.
            float middleX = 2 * targetPos.x - savePos.anchoredPosition.x;
            middleX = (middleX + targetPos.x) / 2;
            Vector2 middlePos = new Vector2(middleX, currentPos.y);
            sequence.Append(currentTransform.DOAnchorPos(middlePos, skyMoveTime).SetEase(Ease.OutQuad));
        }
        return sequence;
    }
    private void LeftSave(Vector2 ballTargetPos, float moveTime)
    {
        PlayAnimation(leftSaveAnimName);
        MoveKeeperToSavePosition(ballTargetPos, leftSavePos, moveTime);
    }

    private void RightSave(Vector2 ballTargetPos, float moveTime)
    {
        PlayAnimation(rightSaveAnimName);
        MoveKeeperToSavePosition(ballTargetPos, rightSavePos, moveTime);
    }

    private void MoveKeeperToSavePosition(Vector2 ballTargetPos, RectTransform savePos, float moveTime)
    {
        Vector2 currentPos = transform.position; 
        int direction = ballTargetPos.x < currentPos.x ? -1 : 1;
        Vector2 initialPos = currentPos + new Vector2(direction * initialMoveDistance, 0);//初始x坐标往外扩
        float groundMoveTime = (float)saveAnimLockYFrame / saveAnimTotalFrame * moveTime;
        float skyMoveTime = moveTime - groundMoveTime;
        // World-space destination: the keeper's position shifted by the gap from the hand marker
        // to the ball target.
        Vector2 offset = currentPos + (ballTargetPos - new Vector2(savePos.position.x, savePos.position.y));
        Sequence sequence = DOTween.Sequence();
        sequence.Append(transform.DOMove(initialPos, groundMoveTime).SetEase(Ease.Linear)).Append(transform.DOMove(offset, skyMoveTime).SetEase(Ease.InQuad));
        
        if (ballTargetPos.y > savePos.transform.position.y)
        {
            float middleX = 2 * ballTargetPos.x - savePos.position.x;
            // Lerp at 0.5 is the midpoint, the same arithmetic as in PrepareSaveSequence.
            middleX = Mathf.Lerp(ballTargetPos.x, middleX, 0.5f);
            Vector2 middlePos = new Vector2(middleX, currentPos.y);
            sequence.Append(transform.DOMove(middlePos, skyMoveTime).SetEase(Ease.OutQuad));
        }
        
    }
    
    public void PlayFlyAwayAnimation()
    {
        PlayAnimation(flyAwayAnimName);
    }
    
    public void PlayFlyInAnimation()
    {
        PlayAnimation(flyInAnimName);
    }

    public void PlayShockAnimation()
    {
        PlayAnimation(ShockAnimName);
    }
    
    public void SetImageUnenabled()
    {
        goalkeeperImage.enabled = false;
    }
    
    public void SetImageEnabled()
    {
        goalkeeperImage.enabled = true;
    }

    public void Reset()
    {
        
    }
}
