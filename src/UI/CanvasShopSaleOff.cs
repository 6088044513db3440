using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace UI
{
	public class CanvasShopSaleOff : MonoBehaviour
	{
		/// <summary>
		/// The list sale item.
		/// </summary>
		[SerializeField] private List<GameObject> listSaleItem;
		/// <summary>
		/// The list off symbol.
		/// </summary>
		[SerializeField] private List<RectTransform> listOffSymbol;
		/// <summary>
		/// The on symbol.
		/// </summary>
		[SerializeField] private RectTransform onSymbol;
		/// <summary>
		/// The activate event.
		/// </summary>
		[SerializeField] private UnityEvent activateEvent;
		/// <summary>
		/// The current index of active item.
		/// </summary>
		private int currentItemIndex;
		/// <summary>
		/// The return count to activate.
		/// </summary>
		[SerializeField] private int returnCountToShow;
		/// <summary>
		/// The canvas group.
		/// </summary>
		[SerializeField] private CanvasGroup canvasGroup;

		private void Start ()
		{
			// Any exception while reading the notification data is swallowed, and the normal
			// return-count path runs instead.
			try {
				if (NotificationManager.Instance.notificationRewardData.isForceShowSaleOffPanel) {
					
					ForceShowSaleOffPanel ();
					// A forced show returns early, so that visit does not increment the return
					// counter.
					return;
				}
			} catch {
			}
			BinaryDataManager.Instance.GameStatistics.MainMenuReturnCounter++;
			// Shows on every returnCountToShow-th return; with 3, returns 3, 6 and 9 show it.
			// returnCountToShow must be positive, because zero throws on the modulo.
			if (BinaryDataManager.Instance.GameStatistics.MainMenuReturnCounter % returnCountToShow == 0) {
				Invoke ("ActivatePanel", 0.5f);

				// Subscribes only when the panel is about to open. OnDestroy removes the handler,
				// and removing it when it was never added does nothing.
				InAppPurchaseManager.doneInAppPurchase += DoneInappPurchaseCallback;
			}
		}

		private void DoneInappPurchaseCallback (string item)
		{
			// Unsubscribes on the first purchase of any item, so only that one purchase can close
			// the panel.
			InAppPurchaseManager.doneInAppPurchase -= DoneInappPurchaseCallback;
			switch (item) {
				case "com.pelvetro.stickmanrevenge.salepack1":
				case "com.pelvetro.stickmanrevenge.salepack2":
				case "com.pelvetro.stickmanrevenge.salepack3":
				case "com.pelvetro.stickmanrevenge.salepack4":
				case "com.pelvetro.stickmanrevenge.salepack5":
					ClosePanel ();
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Gets or sets the list sale item.
		/// </summary>
		/// <value>The list sale item.</value>
		public List<GameObject> ListSaleItem {
			get {
				return listSaleItem;
			}
			set {
				listSaleItem = value;
			}
		}

		/// <summary>
		/// Forwards the item on sale off view.
		/// </summary>
		public void ForwardItem ()
		{
			listSaleItem [currentItemIndex].SetActive (false);
			// Wraps forward, so with 3 items, index 2 goes to 0.
			currentItemIndex = (currentItemIndex + 1) % listSaleItem.Count;
			listSaleItem [currentItemIndex].SetActive (true);
			// listOffSymbol must stay index-aligned with listSaleItem.
			onSymbol.position = listOffSymbol [currentItemIndex].position;
		}

		/// <summary>
		/// Backwards the item on sale view.
		/// </summary>
		public void BackwardItem ()
		{
			listSaleItem [currentItemIndex].SetActive (false);
			currentItemIndex--;
			if (currentItemIndex < 0) {
				// Wraps backward from the first item to the last.
				currentItemIndex = listSaleItem.Count - 1;
			}
			listSaleItem [currentItemIndex].SetActive (true);
			onSymbol.position = listOffSymbol [currentItemIndex].position;
		}

		/// <summary>
		/// Closes the panel.
		/// </summary>
		public void ClosePanel ()
		{
			GetComponent<Animator> ().SetTrigger ("Close");
		}

		/// <summary>
		/// Deactivates the panel to prevent input.
		/// </summary>
		public void DeactivatePanel ()
		{
			canvasGroup.interactable = false;
			canvasGroup.blocksRaycasts = false;
		}

		/// <summary>
		/// Activates the panel.
		/// </summary>
		public void ActivatePanel ()
		{
			// With no sale items left, the panel is destroyed instead of opened.
			if (listSaleItem.Count > 0) {
				// Hides whichever pack showed when it closed and starts again from the first.
				foreach (GameObject saleItem in listSaleItem) {
					saleItem.SetActive (false);
				}
				currentItemIndex = 0;
				listSaleItem [0].SetActive (true);
				onSymbol.position = listOffSymbol [0].position;
				GetComponent<Animator> ().SetTrigger ("Open");
				activateEvent.Invoke ();
			} else {
				Destroy (gameObject);
			}
		}

		/// <summary>
		/// Removes the specific item.
		/// </summary>
		/// <param name="obj">Object.</param>
		public void RemoveSpecificItem (GameObject obj)
		{
			// obj must be in listSaleItem, because IndexOf returns -1 otherwise and RemoveAt
			// throws. Both lists drop the same index so they stay aligned.
			int indexInt = listSaleItem.IndexOf (obj);

			listSaleItem.RemoveAt (indexInt);
			listOffSymbol [indexInt].gameObject.SetActive (false);
			listOffSymbol.RemoveAt (indexInt);
		}

		void OnApplicationFocus (bool focusStatus)
		{
			try {
				// Regaining focus can force the panel open even after Start has already run.
				if (focusStatus && NotificationManager.Instance.notificationRewardData.isForceShowSaleOffPanel) {
					ForceShowSaleOffPanel ();
				}
			} catch {
			}
		}

		public void ForceShowSaleOffPanel ()
		{
			Invoke ("ActivatePanel", 0.5f);
			
			InAppPurchaseManager.doneInAppPurchase += DoneInappPurchaseCallback;

			// Clears the flag so the next Start or focus event does not show the panel again.
			NotificationManager.Instance.notificationRewardData.isForceShowSaleOffPanel = false;
		}

		void OnDestroy ()
		{
			InAppPurchaseManager.doneInAppPurchase -= DoneInappPurchaseCallback;
		}
	}
}
