namespace crosspromotion
{
	public enum ConditionType {
		/// <summary>
		/// Only condition kind currently defined.
		/// </summary>
		INSTALL_APP
	}
}
