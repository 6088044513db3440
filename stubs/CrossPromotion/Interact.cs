namespace crosspromotion
{
	public enum Interact {
		/// <summary>
		/// InstallApp is 0 and ClaimReward is 1 by declaration order.
		/// </summary>
		InstallApp,
		ClaimReward
	}
}
