using UnityEngine;

namespace Gameplay
{
    /// <summary>
    /// The score the player has made in this run.
    /// </summary>
    public class PlayerScoreManager : MonoBehaviour
    {
        private int score;

        public int Score => score;

        /// <summary>
        /// The run's score bonuses apply: with +10%, 10 score adds 11.
        /// </summary>
        public void AddScore(int amount)
        {
            score += Mathf.RoundToInt(amount * ScriptableObjectData.MainCharacterData.ScoreBonusFactor);
        }
    }
}
