using Xunit;

namespace Game.Tests
{
    /// <summary>The engine stand-in is static: scenes run one at a time.</summary>
    [CollectionDefinition("engine", DisableParallelization = true)]
    public class EngineCollection
    {
    }
}
