using MessageBus;

namespace ProjectBuilding.Messages.CommandResults
{
    public abstract class BuildProjectResult : Message
    {
        protected BuildProjectResult()
        {
        }
    }

    /// <summary>
    /// Represents the result which occurs when the project has been built (no matter if the build is successful or not).
    /// </summary>
    public class BuildProjectCompleted : BuildProjectResult
    {
      private readonly string _projectPath;
      public string ProjectPath => _projectPath;

      public bool IsCancelled { get; }

      /// <summary>
      /// Private, so instances come only from the three factories. isCancelled stays false for both
      /// success and failure.
      /// </summary>
      private BuildProjectCompleted(string projectPath, bool isCancelled = false)
      {
        _projectPath = projectPath;
        IsCancelled = isCancelled;
      }

      /// <summary>
      /// Specifies that the build was successful.
      /// </summary>
      /// <param name="path">The project path where the build artifact is placed.</param>
      public static BuildProjectCompleted AsSuccessfully(string path)
      {
        return new BuildProjectCompleted(path);
      }

      /// <summary>
      /// Specifies that the build is unsuccessful.
      /// </summary>
      public static BuildProjectCompleted AsFailure()
      {
        return new BuildProjectCompleted(null);
      }

      /// <summary>
      /// Specifies that the build was successfully cancelled.
      /// </summary>
      public static BuildProjectCompleted AsCancelled()
      {
        return new BuildProjectCompleted(null, true);
      }

      /// <summary>
      /// Determines if the build is successfully completed.
      /// </summary>
      public bool IsSuccessful()
      {
        // Success is read from a non-null path alone. AsFailure and AsCancelled both store null,
        // so a cancelled build also reports false here.
        return _projectPath != null;
      }


    } 
}
