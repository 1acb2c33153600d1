// Stand-in for the NorleTro environment's AgentModel library (no registry serves it):
// agents that take one message at a time, domain handlers and a message dispatcher with confirmation.
using AgentModel.Contract;
using AgentModel.Implementations;
using MessageBus;
using SourceGenerator.Domain.Logger;

namespace AgentModel.Contract
{
    public interface IAgent<in T>
    {
        void Post(T message);
    }

    public interface IDomainHandlers
    {
        Task Handle(Func<Task> handler);
    }

    public interface IMessageDispatcherWithConfirmation
    {
        Task<Message> Dispatch(Func<Task> send);
        void Confirm(Message message);
    }
}

namespace AgentModel.Implementations
{
    public class Agent<T>(Action<T> action) : IAgent<T>
    {
        private readonly Lock _gate = new();

        public void Post(T message)
        {
            lock (_gate)
            {
                action(message);
            }
        }
    }

    public class DomainHandlers(IAgent<Exception> errors, IAgent<LogMessage> log) : IDomainHandlers
    {
        public async Task Handle(Func<Task> handler)
        {
            try
            {
                await handler();
            }
            catch (Exception exception)
            {
                log.Post(new LogMessage(exception.Message));
                errors.Post(exception);
            }
        }
    }

    public class MessageDispatcherWithConfirmation(IAgent<Exception> errors, IAgent<LogMessage> log, int timeoutMilliseconds)
        : IMessageDispatcherWithConfirmation
    {
        private TaskCompletionSource<Message> _confirmation;

        public async Task<Message> Dispatch(Func<Task> send)
        {
            var confirmation = _confirmation = new(TaskCreationOptions.RunContinuationsAsynchronously);
            await send();
            try
            {
                return await confirmation.Task.WaitAsync(TimeSpan.FromMilliseconds(timeoutMilliseconds));
            }
            catch (TimeoutException timeout)
            {
                log.Post(new LogMessage(timeout.Message));
                errors.Post(timeout);
                return null;
            }
        }

        public void Confirm(Message message) => _confirmation?.TrySetResult(message);
    }
}

namespace AgentModel
{
    public static class Agents
    {
        public static IDomainHandlers StartDomainHandlers(IAgent<Exception> errors, IAgent<LogMessage> log) =>
            new DomainHandlers(errors, log);

        public static IMessageDispatcherWithConfirmation StartMessageDispatcherWithConfirmation(
            IAgent<Exception> errors, IAgent<LogMessage> log, int timeoutMilliseconds) =>
            new MessageDispatcherWithConfirmation(errors, log, timeoutMilliseconds);
    }
}
