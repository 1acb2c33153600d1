using System;
using System.Threading.Tasks;
using MessageBus;

namespace ProjectBuilding.Messages.Responses
{
    /// <summary>
    /// The response which contains information for a new generated project revision or failure if the generation is not valid.
    /// </summary>
    public sealed class ProjectRevisionResponse : Message
    {
        /// <summary>
        /// The outcome is decided by this flag alone, not by the Guid.Empty and empty revision
        /// stored beside it.
        /// </summary>
        private readonly bool _isFailure;
        private readonly Guid _projectUId;
        private readonly string _projectRevision;

        private ProjectRevisionResponse(bool isFailure, Guid projectUId, string projectRevision)
        {
            _isFailure = isFailure;
            _projectUId = projectUId;
            _projectRevision = projectRevision;
        }

        /// <summary>
        /// Create a successful response for a generated project revision
        /// </summary>
        /// <param name="projectUId">The unique identifier for each project element</param>
        /// <param name="projectRevision">The new project revision</param>
        public static ProjectRevisionResponse AsSuccess(Guid projectUId, string projectRevision)
        {
            // Rejects Guid.Empty so a success never carries the identifier that AsFailure stores.
            if (projectUId == Guid.Empty)
            {
                throw new ArgumentException(null, nameof(projectUId));
            }

            // Whitespace-only revisions are rejected too. This is stricter than
            // GenerateProjectRevisionResult, which treats only null or empty as failure.
            if (string.IsNullOrWhiteSpace(projectRevision))
            {
                throw new ArgumentException(null, nameof(projectRevision));
            }

            return new ProjectRevisionResponse(false, projectUId, projectRevision);
        }

        /// <summary>
        /// Create a failed result where the components inside the project are not valid and we cannot generate a new project revision.
        /// </summary>
        public static ProjectRevisionResponse AsFailure()
        {
            return new ProjectRevisionResponse(true, Guid.Empty, string.Empty);
        }

        /// <summary>
        /// Handles the current state of the response.
        /// </summary>
        /// <param name="ok">The function to invoke when the project revision is valid to be generated.</param>
        /// <param name="failure">The function to invoke if the project is not valid to be generated.</param>
        public Task Handle(Func<Guid, string, Task> ok, Func<Task> failure)
        {
            // On failure ok is never called, so handlers never receive Guid.Empty or the empty
            // revision.
            return _isFailure ? failure() : ok(_projectUId, _projectRevision);
        }
    }
}
