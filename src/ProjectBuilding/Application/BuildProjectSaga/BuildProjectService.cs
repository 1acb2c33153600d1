/*
 * Carries out one build request. The factory makes a service per request, bound to the request's
 * reply header. The service broadcasts a query for the project's revision, compiles the components
 * stored under that revision and replies with the outcome, while the dispatcher waits for the
 * query's confirmation. Starting a build renews the shared cancellation token, which cancels any
 * earlier build still holding the old one.
 */
using AgentModel.Contract;
using MessageBus;
using MessageBus.MessageHeaders;
using ProjectBuilding.Messages.CommandResults;
using ProjectBuilding.Messages.Query;
using ProjectBuilding.Messages.Responses;

namespace ProjectBuilding.Application.BuildProjectSaga;

public interface IBuildProjectServiceFactory
{
    BuildProjectService Create(ReturnAddressHeader<BuildProjectResult> header);
}

public class BuildProjectServiceFactory(
    ICancellationAgent cancellationAgent,
    IMessageDispatcherWithConfirmation dispatcher,
    IMessageBus messageBus,
    IReturnAddress returnAddress,
    IGenerateProjectRevisionService generateProjectRevisionService,
    ICompileProjectService compileProjectService,
    CommandLineArguments commandLineArguments) : IBuildProjectServiceFactory
{
    public BuildProjectService Create(ReturnAddressHeader<BuildProjectResult> header) => new(
        header,
        cancellationAgent,
        () => dispatcher.Dispatch(() => messageBus.Send(new ProjectRevisionQuery(new ReturnAddressHeader<Message>(returnAddress)))),
        generateProjectRevisionService,
        compileProjectService,
        commandLineArguments.BuildDirectory);
}

public class BuildProjectService(
    ReturnAddressHeader<BuildProjectResult> header,
    ICancellationAgent cancellationAgent,
    Func<Task<Message>> queryProjectRevision,
    IGenerateProjectRevisionService generateProjectRevisionService,
    ICompileProjectService compileProjectService,
    string buildDirectory)
{
    public async Task Build()
    {
        try
        {
            var token = cancellationAgent.Renew();
            var response = await queryProjectRevision() as ProjectRevisionResponse;
            // The as-cast gives null for a missing answer or one of another type, so ?? falls back
            // to Fail; a failure response calls Fail too.
            await (response?.Handle((projectUId, revision) => Compile(projectUId, revision, token), Fail) ?? Fail());
        }
        catch (OperationCanceledException)
        {
            await header.Reply(BuildProjectCompleted.AsCancelled());
        }
        catch
        {
            // Failure is reported before rethrowing, so the owner still gets a final result while
            // the caller gets the exception.
            await Fail();
            throw;
        }
    }

    private async Task Compile(Guid projectUId, string revision, CancellationToken token)
    {
        if (!generateProjectRevisionService.TryGetComponents(revision, out var components))
        {
            await Fail();
            return;
        }

        // Gives buildDirectory/projectUId/revision, so two builds of the same components for one
        // project share a folder.
        var directory = Path.Combine(buildDirectory, projectUId.ToString(), revision);
        await header.Reply(new BuildProjectPreparationCompleted());
        var compiled = await compileProjectService.Compile(directory, components, token);
        await header.Reply(compiled ? BuildProjectCompleted.AsSuccessfully(directory) : BuildProjectCompleted.AsFailure());
    }

    private Task Fail() => header.Reply(BuildProjectCompleted.AsFailure());
}
