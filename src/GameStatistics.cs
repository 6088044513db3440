/*
 * A serializable store of the player's counters and timestamps for quests and rewards, exposed
 * through plain get/set properties that do no checking. GetData lets quest code read one counter
 * by EMainQuest value. UpdatePassStage2 only forwards a time to analytics.
 */
using System;

[Serializable]
public class GameStatistics
{
		#region quest
		/// <summary>
		/// Like the other DateTime fields here, this holds DateTime.MinValue until a value is set,
		/// since the constructor assigns nothing.
		/// </summary>
		private DateTime lastLogin;

		private int highScore;

		private int theLastScore;
		private int highStage;

		//action
		private int enemyKilledAGame;
		/// <summary>
		/// Per-game counters sit beside running totals. Nothing here resets the per-game ones or
		/// adds them into the totals, so callers must do both.
		/// </summary>
		private int totalEnemyKilled;
		
		private int bossKilled;
		
		private int distanceRunAGame;
		private int totalDistanceRun;
		
		private int saveMeUsed;
		private int powerUpUsed;

		//upgrade
		private int petMaxUpgraded;
		private int characterMaxUpgraded;
		
		//unlock
		private int petUnlocked;
		/// <summary>
		/// Starts at 1 rather than 0, so a new profile already counts one character as unlocked,
		/// and GetData reports 1 for UNLOCKCHARACTER.
		/// </summary>
		private int characterUnlocked = 1;

		#endregion

		#region reward
		public const int dayPerWeek = 7;

		private int mainMenuReturnCounter;

		/// <summary>
		/// Time of the last daily login reward claim.
		/// </summary>
		private DateTime serverTimeStamp;
		/// <summary>
		/// Day index (0 to dayPerWeek - 1) of the last claimed login reward; -1 before the first claim.
		/// </summary>
		private int currentClaimedLoginReward = -1;

		private DateTime lastTimeSpinReward;

		#endregion

		/// <summary>
		/// Leaves every field at its initializer, so counters start at 0, characterUnlocked at 1
		/// and currentClaimedLoginReward at -1.
		/// </summary>
		public GameStatistics ()
		{
		}

		public int EnemyKilledAGame {
				get {
						return enemyKilledAGame;
				}
				set {
						enemyKilledAGame = value;
				}
		}

		public int TotalEnemyKilled {
				get {
						return totalEnemyKilled;
				}
				set {
						totalEnemyKilled = value;
				}
		}

		public int BossKilled {
				get {
						return bossKilled;
				}
				set {
						bossKilled = value;
				}
		}

		public int DistanceRunAGame {
				get {
						return distanceRunAGame;
				}
				set {
						distanceRunAGame = value;
				}
		}

		public int TotalDistanceRun {
				get {
						return totalDistanceRun;
				}
				set {
						totalDistanceRun = value;
				}
		}

		public int SaveMeUsed {
				get {
						return saveMeUsed;
				}
				set {
						saveMeUsed = value;
				}
		}

		public int PowerUpUsed {
				get {
						return powerUpUsed;
				}
				set {
						powerUpUsed = value;
				}
		}

		public int PetMaxUpgraded {
				get {
						return petMaxUpgraded;
				}
				set {
						petMaxUpgraded = value;
				}
		}

		public int CharacterMaxUpgraded {
				get {
						return characterMaxUpgraded;
				}
				set {
						characterMaxUpgraded = value;
				}
		}

		public int PetUnlocked {
				get {
						return petUnlocked;
				}
				set {
						petUnlocked = value;
				}
		}

		public int HighScore {
				get {
						return highScore;
				}
				set {
						highScore = value;
				}
		}

		public int CharacterUnlocked {
				get {
						return characterUnlocked;
				}
				set {
						characterUnlocked = value;
				}
		}

		public DateTime LastLogin {
				get {
						return lastLogin;
				}
				set {
						lastLogin = value;
				}
		}

		public int TheLastScore {
				get {
						return theLastScore;
				}
				set {
						theLastScore = value;
				}
		}

		public int HighStage {
				get {
						return highStage;
				}
				set {
						highStage = value;
				}
		}

		public int MainMenuReturnCounter {
				get {
						return mainMenuReturnCounter;
				}
				set {
						mainMenuReturnCounter = value;
				}
		}

		public DateTime ServerTimeStamp {
				get {
						return serverTimeStamp;
				}
				set {
						serverTimeStamp = value;
				}
		}

		/// <summary>
		/// The setter accepts any value; nothing here keeps it inside the -1 to dayPerWeek - 1
		/// range given on the field.
		/// </summary>
		public int CurrentClaimedLoginReward {
				get {
						return currentClaimedLoginReward;
				}
				set {
						currentClaimedLoginReward = value;
				}
		}

		public DateTime LastTimeSpinReward {
				get {
						return lastTimeSpinReward;
				}
				set {
						lastTimeSpinReward = value;
				}
		}

		/// <summary>
		/// Reports the seconds taken to pass stage 2 to analytics.
		/// </summary>
		public void UpdatePassStage2 (int seconds)
		{
				// Nothing is stored on this object; the seconds go straight to AnalyticsManager.
				AnalyticsManager.LogTimePassStage2 (seconds);
		}

		/// <summary>
		/// Maps each main quest kind to the counter that measures it, e.g. KILLAGAME reads
		/// EnemyKilledAGame and TOTALKILL reads TotalEnemyKilled. Any value not listed falls to the
		/// default and reads 0, so counters such as SaveMeUsed, PowerUpUsed, HighScore and
		/// CharacterMaxUpgraded cannot be read through it.
		/// </summary>
		public int GetData (EMainQuest eMainQuest)
		{
				switch (eMainQuest) {
				case EMainQuest.DISTANCEAGAME:
						return DistanceRunAGame;
				case EMainQuest.TOTALDISTANCE:
						return TotalDistanceRun;
				case EMainQuest.KILLAGAME:
						return EnemyKilledAGame;
				case EMainQuest.TOTALKILL:
						return TotalEnemyKilled;
				case EMainQuest.UNLOCKCHARACTER:
						return CharacterUnlocked;
				case EMainQuest.UNLOCKPET:
						return PetUnlocked;
				case EMainQuest.UPGRADEPETMAX:
						return PetMaxUpgraded;		
				case EMainQuest.KILLBOSS:
						return BossKilled;
				default:
						return 0;
				}
		}
}
