/*
 * Test buttons publish either a random user score or a show-leaderboard event.
 */
using GameEvents;
using UniRx;
using UnityEngine;

namespace LeaderBoardSystem.Ui.Test
{
    public class LBTestButton : MonoBehaviour
    {
        public void PushScore()
        {
            // Integer Random.Range excludes the maximum, so scores run from 100000 to 999999.
            MessageBroker.Default.Publish(new LBEventPushUserScore(Random.Range(100000, 1000000)));
        }

        public void ShowLb()
        {
            MessageBroker.Default.Publish(new LBShowLeaaderBoard{});
        }
    }
}
