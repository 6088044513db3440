/*
 * Pays the player for breaking this obstacle: the player found through ComponentCacher gets the
 * set gold and score bonuses.
 */
using UnityEngine;

namespace Gameplay
{
    /// <summary>
    /// What breaking this obstacle pays the player.
    /// </summary>
    public class BonusStuffGameplay : MonoBehaviour
    {
        [SerializeField] private int goldBonus;
        [SerializeField] private int scoreBonus;

        public void PlusAllBonus()
        {
            Transform player = ComponentCacher.PlayerTrans;
            // These amounts are raw: AddGold and AddScore apply the run's bonus factors.
            player.GetComponent<PlayerGoldManager>().AddGold(goldBonus);
            player.GetComponent<PlayerScoreManager>().AddScore(scoreBonus);
        }
    }
}
