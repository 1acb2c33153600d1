using MessageBus;

namespace ProjectBuilding.Messages.CommandResults
{
    /// <summary>
    /// Represents the result which occurs when the build has completed any preparation steps before it has started.
    /// </summary>
    public class BuildProjectPreparationCompleted : BuildProjectResult
    {
    }
}
