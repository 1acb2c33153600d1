/*
 * Routes the module's incoming messages by type to the application services, each through the
 * domain handlers. The two commands that reply through their header run asynchronous handlers,
 * while the others run synchronous actions adapted by the private Handle. A
 * ProjectRevisionResponse confirms the revision query a BuildProjectService dispatched. Messages
 * of any other type, such as the module's own broadcast revision query, are ignored.
 */
using AgentModel.Contract;
using MessageBus;
using ProjectBuilding.Application;
using ProjectBuilding.Application.BuildProjectSaga;
using ProjectBuilding.Messages.Commands;
using ProjectBuilding.Messages.Events;
using ProjectBuilding.Messages.Responses;

namespace ProjectBuilding.Infrastructure.Adapters;

public class MessageAdapter(
    IDomainHandlers domainHandlers,
    IMessageDispatcherWithConfirmation dispatcher,
    IGenerateProjectRevisionService generateProjectRevisionService,
    IBuildProjectServiceFactory buildProjectServiceFactory,
    IDeleteDirectory deleteDirectory,
    IChangeCodeGenerationTargetService changeCodeGenerationTargetService,
    IAgent<Exception> errorHandler)
{
    public Task Handle(Message message) => message switch
    {
        GenerateProjectRevisionCommand command => domainHandlers.Handle(
            () => command.Header.Reply(generateProjectRevisionService.Generate(command.ProjectComponents))),
        BuildProjectCommand command => domainHandlers.Handle(() => buildProjectServiceFactory.Create(command.Header).Build()),
        DropBuildArtifactsCommand command => Handle(() => deleteDirectory.Delete(command.Path)),
        CodeGenerationInitializedEvent @event => Handle(() => changeCodeGenerationTargetService.Change(@event.TargetUId)),
        ProjectRevisionResponse response => Handle(() => dispatcher.Confirm(response)),
        _ => Task.CompletedTask
    };

    public bool CanHandle(Event @event) => @event is CodeGenerationInitializedEvent;

    public Task UnhandledError(Exception exception)
    {
        errorHandler.Post(exception);
        return Task.CompletedTask;
    }

    private Task Handle(Action handler) => domainHandlers.Handle(() =>
    {
        handler();
        return Task.CompletedTask;
    });
}
