using UnityEngine;
using UnityEngine.UI;

namespace UI.ScreenCover
{
    /// <summary>
    /// A short message shown for showDuration seconds; a new message restarts the time.
    /// </summary>
    public class ToastMessage : MonoBehaviour
    {
        [SerializeField]
        private Text messageText;
        [SerializeField]
        private float showDuration = 2.0f;

        private const string HIDE_TOAST = "HideToast";

        public void ShowToast(string message)
        {
            messageText.text = message;
            gameObject.SetActive(true);
            CancelInvoke(HIDE_TOAST);
            Invoke(HIDE_TOAST, showDuration);
        }

        private void HideToast()
        {
            gameObject.SetActive(false);
        }
    }
}
