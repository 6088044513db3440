/*
 * Overlay that draws a dimming cover canvas behind popups and hosts a busy cover, toasts and a
 * loading fade. The static API methods forward to static delegates that Awake fills with this
 * instance's handlers. Popups shown with the stack flag are kept in stackLayer and sorted by stack
 * depth. An unstacked popup sits at order 100 until the next show or hide call. Each scene load
 * reruns OnEnable, which resets the camera, the stack and the cover.
 */
using UnityEngine;
using GameEvent;
using Common.Utilities;
using DG.Tweening;
using System;
using UnityEngine.UI;
using UI.ScreenCover;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class ScreenCover : MonoBehaviour
{
	private EventDispatcher eventDispatcher;

	// Container UIs
	private Canvas canvas;
	[SerializeField]
	private Canvas coverCanvas;
	[SerializeField]
	private Image coverPanel;
	private Canvas lastUnstackCanvas;

	// Components
	[SerializeField]
	private GameObject coverInProcess;
	[SerializeField]
	private LoadingCover loadingCover;
	[SerializeField]
	private ProcessCover processCover;
	[SerializeField]
	private ToastMessage toastMessage;

	[SerializeField]
	private List<RectTransform> stackLayer = new List<RectTransform>();

	/// <summary>
	/// The delegates start as empty lambdas, so a static call made before any Awake does nothing
	/// instead of hitting a null delegate.
	/// </summary>
	private static Action<bool> onShowProcessCover = (a) => { };
	private static Action<string> onShowToast = (a) => { };
	private static Action<UiElementShowUp> onShowUiElement = (a) => { };
	private static Action<Action, int> onShowLoading = (a, b) => { };

	private void Awake()
	{
		eventDispatcher = Singleton<EventDispatcher>.Instance;
		canvas = GetComponent<Canvas>();

		// sceneLoaded calls OnEnable, so every scene load clears the stack and hides the cover.
		SceneManager.sceneLoaded += SceneManager_sceneLoaded;
		onShowProcessCover += processCover.EnableProcessCover;
		onShowToast += toastMessage.ShowToast;
		onShowUiElement += ShowUIWithCoverHandler;
		onShowLoading += OnShowLoadingHandler;
	}

	private void OnEnable()
	{
		canvas.worldCamera = GameCameraUI.CameraUI;
		lastUnstackCanvas = null;
		stackLayer.Clear();
		DisableCoverCanvas();
		canvas.sortingLayerName = GameLayer.OVERLAY;
	}

	#region API
	public static void EnableProcessCover(bool isEnable)
	{
		onShowProcessCover(isEnable);
	}

	public static void ShowToast(string message)
	{
		onShowToast(message);
	}

	public static void ShowUiElement(UiElementShowUp uiElement)
	{
		onShowUiElement(uiElement);
	}

	public static void ShowLoading(Action onLoading, int loadingTextureId = -1)
	{
		onShowLoading(onLoading, loadingTextureId);
	}
	#endregion

	#region handler
	private void OnShowLoadingHandler(Action action, int loadingTextureId)
	{
		loadingCover.ShowLoadingImage(action, loadingTextureId);
	}

	private void SceneManager_sceneLoaded(Scene scene, LoadSceneMode mode)
	{
		OnEnable();
	}

	private void ShowUIWithCoverHandler(UiElementShowUp @event)
	{
		var uiElementTransform = @event.PopupTransform;

		// Every call, show or hide, drops override sorting from the previous unstacked canvas, so
		// only the latest unstacked popup stays lifted.
		if (lastUnstackCanvas != null)
		{
			lastUnstackCanvas.overrideSorting = false;
			lastUnstackCanvas = null;
		}

		if (@event.isShow)
		{
			uiElementTransform.gameObject.SetActive(true);

			// Alpha is cast straight to a byte, so 230f gives a cover at 230 of 255 opacity.
			coverPanel.color = new Color32(0, 0, 0, (byte)@event.alpha);

			// Add to stack when it doesn't contain
			if (@event.isStackLayer && !stackLayer.Contains(uiElementTransform))
			{
				stackLayer.Add(uiElementTransform);
			}

			// Setup instance canvas
			Canvas instanceCanvas = uiElementTransform.GetComponent<Canvas>();

			if (instanceCanvas == null)
			{
				instanceCanvas = uiElementTransform.gameObject.AddComponent<Canvas>();
			}

			instanceCanvas.pixelPerfect = false;
			instanceCanvas.overrideSorting = true;
			instanceCanvas.sortingLayerName = GameLayer.UI;

			if (@event.isStackLayer)
			{
				// Twice the depth leaves room for the cover at order minus one. If three popups
				// are stacked in order, the top one gets 6 and the cover 5, which sits above the
				// second popup at 4.
				instanceCanvas.sortingOrder = stackLayer.Count * 2;
			}
			else
			{
				lastUnstackCanvas = instanceCanvas;
				// Order 100 is above every stacked popup while the stack has fewer than 50
				// entries.
				instanceCanvas.sortingOrder = 100;
			}

			// Add raycaster to instance
			GraphicRaycaster raycaster = uiElementTransform.GetComponent<GraphicRaycaster>();
			if (raycaster == null)
			{
				// A GraphicRaycaster lets this nested canvas receive UI clicks.
				instanceCanvas.gameObject.AddComponent<GraphicRaycaster>();
				instanceCanvas.overrideSorting = true;
			}

			// Adjust cover in front of instance
			coverCanvas.sortingOrder = (instanceCanvas.sortingOrder) - 1;
			coverCanvas.enabled = true;
			coverCanvas.sortingLayerName = GameLayer.UI;
		}
		else
		{
			// A hide call with no transform just turns the cover off.
			if (uiElementTransform == null)
			{
				coverCanvas.enabled = false;
				return;
			}

			// Disable
			uiElementTransform.gameObject.SetActive(false);

			// Have to remove it from the stack cause it disappeared
			if (stackLayer.Contains(uiElementTransform))
			{
				stackLayer.Remove(uiElementTransform);
			}

			// This process helps the cover can cover over correctly after some instanced being removed
			if (stackLayer.Count > 0)
			{
				// Shows the remaining top stacked popup again at alpha 230. This moves the cover
				// back under it and resets its order to stackLayer.Count * 2.
				ShowUIWithCoverHandler(new UiElementShowUp(stackLayer[stackLayer.Count - 1], true, true, 230f));
			}
			else
			{
				// Hide the cover canvas
				coverCanvas.enabled = false;
			}
		}
	}

	/// <summary>
	/// Uses alpha 225 when dark and fully transparent otherwise. The cover stays enabled at order
	/// 1000, above popups that use the stack orders or 100.
	/// </summary>
	public void BlockScreen(bool isDark)
	{
		coverPanel.color = new Color32(0, 0, 0, (byte)(isDark? 225 : 0));
		coverCanvas.enabled = true;
		coverCanvas.sortingLayerName = GameLayer.UI;
		coverCanvas.sortingOrder = 1000;
	}

	public void DisableCoverCanvas()
	{
		coverCanvas.enabled = false;
	}
	#endregion
}
