using System.Collections.Immutable;
using MessageBus;
using MessageBus.MessageHeaders;
using ProjectBuilding.Messages.CommandResults;

namespace ProjectBuilding.Messages.Commands
{
    /// <summary>
    /// A command which can be executed to generate a new project revision with the specified project components.
    /// </summary>
    public class GenerateProjectRevisionCommand : Command<ReturnAddressHeader<GenerateProjectRevisionResult>>
    {
        /// <summary>
        /// The project components
        /// </summary>
        public ImmutableArray<ProjectComponent> ProjectComponents { get; }

        /// <summary>
        /// Creates a new instance of <see cref="GenerateProjectRevisionCommand"/>.
        /// </summary>
        /// <param name="header">The command execution result handler.</param>
        /// <param name="projectComponents">Represents the project components representing the internal structure of the project.</param>
        public GenerateProjectRevisionCommand(ReturnAddressHeader<GenerateProjectRevisionResult> header, ImmutableArray<ProjectComponent> projectComponents) : base(header)
        {
            // The reply goes to the header's return address as a GenerateProjectRevisionResult.
            // ImmutableArray is a struct, so a default instance can arrive here, and enumerating a
            // default array throws.
            ProjectComponents = projectComponents;
        }
    }
}
