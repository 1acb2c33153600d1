/*
 * Forwards log messages to the log agent and hands any exception thrown by that Post to the error
 * agent instead of to the caller.
 */
using AgentModel.Contract;
using SourceGenerator.Domain.Logger;

namespace ProjectBuilding.Infrastructure.Adapters;

public class CompilerLogger(IAgent<LogMessage> logAgent, IAgent<Exception> errorHandler) : IAgent<LogMessage>
{
    public void Post(LogMessage message)
    {
        try
        {
            logAgent.Post(message);
        }
        catch (Exception exception)
        {
            errorHandler.Post(exception);
        }
    }
}
