/*
 * Listens on UniRx's default MessageBroker from Awake until OnDestroy. Each ShowRewardPopupEvent
 * opens the popup, then loads and refreshes its reward list.
 */
using UniRx;
using UnityEngine;

namespace UI.Common.Popups
{
    /// <summary>
    /// Shows the reward popup over the screen cover with the items of each ShowRewardPopupEvent.
    /// </summary>
    public class RewardPopupReceiver : MonoBehaviour
    {
        [SerializeField]
        private ShowRewardPopup showRewardPopup;

        private readonly CompositeDisposable disposable = new CompositeDisposable();

        private void Awake()
        {
            MessageBroker.Default.Receive<ShowRewardPopupEvent>().Subscribe(OnShowRewardPopup).AddTo(disposable);
        }

        private void OnDestroy()
        {
            // Disposing the composite ends the subscription, so events sent after the receiver is
            // destroyed do not reach it.
            disposable.Dispose();
        }

        private void OnShowRewardPopup(ShowRewardPopupEvent @event)
        {
            global::ScreenCover.ShowUiElement(new UiElementShowUp(showRewardPopup.transform.rectTransform(), true));
            showRewardPopup.SetRewardData(@event.rewardList);
            showRewardPopup.Refresh();
        }
    }
}
