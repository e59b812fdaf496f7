using Xunit;

namespace RenneZa.Admin.Tests
{
    /// <summary>The API address is process-wide, so tests that talk to a server run one at a time.</summary>
    [CollectionDefinition("api server", DisableParallelization = true)]
    public class ApiServerCollection { }
}
