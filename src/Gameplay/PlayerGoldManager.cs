using UnityEngine;

namespace Gameplay
{
    /// <summary>
    /// The gold the player has picked up in this run.
    /// </summary>
    public class PlayerGoldManager : MonoBehaviour
    {
        private int gold;

        public int Gold => gold;

        /// <summary>
        /// The run's gold factor applies: with a factor of 1.5, 10 gold adds 15.
        /// </summary>
        public void AddGold(int amount)
        {
            gold += Mathf.RoundToInt(amount * ScriptableObjectData.MainCharacterData.GoldBonusFactor);
        }
    }
}
