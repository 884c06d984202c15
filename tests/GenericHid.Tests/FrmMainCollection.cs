using Xunit;

namespace GenericHid.Tests
{
	/// <summary>
	/// Runs every FrmMain-collection test class one at a time, never in parallel.
	/// </summary>
	[CollectionDefinition("FrmMain", DisableParallelization = true)] public class FrmMainCollection {}
}
