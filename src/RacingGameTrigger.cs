/*
 * A single item on the racing track, of type id. Init picks its sprite and size and sizes its
 * collider to match. When the player's child collider enters it, the id becomes a
 * "RaceGameTriggerItem" message, and pickups also ask to be recycled. Update recycles the item
 * once it falls below the tagged end point. Type 1 items also move down on their own at a random
 * speed while the game is playing.
 */
using UnityEngine;
using UnityEngine.UI;
using SUIFW;

public class RacingGameTrigger : MonoBehaviour
{
    /// <summary>
    /// id区分障碍类型
    /// 1类型障碍的碰撞区域与图片的宽高相同
    /// 0/2类型障碍的碰撞考虑到良性碰撞的可能 碰撞区域分割成了
    /// 0 左中右
    /// 2 左右
    /// </summary>
    public int id;
    /// <summary>
    /// 根据图片的宽高尺寸设置collider区域
    /// </summary>
    public Image img;
    /// <summary>
    /// 判断能否跳跃躲避
    /// </summary>
    public bool canJumpAvoid;
    /// <summary>
    /// 速度
    /// </summary>
    private float speed;
    private Transform endPoint;
    private BoxCollider2D col;
    private void Awake()
    {
        endPoint = GameObject.FindGameObjectWithTag("Point").transform;
        col = GetComponent<BoxCollider2D>();
    }
    public void Init(int id)
    {
        this.id = id;

        // Every item is scaled by 4 and can be avoided by jumping, unless a car sprite is picked
        // below.
        transform.localScale = 4f * Vector3.one;

        canJumpAvoid = true;

        var sequenceLoop = transform.GetComponent<SequenceLoop>();
        if (id == 1)
        {
            sequenceLoop.enabled = true;
            // Type 1 items are animated. n picks one of the sprite sets in the switch, and each
            // set has its own frame count.
            int n = SUIFW.UnityHelper.GetRandom(0, 5);
            int frame = 0;
            string str = "";
            switch (n)
            {
                case 0:
                    str = "OilBarrel"; frame = 7; break;
                case 1:
                case 2:
                case 3:
                case 4:
                    // The car sprites have one frame and cannot be jumped over.
                    str = $"Car0{n}"; frame = 1; canJumpAvoid = false; break;
                case 5:
                    str = "Tires"; frame = 3; break;
            }
            sequenceLoop.RefreshSprites($"RacingGame/Sequence/{str}.png", frame);
            speed = SUIFW.UnityHelper.GetRandom(4, 7);
        }
        else
        {
            sequenceLoop.enabled = false;
        }
        if (id != 1)
        {
            // All types other than 1 use a single sprite at its native size. The collider below
            // takes its size from it.
            img.sprite = GlobalManager.Instance.resourceManager.LoadSprite(IdToSpritePath(id));
            img.SetNativeSize();
        }
        if (id == 3)
        {
            // Decoration is moved to the start of its siblings, so the UI draws it under the other
            // items.
            transform.SetAsFirstSibling();
        }
        // The collider matches the image rect in local units, so it scales along with the ×4
        // transform.
        col.size = new Vector2(img.rectTransform.rect.width, img.rectTransform.rect.height);
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        //调整碰撞器用来检测player是否是当前的碰撞体
        RacingGamePlayer player = collision.gameObject.transform.parent.GetComponent<RacingGamePlayer>();
        if (player != null) //nonnull说明Player撞到了
        {
            //发送碰撞消息
            switch (id)
            {
                case 0:
                case 1:
                    // A jump lets the player pass through 0 and 1 items that allow it. Type 2 is
                    // always collected and then recycled. Types 3 and up send nothing.
                    if (player.isJumping && canJumpAvoid) break;
                    MessageCenter.SendMessage("RaceGameTriggerItem", id);
                    break;
                case 2:
                    MessageCenter.SendMessage("RaceGameTriggerItem", id);
                    MessageCenter.SendMessage("RecycleBarrier", this, true);
                    break;
            }
        }
    }
    private void Update()
    {
        //超出屏幕外的障碍物 直接回收
        if (transform.position.y < endPoint.position.y)
        {
            // This check comes before the isPlaying test, so items still leave the track while the
            // game is not playing.
            MessageCenter.SendMessage("RecycleBarrier", this, true);
        }
        if (!GlobalManager.Instance.miniGameManager.isPlaying)
            return;
        //当前障碍的类型
        if (id == 1)
        {
            //障碍物会有y方向的运动，速度为障碍物自身的速度
            Vector3 offset = Vector3.up * speed * 100 * Time.deltaTime * DataManager.Instance.canvasScale;
            transform.position -= offset;
        }
    }

    /// <summary>
    /// 根据游戏物体的id返回对应的使用图片
    /// </summary>
    private string IdToSpritePath(int id)
    {
        switch (id)
        {
            case 0:
                // Type 0 draws one of two barrier sprites at random. Type 1 sets its sprites in
                // Init and gets null here.
                if (SUIFW.UnityHelper.GetRandom(0, 1) != 0)
                {
                    return "RacingGame/Barrier02.png";
                }
                return "RacingGame/Barrier01.png";
            case 2:
                return "RacingGame/Nitrogen.png";
            case 3:
                // Six decoration sprites to pick from, 0 to 5 (both bounds are included).
                int n = SUIFW.UnityHelper.GetRandom(0, 5);
                return $"RacingGame/Tex_RacingGame_Decoration_{n}.png";
            default:
                return null;
        }
    }
}
