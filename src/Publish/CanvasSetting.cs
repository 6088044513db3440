/*
 * Settings panel that copies SoundManager's music, sound, vibration and language flags into its
 * toggles each time it is shown, and passes each toggle's new state back to SoundManager. It also
 * shows the application version and a player ID. The ID may arrive before or after Start, and both
 * paths write it to the input field.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Publish
{
    public class CanvasSetting : MenuCanvas
    {
        /// <summary>
        /// Static, so an ID received earlier is kept for any panel instance created later and is
        /// displayed in that instance's Start.
        /// </summary>
        public static string playerID = string.Empty;
        
        public Toggle toggleMusic;
        public Toggle toggleSound;
        public Toggle toggleVibrate;
        public Toggle toggleLanguage;
        public Text textVersion;
        public InputField playerIDInputField;

        #region Unity Methods

        private void Start()
        {
            textVersion.text = string.Format("{0}: {1}", SoundManager.Instance.GetString("Version"), Application.version);

            if (!playerID.Equals(string.Empty))
            {
                playerIDInputField.text = "Player ID: " + playerID;
            }
        }
        #endregion

        /// <summary>
        /// Stores the ID in the static field and shows it right away with the "Player ID: " prefix.
        /// </summary>
        private void OnIdsAvailable(string ID, string pushToken)
	    {
	        playerID = ID;
            playerIDInputField.text = "Player ID: " + playerID;
        }

        /// <summary>
        /// Opens the game's store page through the market URI scheme.
        /// </summary>
        public void OpenStoreLink()
        {
            Application.OpenURL("market://details?id=com.pelvetro.StickmanRevenge");
        }

        /// <summary>
        /// Show-or-hide handling for this canvas, driven by the isShowing flag in the same way as
        /// the other menu canvases.
        /// </summary>
        protected override void InvokeCanvasCallback(EMenuCanvas canvas)
        {
            if (thisCanvas == canvas)
            {
                if (!isShowing)
                {
                    isShowing = true;
                    Invoke(HashAnim.showCanvas, delayShow);
                }
            }
            else
            {
                if (isShowing)
                {
                    HideCanvas();
                    isShowing = false;
                }
            }
        }

        public void ToggleMusic()
        {
            SoundManager.Instance.ToggleMuteMusic(toggleMusic.isOn);
        }

        public void ToggleSound()
        {
            SoundManager.Instance.ToggleMuteSound(toggleSound.isOn);
        }

        public void ToggleVibrate()
        {
            SoundManager.Instance.ToggleVibrate(toggleVibrate.isOn);
        }

        /// <summary>
        /// A toggle that is on means English, which matches how ShowCanvas sets it.
        /// </summary>
        public void ToggleLanguage()
        {
            SoundManager.Instance.ToggleLanguage(toggleLanguage.isOn);
        }


        /// <summary>
        /// The toggles are synced after base.ShowCanvas runs. The language toggle is on only when
        /// currentLanguage is exactly "ENG".
        /// </summary>
        public override void ShowCanvas()
        {
            base.ShowCanvas();

            toggleMusic.isOn = SoundManager.musicOn;
            toggleSound.isOn = SoundManager.soundOn;
            toggleVibrate.isOn = SoundManager.vibrateOn;
            toggleLanguage.isOn = SoundManager.currentLanguage == "ENG" ? true : false;
        }
    }
}
