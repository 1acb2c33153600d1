/*
 * Passes the code generator's log text to the log agent as a LogMessage.
 */
using AgentModel.Contract;
using SourceGenerator.Domain.Logger;

namespace ProjectBuilding.Infrastructure.Adapters;

public class CodeGenerationLogger(IAgent<LogMessage> logAgent) : ISourceGenLogger
{
    public void Log(string text) => logAgent.Post(new LogMessage(text));
}
