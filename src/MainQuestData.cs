/*
 * Saves each main quest kind with its current target index. List items are struct copies, so an
 * edited item must be reassigned into the list.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class MainQuestData
{
		public List<SMainQuestStatus> listMainQuestStatus;
}

[Serializable]
public struct SMainQuestStatus
{
		public EMainQuest eMainQuest;
		private int currentTargetIndex;

		public int CurrentTargetIndex {
				get {
						return currentTargetIndex;
				}
				set {
						currentTargetIndex = value;
				}
		}
}
