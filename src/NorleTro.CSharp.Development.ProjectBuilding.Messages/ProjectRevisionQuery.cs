using MessageBus;
using MessageBus.MessageHeaders;

namespace ProjectBuilding.Messages.Query
{
    /// <summary>
    /// The query to be executed to get project revision.
    /// </summary>
    public sealed class ProjectRevisionQuery : Command<ReturnAddressHeader<Message>>
    {
        /// <summary>
        /// The return header is typed as plain Message, so the reply type is not fixed here.
        /// </summary>
        public ProjectRevisionQuery(ReturnAddressHeader<Message> header) : base(header)
        {
        }
    }
}
