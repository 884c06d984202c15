using Xunit;

[CollectionDefinition("FrmMain", DisableParallelization = true)] public class FrmMainCollection {}
