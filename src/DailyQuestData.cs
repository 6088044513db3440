/*
 * Holds the player's daily quest state: which quest is current, progress toward it and the list of
 * quest entries. The constructor zeroes both counters and leaves listDailyQuest null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Gameplay;

[Serializable]
public class DailyQuestData
{
		private int currentDailyQuestID;
		private int currentProgress;
		
		public List<DailyQuestUnit> listDailyQuest;

		public DailyQuestData ()
		{
				currentDailyQuestID = 0;
				currentProgress = 0;
		}

		public int CurrentDailyQuestID {
				get {
						return currentDailyQuestID;
				}
				set {
						currentDailyQuestID = value;
				}
		}

		public int CurrentProgress {
				get {
						return currentProgress;
				}
				set {
						currentProgress = value;
				}
		}
}
