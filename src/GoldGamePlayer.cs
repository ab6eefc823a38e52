/*
 * Moves the catcher left and right from the Horizontal input axis, clamped between two bound
 * transforms, and only while the mini game is running and not paused. It mirrors the sprite to
 * face the direction of travel. When a FallObjectItem enters its trigger, it has the manager
 * recycle the item through the RecycleFallObject message. Then, by the item's trigger type, it
 * reports points, extra time or the end of the game, shows an effect under effectTrans and plays a
 * sound.
 */
using UnityEngine;

public class GoldGamePlayer : MonoBehaviour
{
    public enum State
    {
        Idle,
        Move
    }

    /// <summary>
    /// A negative x scale mirrors the sprite for leftward movement; both vectors keep the magnitude
    /// 6.
    /// </summary>
    private readonly Vector3 flipScale = new Vector3(-6, 6, 1);
    private readonly Vector3 normalScale = new Vector3(6, 6, 1);


    private SequenceLoop ani;

    public Transform effectTrans;
    public Transform leftBounds;
    public Transform rightBounds;


    public float moveSpeed = 2f;

    [SerializeField] private State _state;

    /// <summary>
    /// The setter drives the SequenceLoop animation. Update assigns it every frame, so Play or Stop
    /// is called each frame, not only on a change.
    /// </summary>
    public State _State
    {
        set
        {
            _state = value;
            switch (_state)
            {
                case State.Idle:
                    ani.Stop();
                    break;
                case State.Move:
                    ani.Play();
                    break;
            }
        }

        get => _state;
    }

    private void Awake()
    {
        ani = transform.GetComponent<SequenceLoop>();
    }

    private void Update()
    {
        // Called before the playing and pause check, so it runs even while the game is stopped.
        MediaPlayerManager.Instance.MiniGamePlayCheck();
        if (!GlobalManager.Instance.miniGameManager.isPlaying ||
            GlobalManager.Instance.miniGameManager.isPauseGameGlobal) return;
        var horizontal = Input.GetAxis("Horizontal");
        if (horizontal != 0)
        {
            _State = State.Move;
            // Example: horizontal 1, moveSpeed 2, canvasScale 1 and a 0.02 s frame move the player
            // 0.04 units.
            var horizontalMove = horizontal * moveSpeed * DataManager.Instance.canvasScale * Time.deltaTime;
            var newPosX = transform.position.x + horizontalMove;

            // Clamps only x to the bound transforms, so the player cannot leave the play area.
            if (newPosX < leftBounds.position.x)
            {
                newPosX = leftBounds.position.x;
            }
            else if (newPosX > rightBounds.position.x)
            {
                newPosX = rightBounds.position.x;
            }

            transform.position = new Vector3(newPosX, transform.position.y, transform.position.z);

            if (horizontal < 0)
            {
                transform.localScale = flipScale;
            }
            else
            {
                transform.localScale = normalScale;
            }
        }
        else
        {
            // Scale is left as is here, so the player keeps facing its last direction.
            _State = State.Idle;
        }
    }


    public void OnTriggerEnter2D(Collider2D collision)
    {
        var pack = collision.GetComponent<FallObjectItem>();
        if (pack != null)
        {
            // Sent first so that GoldGameManager returns the item to its pool and hides it, then
            // the catch is applied.
            MessageCenter.SendMessage("RecycleFallObject", pack);
            string sfxPath = "";
            switch (pack.triggerType)
            {
                case TriggerType.AddPoint:
                    sfxPath = "Sound_Game_Gold_Coin";
                    MessageCenter.SendMessage("GoldGameAddPoint", pack.addCount);
                    var effectCoin = GlobalManager.Instance.effectManager.CreateSequenceEffect(1005, effectTrans.position);
                    effectCoin.transform.parent = effectTrans;
                    break;
                case TriggerType.AddTime:
                    sfxPath = "Sound_Game_Gold_Clock";
                    MessageCenter.SendMessage("GoldGameAddTime", pack.addCount);
                    var effectClock = GlobalManager.Instance.effectManager.CreateSequenceEffect(1005, effectTrans.position);
                    effectClock.transform.parent = effectTrans;
                    break;
                case TriggerType.EndGame:
                    sfxPath = "Sound_Game_Gold_Bomb";
                    // GoldGameManager.GameOver listens for this message; it cancels pending spawns
                    // and recycles all falling objects.
                    MessageCenter.SendMessage("OnGameEnd", GameEndType.EventTrigger);
                    var effectBomb = GlobalManager.Instance.effectManager.CreateSequenceEffect(1006, effectTrans.position);
                    effectBomb.transform.parent = effectTrans;
                    break;
            }

            // The clip path is built from the GameConst template with the game name and the chosen
            // sound name.
            AudioManager.Instance.PlaySFX
                (GlobalManager.Instance.resourceManager.LoadAudioClip(string.Format(GameConst.MiniGameAudio_ResPath, "Gold", sfxPath)));
        }
    }
}
