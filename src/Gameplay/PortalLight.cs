/*
 * Moves through MoveRotation's Update, then wraps: once past -offsetScreen in local x, it
 * reappears at +offsetScreen with y and z kept.
 */
using UnityEngine;

namespace Gameplay
{
	public class PortalLight : MoveRotation
	{
		public float offsetScreen;

		protected override void Update ()
		{
			base.Update ();

			if (this.trans.localPosition.x < -offsetScreen) {
				this.trans.localPosition = new Vector3 (offsetScreen, this.trans.localPosition.y, this.trans.localPosition.z);
			}
		}
	}
}
