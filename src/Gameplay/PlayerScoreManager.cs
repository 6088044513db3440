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

        public void AddScore(int amount)
        {
            score += amount;
        }
    }
}
