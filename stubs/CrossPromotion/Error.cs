namespace crosspromotion
{
	public enum Error {    
		/// <summary>
		/// Values follow declaration order: NoInternet is 0, LoadConfig is 1.
		/// </summary>
		NoInternet,
		LoadConfig,
	}
}
