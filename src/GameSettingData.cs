/*
 * Stores player settings. A new instance starts with sound, music, vibration and the eng flag on,
 * SoundManager.ENGLISH as the language, and not rated.
 */
using System;
using UnityEngine;

[Serializable]
public class GameSettingData
{
		public bool soundOn;
		public bool musicOn;
		public bool vibrateOn;
		public bool engOn;
		public string currentLanguage;
		public bool gameRated;

		public GameSettingData ()
		{
				this.soundOn = true;
				this.musicOn = true;
				this.vibrateOn = true;
				this.engOn = true;

				this.currentLanguage = SoundManager.ENGLISH;

				this.gameRated = false;
		}
}
