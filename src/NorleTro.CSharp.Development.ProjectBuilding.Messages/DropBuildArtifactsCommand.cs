using MessageBus;

namespace ProjectBuilding.Messages.Commands
{
    /// <summary>
    /// Command to drop all build artifacts
    /// </summary>
    public class DropBuildArtifactsCommand : Command
    {
      public string Path { get; }

      /// <summary>
      /// Derives from the header-less Command, so it carries no return address.
      /// </summary>
      public DropBuildArtifactsCommand(string path)
      {
        Path = path;
      }
    }
}
