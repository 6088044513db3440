using System;
using UnityEngine;

namespace Gameplay
{
    /// <summary>
    /// Announces the state of the run to every subscriber: characters (which pass it to their body
    /// and stat), skills and ground tiles. The run starts with the scene.
    /// </summary>
    public class GameStateManager : MonoBehaviour
    {
        public static event Action<GameState> gameStateChanged;

        public static void SetGameState(GameState gameState)
        {
            if (gameStateChanged != null)
            {
                gameStateChanged(gameState);
            }
        }

        private void Start()
        {
            SetGameState(GameState.START);
        }

        /// <summary>
        /// Hero6Rocket subscribes without unsubscribing, so the event is cleared with the gameplay scene.
        /// Characters kept across scenes subscribe again when the Gameplay scene loads.
        /// </summary>
        private void OnDestroy()
        {
            gameStateChanged = null;
        }
    }
}
