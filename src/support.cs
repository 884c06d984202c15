namespace GenericHid
{
	/// <summary>
	/// What the Ticket dialog fills in for the support request.
	/// </summary>
	public static class support
	{
		public static string subject = "";
		public static string description = "";
		public static bool forumChecked = false;
	}
}
