using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

namespace SUIFW
{
    /// <summary>
    /// Lives on the instantiated UIRoot. Loads forms by name through the UIPrefab table, once each,
    /// and shows, stacks and hides them under the canvas nodes; also shows floating tips.
    /// </summary>
    public class UIManager : MonoBehaviour
    {
        private static UIManager instance;
        public static UIManager Instance
        {
            get
            {
                // Awake sets the instance and builds the nodes the root prefab lacks.
                if (instance == null)
                {
                    Instantiate(LoadUIPrefab("UIRoot")).AddComponent<UIManager>();
                }
                return instance;
            }
        }

        public Canvas uiCanvas;
        public Camera UICameraNode;
        public Transform CanTransformEffect;
        public Transform _CanvasTransform;
        public Transform _BookCanvasTransform;
        public Camera bookCamera;
        public Transform leftPageContainer;
        public Transform rightPageContainer;
        public Volume postProcessing;

        private UIDisplayCanvas displayCanvas;
        private readonly Dictionary<string, UIFormGroup> loadedForms = new Dictionary<string, UIFormGroup>();
        /// <summary>
        /// Shown forms, the last opened at the end.
        /// </summary>
        private readonly List<UIFormGroup> shownForms = new List<UIFormGroup>();
        /// <summary>
        /// Shown ReverseChange forms and the forms each one hid, which return when it closes.
        /// </summary>
        private readonly Dictionary<UIFormGroup, List<UIFormGroup>> returnForms = new Dictionary<UIFormGroup, List<UIFormGroup>>();
        private readonly List<UITextItem> activeTips = new List<UITextItem>();
        private readonly List<UITextItem> tipPool = new List<UITextItem>();

        private void Awake()
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            // A Canvas gives its object a RectTransform, so the transform is read after adding it.
            uiCanvas = Node(transform, "Canvas").gameObject.GetOrAddComponent<Canvas>();
            _CanvasTransform = uiCanvas.transform;
            _CanvasTransform.gameObject.GetOrAddComponent<GraphicRaycaster>();
            UICameraNode = Node(_CanvasTransform, "UICamera").gameObject.GetOrAddComponent<Camera>();
            displayCanvas = _CanvasTransform.gameObject.GetOrAddComponent<UIDisplayCanvas>();
            displayCanvas.NormalNode = Node(_CanvasTransform, "Normal");
            displayCanvas.FixedNode = Node(_CanvasTransform, "Fixed");
            displayCanvas.PopupNode = Node(_CanvasTransform, "Popup");
            CanTransformEffect = displayCanvas.EffectNode = Node(_CanvasTransform, "Effect");
            // The achievement book: a camera renders one page container at a time into a texture.
            _BookCanvasTransform = Node(transform, "BookCanvas");
            bookCamera = Node(_BookCanvasTransform, "BookCamera").gameObject.GetOrAddComponent<Camera>();
            leftPageContainer = Node(Node(_BookCanvasTransform, "LeftPage"), "Container");
            rightPageContainer = Node(Node(_BookCanvasTransform, "RightPage"), "Container");
            _BookCanvasTransform.gameObject.SetActive(false);
            postProcessing = gameObject.GetOrAddComponent<Volume>();
        }

        private static Transform Node(Transform parent, string name)
        {
            Transform node = parent.Find(name);
            if (node == null)
            {
                node = new GameObject(name).transform;
                node.SetParent(parent, false);
            }
            return node;
        }

        /// <summary>
        /// Prefab of a UIPrefab row by name; an unknown name is logged and gives null.
        /// </summary>
        private static GameObject LoadUIPrefab(string name)
        {
            UIPrefabCfg cfg = UIPrefabCfgMgr.Instance.Dict.Values.FirstOrDefault(c => c.Name == name);
            if (cfg == null)
            {
                Log.Write("UIManager: no UIPrefab row named " + name, Log.Level.High);
                return null;
            }
            return GlobalManager.Instance.resourceManager.LoadResource<GameObject>(cfg.Path);
        }

        private UIFormGroup Loaded(string uiFormName)
        {
            UIFormGroup group = null;
            if (uiFormName != null)
            {
                loadedForms.TryGetValue(uiFormName, out group);
            }
            return group;
        }

        /// <summary>
        /// An explicit object[] is the argument list itself. A FirstPanel form hides the other
        /// shown FirstPanel forms (popups stay); a ReverseChange form gives them back when it
        /// closes. Showing a shown form displays it again with the new arguments.
        /// </summary>
        public void ShowUIForms(string uiFormName, params object[] list)
        {
            UIFormGroup group = Loaded(uiFormName);
            if (group == null)
            {
                GameObject prefab = LoadUIPrefab(uiFormName);
                if (prefab == null)
                {
                    return;
                }
                group = new UIFormGroup { prefab = prefab, uiDisplayCanvas = displayCanvas };
                if (!group.Init(uiFormName, list))
                {
                    return;
                }
                loadedForms.Add(uiFormName, group);
            }
            List<UIFormGroup> hidden = new List<UIFormGroup>();
            if (group.CurrentUIType.UIForms_Type == UIFormsType.FirstPanel)
            {
                foreach (UIFormGroup shown in shownForms.ToArray())
                {
                    if (shown != group && shown.CurrentUIType.UIForms_Type == UIFormsType.FirstPanel)
                    {
                        Hide(shown);
                        hidden.Add(shown);
                    }
                }
            }
            if (group.CurrentUIType.UIForms_ShowMode == UIFormsShowMode.ReverseChange && !returnForms.ContainsKey(group))
            {
                returnForms.Add(group, hidden);
            }
            shownForms.Remove(group);
            shownForms.Add(group);
            group.Display(list);
        }

        /// <summary>
        /// Hides a shown form and keeps it loaded; a ReverseChange form gives back the forms it hid.
        /// Does nothing for a form that is not shown.
        /// </summary>
        public void CloseOrReturnUIForms(string uiFormName)
        {
            UIFormGroup group = Loaded(uiFormName);
            if (group == null || !shownForms.Contains(group))
            {
                return;
            }
            returnForms.TryGetValue(group, out List<UIFormGroup> under);
            Hide(group);
            foreach (UIFormGroup form in under ?? new List<UIFormGroup>())
            {
                if (!shownForms.Contains(form))
                {
                    shownForms.Add(form);
                    form.Redisplay();
                }
            }
        }

        private void Hide(UIFormGroup group)
        {
            shownForms.Remove(group);
            returnForms.Remove(group);
            group.Hiding();
        }

        /// <summary>
        /// The loaded form, shown or not; null when it was never loaded.
        /// </summary>
        public BaseUIForms GetUIForms(string uiFormName)
        {
            UIFormGroup group = Loaded(uiFormName);
            return group == null ? null : group.GetForms();
        }

        public T GetSingleUIForm<T>(string uiFormName) where T : BaseUIForms
        {
            return GetUIForms(uiFormName) as T;
        }

        public UIFormGroup GetLastOpenedUIForm()
        {
            return shownForms.Count == 0 ? null : shownForms[shownForms.Count - 1];
        }

        public bool PhonePanelIsOpen()
        {
            BaseUIForms phone = GetUIForms(UIConst.PhoneViewPanel);
            return phone != null && phone.isShow;
        }

        /// <summary>
        /// The phone opens over the story video only, with nothing opened after it.
        /// </summary>
        public bool IsCanShowPhonePanel()
        {
            UIFormGroup last = GetLastOpenedUIForm();
            return last != null && last.GetForms().formName == "GameWin";
        }

        /// <summary>
        /// Closes the last opened form unless it is a full-screen one.
        /// </summary>
        public void CloseLastUI()
        {
            UIFormGroup last = GetLastOpenedUIForm();
            if (last != null && last.CurrentUIType.UIForms_Type != UIFormsType.FirstPanel)
            {
                CloseOrReturnUIForms(last.GetForms().formName);
            }
        }

        private void Update()
        {
            foreach (UIFormGroup group in shownForms.ToArray())
            {
                if (shownForms.Contains(group))
                {
                    group.GetForms().OnUpdate();
                }
            }
        }

        public void ShowTipText(int languageId)
        {
            UITextItem item = TakeTip();
            if (item != null)
            {
                item.Init(languageId, activeTips.Count);
            }
        }

        public void ShowTipText(string text)
        {
            UITextItem item = TakeTip();
            if (item != null)
            {
                item.Init(text, activeTips.Count);
            }
        }

        /// <summary>
        /// A pooled or new tip on top of the UI; the count of active tips (itself included) sets
        /// how long it waits behind the others.
        /// </summary>
        private UITextItem TakeTip()
        {
            UITextItem item = tipPool.LastOrDefault();
            if (item != null)
            {
                tipPool.Remove(item);
            }
            else
            {
                GameObject prefab = LoadUIPrefab("UITextItem");
                if (prefab == null)
                {
                    return null;
                }
                item = Instantiate(prefab, displayCanvas.EffectNode).GetComponent<UITextItem>();
            }
            item.gameObject.SetActive(true);
            item.transform.SetAsLastSibling();
            activeTips.Add(item);
            return item;
        }

        public void RecycleUIText(UITextItem item)
        {
            if (activeTips.Remove(item))
            {
                item.gameObject.SetActive(false);
                tipPool.Add(item);
            }
        }

        public void RecycleAllUIText()
        {
            foreach (UITextItem item in activeTips.ToArray())
            {
                RecycleUIText(item);
            }
        }

        /// <summary>
        /// Background panels announce themselves; nothing in the game reads them back.
        /// </summary>
        public void RegiestBackgroundPanel(BackgroundPanel panel)
        {
        }

        public void UnRegiestBackgroundPanel(BackgroundPanel panel)
        {
        }
    }
}
