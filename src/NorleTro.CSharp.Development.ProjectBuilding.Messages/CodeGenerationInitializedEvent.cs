using MessageBus;

namespace ProjectBuilding.Messages.Events
{
    /// <summary>
    /// Event which signals that code generation has been initialized for a target.
    /// </summary>
    public class CodeGenerationInitializedEvent : Event
    {
        /// <summary>
        /// Kept as a string, unlike the Guid UniqueId of the component types. The constructor
        /// stores it unchecked.
        /// </summary>
        public string TargetUId { get; }

        /// <summary>
        /// Creates a new instance of <see cref="CodeGenerationInitializedEvent"/>.
        /// </summary>
        /// <param name="targetUId">The target unique identifier to be used to initialize the code.</param>
        public CodeGenerationInitializedEvent(string targetUId)
        {
            TargetUId = targetUId;
        }
    }
}
