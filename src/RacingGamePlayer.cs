/*
 * Controls the player's vehicle in the racing mini game. It moves between three lanes, jumps, and
 * sets a speed that comes from timed buff and debuff states. Item hits come in as
 * "RaceGameTriggerItem" messages, which are subscribed while the object is enabled. They set the
 * timers, and UpdateSpeed turns the timers into Speed each frame. The Speed setter turns the
 * speedometer needle and switches the effect objects on and off.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using SUIFW;

public class RacingGamePlayer : MonoBehaviour
{
    /// <summary>
    /// The format arguments are the car name and the animation state. For example, V4 and Normal
    /// give RacingGame/Sequence/V4_Normal.png.
    /// </summary>
    public string prefixPath = "RacingGame/Sequence/{0}_{1}.png";
    public List<Transform> posPointList = new List<Transform>();
    private string curCar = "V4";
    private float speed;
    public Transform speedPointer;
    public bool isJumping;
    private int posIndex;
    private bool hadBuff;
    private bool hadDebuff;
    private int buffCount;
    private SequenceLoop sequenceLoop;
    [Header("特效")]
    public GameObject accelerateEffect;
    public GameObject decelerateEffect;
    public GameObject hitEffect;

    /// <summary>
    /// ui组件旋转
    /// 速度图标
    /// </summary>
    public float Speed
    {
        get => speed;
        set
        {
            if (speed != value)
            {
                // The needle turns 20 degrees per unit of speed, clockwise. Speed 8 sits at -160
                // degrees. Each change tweens the needle from the old angle to the new one over 1
                // s.
                float from = speed * 20;
                float to = value * 20;
                speedPointer.DOLocalRotate(new Vector3(0, 0, -to), 1, RotateMode.FastBeyond360).From(new Vector3(0, 0, -from), true, false);
                speed = value;
                //特效
                if (speed > 8)
                {
                    accelerateEffect.SetActive(true);
                    decelerateEffect.SetActive(false);
                }
                else if (speed != 0 && speed < 8)
                {
                    accelerateEffect.SetActive(false);
                    decelerateEffect.SetActive(true);
                }
                else
                {
                    accelerateEffect.SetActive(false);
                    decelerateEffect.SetActive(false);
                }
            }
        }
    }

    public string CurCar
    {
        get => curCar; set
        {
            curCar = value;
            if (sequenceLoop == null)
            {
                sequenceLoop = transform.GetComponentInChildren<SequenceLoop>();
            }
            // The sprite sequence is looked up on first use, and the new car's Normal loop is
            // shown right away.
            sequenceLoop.RefreshSprites(string.Format(prefixPath, CurCar, "Normal"), 1, true);
        }
    }

    public int PosIndex
    {
        get => posIndex;
        set
        {
            // Lane index -1 to 1 maps to posPointList entries 0 to 2. The list must hold at least
            // three points.
            if (value != posIndex)
            {
                transform.DOMove(posPointList[value + 1].position, 0.5f);
                posIndex = value;
            }
        }
    }

    public void OnEnable()
    {
        MessageCenter.AddMsgListener("RaceGameTriggerItem", OnTriggerItem);
        buffTimer = 0;
        debuffTimer = 0;
        buffCount = 0;
        Speed = 0;
        posIndex = 0;
        // The backing field is reset directly and the player is snapped to the middle point with a
        // zero-length tween, with no lane change animation.
        transform.DOMove(posPointList[1].position, 0);
    }

    public void OnDisable()
    {
        MessageCenter.RemoveMsgListener("RaceGameTriggerItem", OnTriggerItem);
    }

    private void Update()
    {
        if (!GlobalManager.Instance.miniGameManager.isPlaying)
            return;

        UpdateSpeed();
        // 按两键不冲突
        if (Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow))
        {
            // Each key is checked on its own. If A and D are both pressed in one frame, the move
            // left is applied and then the move right, so the player ends back where it started.
            PosIndex = Mathf.Clamp(posIndex - 1, -1, 1);
        }
        if (Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow))
        {
            PosIndex = Mathf.Clamp(posIndex + 1, -1, 1);
        }
        if (!isJumping)
        {
            if (Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow))
            {
                StartJump();
            }
        }
    }

    private float buffTimer;
    private float debuffTimer;

    private void UpdateSpeed()
    {
        if (buffTimer > 0)
        {
            buffTimer -= Time.deltaTime;
            hadBuff = true;
        }
        else
        {
            //buff倒计时计满了，buffcount归零
            hadBuff = false;
            buffCount = 0;
        }

        if (debuffTimer > 0)
        {
            debuffTimer -= Time.deltaTime;
            hadDebuff = true;
        }
        else
        {
            hadDebuff = false;
        }
        // The base speed is 8. Each stacked buff adds 2, and a debuff takes off 4. For example, 2
        // buffs give 12, a debuff alone gives 4, and 1 buff during a debuff gives 6.
        Speed = 8 + (hadBuff ? 2 * buffCount : 0) + (hadDebuff ? -4 : 0);
    }

    private void StartJump()
    {
        isJumping = true;
        if (sequenceLoop == null)
        {
            sequenceLoop = transform.GetComponentInChildren<SequenceLoop>();
        }
        sequenceLoop.RefreshSprites(string.Format(prefixPath, CurCar, "Jump"), 13, false);
        AudioManager.Instance.PlaySFX(GlobalManager.Instance.resourceManager.LoadAudioClip(
                        string.Format(GameConst.MiniGameAudio_ResPath, "Racing", "Sound_Game_Bike_Jump")));

        // After 0.5 s the jump ends: isJumping is cleared so another jump can start, and the
        // Normal loop comes back.
        CTimeTickMgr.Inst.PushTicker(0.5f, (p) =>
        {
            isJumping = false;
            sequenceLoop.RefreshSprites(string.Format(prefixPath, CurCar, "Normal"), 1, true);
        });
    }

    private void OnTriggerItem(object[] obj)
    {
        int id = (int)obj[0];
        if (id == 0 || id == 1)
        {
            // Hitting an obstacle wipes out any buff and starts a 3 s slowdown.
            buffTimer = 0;
            buffCount = 0;
            debuffTimer = 3;
            hitEffect.gameObject.SetActive(true);
            AudioManager.Instance.PlaySFX(GlobalManager.Instance.resourceManager.LoadAudioClip(
                 string.Format(GameConst.MiniGameAudio_ResPath, "Racing", "Sound_Game_Bike_Strike")));

        }
        else if (id == 2)
        {
            buffTimer = 3;
            // Each pickup restarts the 3 s buff timer and adds a stack, up to 3. A fourth pickup
            // counts 4, which is clamped back to 3. The stacks reset once the timer runs out in
            // UpdateSpeed.
            buffCount = Mathf.Clamp(++buffCount, 0, 3);
            AudioManager.Instance.PlaySFX(GlobalManager.Instance.resourceManager.LoadAudioClip(
                 string.Format(GameConst.MiniGameAudio_ResPath, "Racing", "Sound_Game_Bike_Pick")));
        }
    }
}
