/*
 * Recycles a ground tile. When the tile falls offsetX behind the camera, it jumps ahead to the
 * anchore position plus offsetX and asks StuffGenerator to fill the new spot. On START or
 * COMEOUTPORTAL, a tile already more than 16 units ahead of the camera gets its first fill
 * instead.
 */
using UnityEngine;

namespace Gameplay
{
	public class Ground : MonoBehaviour
	{
		private Transform trans;
		private Transform transCam;
		[SerializeField] private float offsetX;

		private StuffGenerator stuffGenerator;

		private bool generatedStuff;

		public Transform anchore;

		// Height of the tiles' surface, where falling objects land.
		public static float groundHeight;

		void Awake ()
		{
			this.trans = this.transform;
			// This is static and written by each Ground's Awake, so with several tiles the last
			// one to wake sets it.
			groundHeight = this.trans.position.y;
			this.transCam = Camera.main.transform;
			this.stuffGenerator = (StuffGenerator)FindObjectOfType (typeof(StuffGenerator));

			GameStateManager.gameStateChanged += ReceiveGameStateEvent;
		}

		void Update ()
		{
			if (CheckForPassScreen ()) {
				JumpToBehindCam ();
			}
		}

		private bool CheckForPassScreen ()
		{
			// E.g. with camera x 30 and offsetX 20, a tile at x 9 passes and one at x 10 does not.
			if (this.trans.position.x < this.transCam.position.x - offsetX) {
				return true;
			}

			return false;
		}

		private void JumpToBehindCam ()
		{
			//reset variable
			this.generatedStuff = false;

			this.trans.position = new Vector3 (anchore.position.x + offsetX, this.trans.position.y, 0);

			if (!generatedStuff) {
				StartCoroutine (this.stuffGenerator.GenerateStuff (this.trans.position.x));
				generatedStuff = true;
			}
		}

		void ReceiveGameStateEvent (GameState state)
		{
			switch (state) {
			case GameState.START:
				// E.g. with camera x 0, a tile at x 20 is filled and one at x 16 is not.
				if (this.trans.position.x > this.transCam.position.x + 16 && !generatedStuff) {
					StartCoroutine (this.stuffGenerator.FirstGenerateStuff (this.trans.position.x));
					generatedStuff = true;
				}
				break;
			case GameState.COMEOUTPORTAL:
				if (this.trans.position.x > this.transCam.position.x + 16 && !generatedStuff) {
					StartCoroutine (this.stuffGenerator.FirstGenerateStuff (this.trans.position.x));
					generatedStuff = true;
				}
				break;
			default:
				break;
			}
		}

		void OnDestroy ()
		{
			GameStateManager.gameStateChanged -= ReceiveGameStateEvent;
		}
	}
}
