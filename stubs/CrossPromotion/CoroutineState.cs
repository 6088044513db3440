namespace crosspromotion
{
	public enum CoroutineState {
		/// <summary>
		/// Ready is the default value of a new CoroutineState.
		/// </summary>
		Ready,
		Running,
		Paused,
		Finished
	}
}
