namespace GenericHid
{
	/// <summary>
	/// Event IDs of the Events table that the code names.
	/// </summary>
	public enum eventIDs
	{
		NWSalert = 35
	}
}
