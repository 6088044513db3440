/*
 * Base popup that wires its close and confirm buttons in Awake, then calls the overridable Init
 * hook. Either click first passes the popup's RectTransform to ScreenCover.ShowUiElement, then
 * invokes the matching public callback. Callers set OnConfirmAction and OnCancelAction and may
 * reset both with ClearAction. Title and content setters quietly do nothing when their Text
 * references are unassigned.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Publish.Common.Popups
{
    public class BasePopup : MonoBehaviour
    {
        [SerializeField] protected Text textTitle;
        [SerializeField] protected Text textContent;
        
        [SerializeField] protected Button btnClose;
        public Button BtnClose => btnClose;

        [SerializeField] protected Button btnConfirm;
        public Button BtnConfirm => btnConfirm;

        public UnityAction OnConfirmAction;
        public UnityAction OnCancelAction;
    
        /// <summary>
        /// Listeners are added before Init, so subclasses can rely on the buttons being wired
        /// there; buttons left unassigned are skipped.
        /// </summary>
        protected virtual void Awake()
        {
            if (btnClose != null)
            {
                btnClose.onClick.AddListener(OnCloseClick);
            }
            if (btnConfirm != null)
            {
                btnConfirm.onClick.AddListener(OnConfirmClicked);
            }

            Init();
        }

        protected virtual void Init() { }

        private void OnDisable()
        {
        }

        protected virtual void OnCloseClick()
        {
            ScreenCover.ShowUiElement(new UiElementShowUp(this.transform.rectTransform(),false, true, 230));
            
            // The callback runs after ScreenCover is called, and the null-conditional call makes
            // an unset callback a no-op.
            OnCancelAction?.Invoke();
        }

        protected virtual void OnConfirmClicked()
        {
            ScreenCover.ShowUiElement(new UiElementShowUp(this.transform.rectTransform(),false, true, 230));
            
            OnConfirmAction?.Invoke();
        }

        public void SetTitle(string title)
        {
            if (textTitle != null)
            {
                textTitle.text = title;
            }
        }

        public void SetContent(string content)
        {
            if (textContent != null)
            {
                textContent.text = content;
            }
        }

        /// <summary>
        /// Worth calling before reusing the popup, because the fields are public delegates that
        /// otherwise keep earlier callers' handlers.
        /// </summary>
        public void ClearAction()
        {
            OnCancelAction = null;
            OnConfirmAction = null;
        }
    }
}
