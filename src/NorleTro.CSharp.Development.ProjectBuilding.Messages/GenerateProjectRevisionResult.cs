using System;
using System.Threading.Tasks;
using MessageBus;

namespace ProjectBuilding.Messages.CommandResults
{
    /// <summary>
    /// The response of generating a new project revision.
    /// </summary>
    public class GenerateProjectRevisionResult : Message
    {
        private readonly string _projectRevision;

        private GenerateProjectRevisionResult(string projectRevision)
        {
            _projectRevision = projectRevision;
        }

        /// <summary>
        /// Create a failed result where the project is not valid to be successfully built and we cannot generate a new project revision.
        /// </summary>
        public static GenerateProjectRevisionResult AsFailure()
        {
            // The empty string is the only failure marker. No separate flag is kept, unlike
            // ProjectRevisionResponse.
            return new GenerateProjectRevisionResult(string.Empty);
        }

        /// <summary>
        /// Creates a successful result where we can generate a new project revision.
        /// </summary>
        /// <param name="projectRevision">The new project revision which is generated.</param>
        public static GenerateProjectRevisionResult AsSuccess(string projectRevision)
        {
            return new GenerateProjectRevisionResult(projectRevision);
        }

        /// <summary>
        /// Handles the current result of the message.
        /// </summary>
        /// <param name="ok">The method to invoke when the project can be successfully built and we have new project revision.</param>
        /// <param name="failure">The method to invoke when the new project revision cannot be generated.</param>
        public Task Handle(Func<string, Task> ok, Func<Task> failure)
        {
            // Null and empty both route to failure, so AsSuccess(null) or AsSuccess("") behaves
            // exactly like AsFailure. A whitespace-only revision still goes to ok.
            return string.IsNullOrEmpty(_projectRevision) ? failure() : ok(_projectRevision);
        }
    }
}
