// Stand-in for the NorleTro environment's MessageBus library (no registry serves it):
// messages, a broker that hands them to its end points, and return addresses.
namespace MessageBus
{
    public abstract class Message;

    public abstract class Command : Message;

    public abstract class Command<THeader>(THeader header) : Command
    {
        public THeader Header { get; } = header;
    }

    public abstract class Event : Message;

    public interface IMessageEndPoint
    {
        Task Handle(Message message);
        bool CanHandle(Event @event);
        Task UnhandledError(Exception exception);
    }

    public interface IMessageBus
    {
        Task Send(Message message);
    }

    public interface IReturnAddress
    {
        Task Send(Message message);
    }

    public class MessageBroker : IMessageBus
    {
        private readonly Dictionary<string, IMessageEndPoint> _endPoints = new();

        public void Register(string name, IMessageEndPoint endPoint) => _endPoints[name] = endPoint;

        public IReturnAddress AddressOf(string name) => new EndPointAddress(this, name);

        public Task Send(Message message) => Task.WhenAll(_endPoints.Values
            .Where(endPoint => message is not Event @event || endPoint.CanHandle(@event))
            .Select(endPoint => Deliver(endPoint, message)));

        private static async Task Deliver(IMessageEndPoint endPoint, Message message)
        {
            try
            {
                await endPoint.Handle(message);
            }
            catch (Exception exception)
            {
                await endPoint.UnhandledError(exception);
            }
        }

        private sealed record EndPointAddress(MessageBroker Broker, string Name) : IReturnAddress
        {
            public Task Send(Message message) => Deliver(Broker._endPoints[Name], message);
        }
    }
}

namespace MessageBus.MessageHeaders
{
    public class ReturnAddressHeader<TReply>(IReturnAddress returnAddress) where TReply : Message
    {
        public Task Reply(TReply reply) => returnAddress.Send(reply);
    }
}
