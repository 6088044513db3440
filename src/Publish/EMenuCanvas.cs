/*
 * Serializable list of menu canvas identifiers; NONE has value 9, and ASSET, SPIN and TowerFortune
 * are numbered after it.
 */
using UnityEngine;

namespace Publish
{
	[System.Serializable]
	public enum EMenuCanvas
	{
		MAINMENU,
		CHARACTER,
		PET,
		PETDETAIL,
		POWERUP,
		QUEST,
		SHOP,
		SETTING,
		LEADERBOARD,
		NONE,
		ASSET,
		SPIN,
        TowerFortune
	}
}
