/*
 * Points the code generator at a new target and logs the target id, so files generated afterwards
 * are for that target; MessageAdapter calls it when a CodeGenerationInitializedEvent arrives.
 */
using AgentModel.Contract;
using SourceGenerator;
using SourceGenerator.Domain.Logger;

namespace ProjectBuilding.Application;

public interface IChangeCodeGenerationTargetService
{
    void Change(string targetUId);
}

public class ChangeCodeGenerationTargetService(ISourceGeneratorLibrary sourceGeneratorLibrary, IAgent<LogMessage> logAgent)
    : IChangeCodeGenerationTargetService
{
    public void Change(string targetUId)
    {
        sourceGeneratorLibrary.ChangeTarget(targetUId);
        logAgent.Post(new LogMessage($"Code generation target: {targetUId}"));
    }
}
