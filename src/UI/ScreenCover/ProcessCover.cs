using UnityEngine;
using UnityEngine.UI;

namespace UI.ScreenCover
{
	public class ProcessCover:MonoBehaviour
	{
		[SerializeField]
		private Text messageText;

		private const string DEFAULT_MESSAGE = "Please wait a second";
		private const string Dynamic_Message = "DynamicMessage";

		public void EnableProcessCover(bool isEnable)
		{
			gameObject.SetActive(isEnable);
			if (isEnable)
			{
				dotCount = 0;
				// Dot animation updates once a second, cycling "", ".", "..", "..." via dotCount
				// modulo 4; a repeat still running from an earlier enable is cancelled first.
				CancelInvoke(Dynamic_Message);
				InvokeRepeating(Dynamic_Message, 1.0f, 1.0f);
			}
			else
			{
				CancelInvoke(Dynamic_Message);
			}
			// Back is blocked while the cover is up and allowed again when it is hidden.
			ApplicationHandler.IsAllowBack = !isEnable;
		}

		private int dotCount = 0;
		private void DynamicMessage()
		{
			var plusStr = string.Empty;

			switch (dotCount)
			{
				case 0:
					break;
				case 1:
					plusStr = ".";
					break;
				case 2:
					plusStr = "..";
					break;
				case 3:
					plusStr = "...";
					break;
			}
			messageText.text = DEFAULT_MESSAGE + plusStr;
			dotCount = (dotCount + 1) % 4;
		}
	}
}
