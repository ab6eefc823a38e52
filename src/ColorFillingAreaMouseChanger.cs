/*
 * Paints into a RawImage with a brush shader while the pointer is over this UI element, then
 * measures how much of two alpha masks has been covered. Two render textures sized to maskTexture
 * form a ping-pong pair: each painting frame blits the previous result through coloringMaterial
 * into the other buffer and shows that buffer. The pointer's screen position is mapped to a 0..1
 * UV. That UV is sampled against both masks to decide whether brushing is allowed, and it is also
 * passed to the shader as the brush centre. OnEnable must run before painting, scoring or
 * ResetTexture, because it creates the buffers, the mask pixel counts and the blank texture.
 */
using SUIFW;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ColorFillingAreaMouseChanger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [Header("蒙版纹理（指甲区域）")]  //不带有任何变化的，作为判定准则
    public Texture2D maskTexture;
    [Header("蒙版纹理（脚面区域）")]
    public Texture2D ngMaskTexture;
    /// <summary>
    /// Counts of mask pixels with alpha above 0.5, filled by CalculateMaskTextureOpaquePixelCount
    /// and used as denominators in CalculateColorPercentage.
    /// </summary>
    private int maskTextureOpaquePixelCount; // 非透明像素总数
    private int ngMaskTextureOpaquePixelCount; // 非透明像素总数
    [Header("着色材质")]
    public Material coloringMaterial;
    [Header("当前相机(如果是Overlay模式，可以不用设置)")]
    private Camera currentCamera;
    /// <summary>
    /// Fetched from UIManager on first read and cached, so the serialized field only matters if
    /// something assigns it before then.
    /// </summary>
    public Camera CurrentCamera
    {
        get
        {
            if (currentCamera == null)
            {
                currentCamera = UIManager.Instance.UICameraNode;
            }
            return currentCamera;
        }
    }
    [Header("涂色图层(RawImage即可)")]
    [SerializeField] private RawImage displayRawImage;//原来的Image会自动设定为精灵贴图，无法双缓冲
    private RectTransform rectTransform;

    [Header("笔刷")]
    [SerializeField] private Color brushColor;
    [SerializeField, Range(0f, 1f)] private float brushSize = 0.1f;
    [Header("笔刷类型 0:方 1:圆")]
    [SerializeField] private int brushType;
    [Header("状态标记")]
    [SerializeField] private bool isInSprite = false;
    [HideInInspector]
    public bool IsPointerOnColorArea
    {
        get => isPointerOnColorArea;
        // The event fires only on a real change, so listeners get one call per entry into or exit
        // from the paintable area rather than one per frame.
        private set
        {
            if (isPointerOnColorArea != value)
            {
                isPointerOnColorArea = value;
                OnPointerColorAreaChange?.Invoke(isPointerOnColorArea);
            }
        }
    }
    [SerializeField] private bool isPointerOnColorArea = false;
    public System.Action<bool> OnPointerColorAreaChange;
    [HideInInspector]
    public Color BrushColor { get { return brushColor; } set { brushColor = value; } }
    /// <summary>
    /// Fully transparent texture built in OnEnable; ResetTexture copies it into both buffers.
    /// </summary>
    public Texture originTexture;
    private RenderTexture renderTextureA;
    private RenderTexture renderTextureB;
    /// <summary>
    /// Chooses which buffer is the blit source; UpdateMaterialProperties flips it after every blit.
    /// </summary>
    private bool useRenderTextureA = true;
    // Start is called before the first frame update
    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
    }
    void Start()
    {
    }
    public void OnEnable()
    {
        // Both buffers match the mask's size, so buffer pixel indices line up with mask UVs in
        // CalculateColorPercentage.
        renderTextureA = new RenderTexture(maskTexture.width, maskTexture.height, 0, RenderTextureFormat.ARGB32);
        renderTextureA.Create();
        renderTextureB = new RenderTexture(maskTexture.width, maskTexture.height, 0, RenderTextureFormat.ARGB32);
        renderTextureB.Create();
        CalculateMaskTextureOpaquePixelCount();
        coloringMaterial.SetTexture("_MaskTex", maskTexture);
        coloringMaterial.SetTexture("_NGMaskTex", ngMaskTexture);
        // The forced pass runs one blit even when the pointer is outside, so the RawImage already
        // shows a render texture after enabling.
        UpdateMaterialProperties(true);
        // Every pixel is set to (0,0,0,0), so after a reset no pixel passes the alpha above 0.5
        // paint test in CalculateColorPercentage.
        var ogTex = new Texture2D(displayRawImage.texture.width,
            displayRawImage.texture.width, TextureFormat.ARGB32, false);
        Color fillColor = new Color(0, 0, 0, 0);
        for (int y = 0; y < ogTex.height; y++)
        {
            for (int x = 0; x < ogTex.width; x++)
            {
                ogTex.SetPixel(x, y, fillColor);
            }
        }
        ogTex.Apply();
        originTexture = ogTex;
    }
    // Update is called once per frame
    void Update()
    {
        UpdateMaterialProperties();
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        // Painting only runs while this flag is set; outside the element Update does nothing.
        isInSprite = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isInSprite = false;
    }
    private void UpdateMaterialProperties(bool isForceUpdate = false)
    {
        // While skipped there is no blit and IsPointerOnColorArea keeps its last value.
        if (!isInSprite && !isForceUpdate)
        {
            return;
        }
        // Example: with useRenderTextureA true, A is read and B is written and shown; after the
        // flip the next frame reads B and writes A, so no blit reads and writes the same texture.
        var src = useRenderTextureA ? renderTextureA : renderTextureB;
        var res = useRenderTextureA ? renderTextureB : renderTextureA;
        Vector2 compoundPos = GetUVPosition(rectTransform, Input.mousePosition, CurrentCamera);
        // A point counts as paintable if either mask is opaque there, so the second mask's area
        // can be painted too and is later counted as ng coverage.
        IsPointerOnColorArea = maskTexture.GetPixelBilinear(compoundPos.x, compoundPos.y).a > 0.5f
           || ngMaskTexture.GetPixelBilinear(compoundPos.x, compoundPos.y).a > 0.5f;
        // _IsBrushing is 1 only when the point is paintable and the left button is held; the blit
        // below still runs every frame either way.
        coloringMaterial.SetFloat("_IsBrushing", IsPointerOnColorArea && Input.GetMouseButton(0) ? 1 : 0);
        coloringMaterial.SetVector("_BrushPosition", new Vector4(compoundPos.x, compoundPos.y, 0, 0)); //x,y存储笔刷中心的UV坐标
        coloringMaterial.SetColor("_BrushColor", brushColor);
        coloringMaterial.SetFloat("_BrushSize", brushSize);
        coloringMaterial.SetInt("_BrushType", brushType);
        Graphics.Blit(src, res, coloringMaterial);
        displayRawImage.texture = res;
        //每一帧更新一次材质顺序
        useRenderTextureA = !useRenderTextureA;
    }
    private Vector2 GetUVPosition(RectTransform rectTransform, Vector2 screenPosition, Camera cam)
    {
        Vector2 localPoint;
        // A failed conversion returns Vector2.zero, the bottom-left UV. Example: in a 200x100 rect
        // centred on its pivot, local point (50, 0) normalizes to (0.75, 0.5).
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, screenPosition, cam, out localPoint))
        {
            //ScreenPointToLocalPointInRectangle将屏幕坐标转成本地坐标(中心为原点),可以视为在
            //合理的情况下，这个值起始是范围[-w~w,-y,y]
            //Rect就是rectTransform.rect,它的值是[(-w,-y),(w,y)]
            // 使用 Rect 的 PointToNormalized 方法来计算0-1的归一化坐标
            return Rect.PointToNormalized(rectTransform.rect, localPoint);
        }
        return Vector2.zero;
    }
    public void ResetTexture()
    {
        // Both buffers are cleared so whichever one the next blit reads from is blank.
        displayRawImage.texture = originTexture;
        Graphics.Blit(originTexture, renderTextureA);
        Graphics.Blit(originTexture, renderTextureB);
    }
    public void CalculateColorPercentage(Color targetColor, out float maskPercentage, out float ngPercentage, out float blackPercentageInMask, float tolerance = 0.01f)
    {
        // 使用correctRenderTexture作为源图像: the buffer written last, which the next blit reads from
        RenderTexture correctRenderTexture = useRenderTextureA ? renderTextureA : renderTextureB;

        // 创建一个临时Texture2D来存储renderTexture的内容
        RenderTexture currentRenderTexture = RenderTexture.active;
        // ReadPixels copies from RenderTexture.active, so the buffer is made active here and the
        // previous target is restored afterwards.
        RenderTexture.active = correctRenderTexture;
        Texture2D displayedTexture = new Texture2D(correctRenderTexture.width, correctRenderTexture.height, TextureFormat.RGBA32, false);
        displayedTexture.ReadPixels(new Rect(0, 0, correctRenderTexture.width, correctRenderTexture.height), 0, 0);
        displayedTexture.Apply();

        // 读取蒙版和显示纹理的像素数据
        Color[] pixels = displayedTexture.GetPixels();
        int correctPixelCount = 0;
        int ngPixelCount = 0;
        int blackPixelCountInMask = 0;

        // Pixels come row by row from the bottom. Example: width 512, i = 1030 gives column 6 and
        // row 2, so the UV is (6/512, 2/height).
        for (int i = 0; i < pixels.Length; i++)
        {
            // 计算当前像素在蒙版和显示纹理中的UV坐标
            Vector2 uv = new Vector2((float)(i % correctRenderTexture.width) / correctRenderTexture.width, (float)(i / correctRenderTexture.width) / correctRenderTexture.height);
            bool isCorrectPixel = maskTexture.GetPixelBilinear(uv.x, uv.y).a > 0.5f;
            bool isNGPixel = ngMaskTexture.GetPixelBilinear(uv.x, uv.y).a > 0.5f;
            // 检查显示纹理中的像素是否与蒙版像素匹配
            if (pixels[i].a > 0.5f)
            {
                if (isCorrectPixel)
                {
                    correctPixelCount++;
                }
                if (isNGPixel)
                {
                    ngPixelCount++;
                }
            }

            // 检查显示纹理中的像素是否为黑色
            if (IsColorMatch(pixels[i], Color.black, tolerance))
            {
                blackPixelCountInMask++;
            }
        }

        // 清理资源
        UnityEngine.Object.Destroy(displayedTexture);
        RenderTexture.active = currentRenderTexture;

        // 计算正确涂色的比例
        maskPercentage = maskTextureOpaquePixelCount > 0 ? (float)correctPixelCount / maskTextureOpaquePixelCount : 0;
        // Example: 930 of 1000 mask pixels gives 0.93, plus 0.05 gives 0.98; 0.97 would become
        // 1.02 and clamp to 1.
        maskPercentage += 0.05f;//额外加5%的容差
        maskPercentage = Mathf.Clamp01(maskPercentage);

        ngPercentage = ngMaskTextureOpaquePixelCount > 0 ? (float)ngPixelCount / ngMaskTextureOpaquePixelCount : 0;
        // The black ratio uses both mask counts combined as its denominator.
        blackPercentageInMask = maskTextureOpaquePixelCount > 0 ? (float)blackPixelCountInMask / (maskTextureOpaquePixelCount+ ngMaskTextureOpaquePixelCount) : 0;
    }

    // 计算蒙版纹理中非透明像素总数
    private void CalculateMaskTextureOpaquePixelCount()
    {
        // Uses the same alpha above 0.5 threshold as the hit test and the coverage count, so
        // ratios compare like with like.
        Color[] pixels = maskTexture.GetPixels();
        maskTextureOpaquePixelCount = 0;
        foreach (var pixel in pixels)
        {
            if (pixel.a > 0.5f)
            {
                maskTextureOpaquePixelCount++;
            }
        }

        Color[] ngpixels = ngMaskTexture.GetPixels();
        ngMaskTextureOpaquePixelCount = 0;
        foreach (var pixel in ngpixels)
        {
            if (pixel.a > 0.5f)
            {
                ngMaskTextureOpaquePixelCount++;
            }
        }
    }

    // 判断两个颜色是否匹配，可以设置一个容差
    private bool IsColorMatch(Color a, Color b, float tolerance)
    {
        // Strict less-than: with tolerance 0.01, black needs each of r, g and b below 0.01 and
        // alpha above 0.99.
        return Mathf.Abs(a.r - b.r) < tolerance && Mathf.Abs(a.g - b.g) < tolerance && Mathf.Abs(a.b - b.b) < tolerance && Mathf.Abs(a.a - b.a) < tolerance;
    }
}
