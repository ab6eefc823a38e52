/*
 * Animates the basketball UI image along Bezier paths with DOTween and manages the on-screen aim
 * indicators. Two radial-fill images show the allowed angle range and a narrower perfect range.
 * Every frame while the perfect image is shown, the perfect range slides back and forth inside the
 * allowed range, and IsPointInPerfectAngleArea tests directions against its current spot. Paths
 * are sampled into short linear tweens chained in a sequence. Awake must cache rectTransform
 * before Reset or the two-argument path overload is used.
 */
using System;
using DG.Tweening;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Ease = DG.Tweening.Ease;
using Quaternion = UnityEngine.Quaternion;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;

public class BasketballController : MonoBehaviour
{
    /// <summary>
    /// Only the first MoveBasketballBezier call stores its sequence here; later calls build and
    /// return new sequences and leave this one in place, so the Sequence property keeps returning
    /// the first.
    /// </summary>
    private Sequence _sequence;

    public Sequence Sequence
    {
        get
        {
            return _sequence;
        }
    }
    
    [Header("篮球飞入动画ease")]
    [SerializeField]
    private Ease ballFlyInEase=Ease.InQuad;
    [Header("用于显示的扇形半径")]
    [SerializeField]
    private float radius = 5f;

    [Header("篮球Image")]
    [SerializeField]
    private Image basketballImage;

    [Header("角度边界1")]
    [SerializeField]
    private float angleBoundaryStart=30;
    [Header("角度边界2")]
    [SerializeField]
    private float angleBoundaryEnd=60;

    /// <summary>
    /// 总的角度范围中完美的角度范围
    /// </summary>
    [Header("完美角度边界1")]
    [SerializeField]
    private float perfectAngleBoundaryStart = 45;
    [Header("完美角度边界2")]
    [SerializeField]
    private float perfectAngleBoundaryEnd = 55;

    /// <summary>
    /// Live perfect-range bounds in degrees, read by IsPointInPerfectAngleArea; they stay 0 until
    /// Start copies the inspector values, then ShiftPerfectAngle rewrites them each frame.
    /// </summary>
    private float curPerfectAngleBoundaryStart;
    private float curPerfectAngleBoundaryEnd;
    
    [Header("角度边界线指示")]
    [SerializeField]
    private Image angleCircle;
    [Header("完美角度边界线指示")]
    [SerializeField]
    private Image perfectAngleCircle;
    [Header("箭头")]
    [SerializeField]
    private Image arrow;

    //测试用控制点
    public RectTransform[] testControlPoints;
    
    
    [Header("篮球飞到篮筐时的scale")]
    public float basketballShootEndScale=0.6f;
    
    

    //用于投球动画的RectTransform
    [HideInInspector]
    public RectTransform rectTransform;

    [Header("完美角度滑动速度")]
    [SerializeField]
    private float perfectAngleMoveSpeed = 40;
    private bool isMovingPositive = true;   

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
    }

    private void Start()
    {
        // 角度指示
        SetupAngleIndicator(angleCircle, angleBoundaryStart, angleBoundaryEnd);
        SetupAngleIndicator(perfectAngleCircle, perfectAngleBoundaryStart, perfectAngleBoundaryEnd);
        curPerfectAngleBoundaryEnd = perfectAngleBoundaryEnd;
        curPerfectAngleBoundaryStart = perfectAngleBoundaryStart;
    }

    private void Update()
    {
        // The slide runs only while the perfect image is enabled and active, so
        // SetAngleCircleVisible(false) freezes the range where it is and the hit test keeps using
        // that spot.
        if(perfectAngleCircle.enabled && perfectAngleCircle.gameObject.activeInHierarchy)
            ShiftPerfectAngle();
    }


    // leagacy 指箭头
    public void SetArrowPointTo(Vector2 targetPosition)
    {
        Vector2 direction = targetPosition;
        // targetPosition is read as a direction from the arrow's pivot; SignedAngle gives degrees
        // counterclockwise from +x in -180..180, e.g. (0, 1) gives 90, which the clamp turns into
        // 60 with the default bounds.
        float angle = Vector2.SignedAngle(Vector2.right, direction);

        angle = Mathf.Clamp(angle, angleBoundaryStart, angleBoundaryEnd);

        arrow.rectTransform.localEulerAngles = new Vector3(0, 0, angle);
        arrow.rectTransform.localPosition = new Vector2(0, 0);
    }

    // 设置角度圆圈可见性
    public void SetAngleCircleVisible(bool visible)
    {
        arrow.enabled = visible;
        angleCircle.enabled = visible;
        perfectAngleCircle.enabled = visible;
    }
    
    // 设置球可见性
    public void SetBasketballVisible(bool visible)
    {
        basketballImage.enabled = visible;
    }
    

    // 指示用的indicator
    private void SetupAngleIndicator(Image image, float startAngle, float endAngle)
    {
        // 确保图像的fillMethod为Radial
        image.type = Image.Type.Filled;
        // Radial360 from the right edge makes fillAmount a wedge of width/360, e.g. 30 to 60
        // degrees gives 30/360 ≈ 0.083; Abs makes the order of the two bounds irrelevant to the
        // width.
        image.fillMethod = Image.FillMethod.Radial360;
        image.fillOrigin = (int)Image.Origin360.Right;

        // 计算并确保正角度
        float positiveAngle=Mathf.Abs(endAngle-startAngle); 
        
        // 计算并设置填充量
        float fillAmount = positiveAngle / 360f;
        image.fillAmount = fillAmount;

        // 设置旋转角度
        
        float rotationAngle = endAngle;
        // Rotating by endAngle puts the fill origin at endAngle; with the image filling clockwise,
        // the wedge then reaches back to startAngle.
        image.rectTransform.localEulerAngles = new Vector3(0, 0, rotationAngle );
    }
    
    


    /// <summary>
    /// The ball jumps to startPosition at once, even when a delay is given; the curve is sampled at
    /// 50 points and each of the 49 gaps becomes a linear tween of duration/49, e.g. 1 s gives
    /// about 0.0204 s per step, so speed along the path follows how far apart the samples fall.
    /// </summary>
    public Sequence MoveBasketballBezier(Vector2 startPosition,Vector2 targetPosition, Vector2[] controlPoints, float duration, float delay = 0)
    {
        Sequence sequence;
        if (_sequence != null)
            sequence = DOTween.Sequence();
        else
        {
            _sequence = DOTween.Sequence();
            sequence = _sequence;
        }
        // Calculate Bezier points dynamically based on targetPosition
        RectTransform rectTransform = GetComponent<RectTransform>();
        rectTransform.anchoredPosition = startPosition;
        // 计算贝塞尔点
        Vector2[] bezierPoints = CalculateBezierPoints(startPosition, targetPosition, controlPoints, 50);
        
        
        // 分段移动
        for (int i = 0; i < bezierPoints.Length - 1; i++)
        {
            Vector2 startPos = bezierPoints[i];
            Vector2 endPos = bezierPoints[i + 1];
            float segmentDuration = duration / (bezierPoints.Length - 1);
            sequence.Append(rectTransform.DOAnchorPos(endPos, segmentDuration).SetEase(Ease.Linear));
        }
        
        
        sequence.Play().SetDelay(delay);
        return sequence;
    }

    public Sequence MoveBasketballBezier(Vector2 targetPosition, Vector2[] controlPoints, float duration)
    {
        // Starts from wherever the ball is now, using the rectTransform cached in Awake.
        return MoveBasketballBezier(rectTransform.anchoredPosition, targetPosition, controlPoints, duration);
    }
    

    private Vector2[] CalculateBezierPoints(Vector2 start, Vector2 end, Vector2[] controlPoints, int pointsCount)
    {
        // 使用贝塞尔曲线的控制点来生成中间点
        Vector2[] bezierPoints = new Vector2[pointsCount];
        
        for (int i = 0; i < pointsCount; i++)
        {
            // t runs from 0 to 1 inclusive, so the first sample equals start and the last equals
            // end; with 50 points, i = 25 gives t ≈ 0.51. pointsCount must be at least 2, since 1
            // makes t 0/0.
            float t = (float)i / (pointsCount - 1);
            bezierPoints[i] = CalculateBezierPoint(t, start, end, controlPoints);
        }
        
        return bezierPoints;
    }

    /// <summary>
    /// Bernstein form whose degree is one more than the number of control points; only 1 to 4
    /// control points are handled, and any other count returns Vector2.zero for every t, sending
    /// the ball to the anchor origin.
    /// </summary>
    private Vector2 CalculateBezierPoint(float t, Vector2 start, Vector2 end, Vector2[] controlPoints)
    {
        // 贝塞尔曲线公式（支持三次贝塞尔曲线）
        if (controlPoints.Length == 1)
        {
            // 二阶贝塞尔曲线
            return (1 - t) * (1 - t) * start + 2 * (1 - t) * t * controlPoints[0] + t * t * end;
        }
        else if (controlPoints.Length == 2)
        {
            // 三阶贝塞尔曲线
            return Mathf.Pow(1 - t, 3) * start + 3 * Mathf.Pow(1 - t, 2) * t * controlPoints[0] + 3 * (1 - t) * Mathf.Pow(t, 2) * controlPoints[1] + Mathf.Pow(t, 3) * end;
        }
        else if (controlPoints.Length == 3)
        {
            // 四阶贝塞尔曲线
            return Mathf.Pow(1 - t, 4) * start + 4 * Mathf.Pow(1 - t, 3) * t * controlPoints[0] + 6 * Mathf.Pow(1 - t, 2) * Mathf.Pow(t, 2) * controlPoints[1] + 4 * (1 - t) * Mathf.Pow(t, 3) * controlPoints[2] + Mathf.Pow(t, 4) * end;
        }
        else if(controlPoints.Length==4)
        {
            // 五阶贝塞尔曲线
            return Mathf.Pow(1 - t, 5) * start + 5*Mathf.Pow(1 - t, 4) * t * controlPoints[0] + 10* Mathf.Pow(1 - t,3) * Mathf.Pow(t, 2) * controlPoints[1]+ 10 * Mathf.Pow(1 - t, 2) * Mathf.Pow(t, 3) * controlPoints[2] + 5 * (1 - t) * Mathf.Pow(t, 4) * controlPoints[3] + Mathf.Pow(t, 5) * end;
        }
        else
        {
            return Vector2.zero;
        }
    }
    
    
    
    /// <summary>
    /// point is a direction from this object; the angle is signed counterclockwise from this
    /// object's own right axis, unlike SetArrowPointTo's fixed Vector2.right, so rotating the
    /// object shifts the result. Both bounds are inclusive, e.g. with 45..55 a direction at exactly
    /// 55 degrees counts.
    /// </summary>
    public bool IsPointInPerfectAngleArea(Vector2 point)
    {
        Vector2 direction = point;
        float angle = Vector2.SignedAngle((Vector2)transform.right, direction);

        return angle >= curPerfectAngleBoundaryStart && angle <= curPerfectAngleBoundaryEnd;
    }

    private void OnDrawGizmos()
    {
        DrawAngleArea();
        DrawPerfectAngleArea();
        DrawBezierCurveWithGizmos();
    }

    // 这个是legacy方法 揭示使用mask和image进行绘制
    private void DrawAngleArea()
    {
        DrawArc(angleBoundaryStart, angleBoundaryEnd, Color.red);
    }

    private void DrawPerfectAngleArea()
    {
        DrawArc(perfectAngleBoundaryStart, perfectAngleBoundaryEnd, Color.green);
    }


    private void DrawArc(float startAngle, float endAngle, Color color)
    {
        Vector3 start = transform.right;
        Vector3 forward = transform.position;
    }


    
    // 测试使用 直接绘制测试使用的贝塞尔曲线
    public void DrawBezierCurveWithGizmos()
    {
        // 如果控制点少于两个，则不绘制曲线
        if (testControlPoints == null || testControlPoints.Length < 2)
            return;

        // 获取控制点的世界坐标
        Vector2[] controlPoints = testControlPoints.Select(p => (Vector2)p.position).ToArray();

        // 计算贝塞尔曲线点
        Vector2[] bezierPoints = CalculateBezierPoints(controlPoints[0], controlPoints[controlPoints.Length - 1], controlPoints.Skip(1).Take(controlPoints.Length - 2).ToArray(), 100);
        
        // 设置绘制颜色
        Gizmos.color = Color.green;

        // 绘制曲线
        for (int i = 1; i < bezierPoints.Length; i++)
        {
            // Test points are world positions: the first is the start, the last the end, the ones
            // between are controls, so 3 to 6 points give a curve and exactly 2 leave no controls,
            // making every sample Vector2.zero.
            Gizmos.DrawLine(new Vector3(bezierPoints[i - 1].x, bezierPoints[i - 1].y, 0),
                new Vector3(bezierPoints[i].x, bezierPoints[i].y, 0));
        }
    }

    
 
    /// <summary>
    /// Worked step at speed 40 and 0.02 s per frame: shift is 0.8, so 45..55 becomes 45.8..55.8;
    /// when the end would pass angleBoundaryEnd 60, the range is pinned to 50..60 and the direction
    /// reverses, keeping its width of 10.
    /// </summary>
    private void ShiftPerfectAngle()
    {
        // 计算移动距离
        float shift = perfectAngleMoveSpeed * Time.deltaTime * (isMovingPositive ? 1 : -1);

        // The base fields are overwritten by UpdatePerfectAngleArea each frame, so adding one
        // frame's shift to them accumulates into continuous movement.
        curPerfectAngleBoundaryStart = perfectAngleBoundaryStart + shift;
        curPerfectAngleBoundaryEnd = perfectAngleBoundaryEnd + shift;
        
        // 检查是否需要反向
        if (curPerfectAngleBoundaryEnd > angleBoundaryEnd)
        {
            curPerfectAngleBoundaryStart = angleBoundaryEnd - (perfectAngleBoundaryEnd - perfectAngleBoundaryStart);
            curPerfectAngleBoundaryEnd = angleBoundaryEnd;
            isMovingPositive = false;  // 切换方向
        }
        else if (curPerfectAngleBoundaryStart < angleBoundaryStart)
        {
            curPerfectAngleBoundaryEnd = angleBoundaryStart + (perfectAngleBoundaryEnd - perfectAngleBoundaryStart);
            curPerfectAngleBoundaryStart = angleBoundaryStart;
            isMovingPositive = true;  // 切换方向
        }

        // 更新角度区域
        UpdatePerfectAngleArea(curPerfectAngleBoundaryStart, curPerfectAngleBoundaryEnd);
    }

    private void UpdatePerfectAngleArea(float startAngle, float endAngle)
    {
        // Writes back into the serialized fields, so at runtime they hold the current position
        // rather than the configured one, and the indicator image is redrawn to match.
        perfectAngleBoundaryStart = startAngle;
        perfectAngleBoundaryEnd = endAngle;
        SetupAngleIndicator(perfectAngleCircle, startAngle, endAngle);
    }

    public void SetVisible(bool visible)
    {
        basketballImage.enabled = visible;
    }

    public void Reset()
    {
        // Puts the ball at anchored (3000, 0), restores unit scale and shows its image again;
        // depends on rectTransform from Awake.
        rectTransform.anchoredPosition = new Vector2(3000, 0);
        transform.localScale = Vector3.one;
        SetVisible(true);
    }
}
