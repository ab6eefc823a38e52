using UnityEngine;

namespace SUIFW
{
    /// <summary>
    /// Base of every form shown by UIManager. It declares no Unity messages, since its subclasses
    /// declare their own.
    /// </summary>
    public class BaseUIForms : MonoBehaviour
    {
        public UIType CurrentUIType = new UIType();
        public bool isShow;
        public string formName;
        /// <summary>
        /// Whether Escape may act while this is the last opened form.
        /// </summary>
        public bool isUseESC;

        /// <summary>
        /// Called once, right after the form is loaded, with the arguments of its first show.
        /// </summary>
        public virtual void Init(params object[] list)
        {
        }

        public virtual void Display(params object[] list)
        {
            isShow = true;
            gameObject.SetActive(true);
        }

        public virtual void Hiding()
        {
            isShow = false;
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Shows the form again without arguments, when the form that covered it closes.
        /// </summary>
        public virtual void Redisplay()
        {
            isShow = true;
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Called by UIManager each frame while the form is shown.
        /// </summary>
        public virtual void OnUpdate()
        {
        }
    }
}
