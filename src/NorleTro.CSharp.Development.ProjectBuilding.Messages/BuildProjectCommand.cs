/*
 * Defines a build command with no data of its own; the return-address header given to the base
 * Command types the reply as a BuildProjectResult.
 */
using MessageBus;
using MessageBus.MessageHeaders;
using ProjectBuilding.Messages.CommandResults;

namespace ProjectBuilding.Messages.Commands
{
    /// <summary>
    /// Command to build the C#  project
    /// </summary>
    public class BuildProjectCommand : Command<ReturnAddressHeader<BuildProjectResult>>
    {
        public BuildProjectCommand(ReturnAddressHeader<BuildProjectResult> header)
            : base(header)
        {
        }
    }
}
