/*
 * Runs the module from the console: the first argument names the code generation target and the
 * remaining ones are plugin URNs of one project. A broker links the module's end point with a
 * ProjectHost. The host answers the module's revision query by first asking the module to hash its
 * components into a revision, and it records the build results sent back to it. The target event
 * goes out before Build, since a build without a target fails, and artifacts are dropped only
 * after a successful build.
 */
using System.Collections.Immutable;
using AgentModel.Implementations;
using MessageBus;
using ProjectBuilding;
using ProjectBuilding.Messages;
using ProjectBuilding.Messages.CommandResults;
using ProjectBuilding.Messages.Commands;
using ProjectBuilding.Messages.Events;
using ProjectBuilding.Messages.Query;
using ProjectBuilding.Messages.Responses;
using SourceGenerator.Domain.Logger;
using UniformResourceName;

// Plays the development environment that loads the module.
var broker = new MessageBroker();
var errors = new Agent<Exception>(exception => Console.WriteLine($"error: {exception.Message}"));
var log = new Agent<LogMessage>(message => Console.WriteLine($"log: {message}"));
broker.Register("ProjectBuilding", new CompositionRoot(broker, errors, log, broker.AddressOf("ProjectBuilding")));
var host = new ProjectHost(broker, args.Skip(1), Console.WriteLine);
broker.Register("Host", host);

await broker.Send(new CodeGenerationInitializedEvent(args[0]));
await host.Build();
// Completed can be read as soon as Build ends because the broker awaits every delivery, so the
// replies sent to Host have been handled by then.
if (host.Completed.IsSuccessful())
{
    await broker.Send(new DropBuildArtifactsCommand(host.Completed.ProjectPath));
    Console.WriteLine($"dropped {host.Completed.ProjectPath}");
}

public class ProjectHost(MessageBroker broker, IEnumerable<string> pluginUrns, Action<string> print) : IMessageEndPoint
{
    /// <summary>
    /// Ids are drawn once, when the host is created, so repeated builds of this host hash to the
    /// same revision and thus the same build directory.
    /// </summary>
    private readonly ImmutableArray<ProjectComponent> _components =
        [.. pluginUrns.Select(urn => new ProjectComponent(Guid.NewGuid(), new Urn(urn)))];
    private ProjectRevisionQuery _query;

    public Guid ProjectUId { get; } = Guid.NewGuid();

    public BuildProjectCompleted Completed { get; private set; }

    public Task Build() => broker.Send(new BuildProjectCommand(new(broker.AddressOf("Host"))));

    public Task Handle(Message message)
    {
        switch (message)
        {
            case ProjectRevisionQuery query:
                // The query is kept so the answer can go to its header once the revision result
                // for the command below comes back to Host.
                _query = query;
                return broker.Send(new GenerateProjectRevisionCommand(new(broker.AddressOf("Host")), _components));
            case GenerateProjectRevisionResult result:
                return result.Handle(
                    revision =>
                    {
                        print($"revision {revision}");
                        return _query.Header.Reply(ProjectRevisionResponse.AsSuccess(ProjectUId, revision));
                    },
                    () => _query.Header.Reply(ProjectRevisionResponse.AsFailure()));
            case BuildProjectPreparationCompleted:
                print("build prepared");
                break;
            case BuildProjectCompleted completed:
                Completed = completed;
                print(completed.IsSuccessful() ? $"build succeeded: {completed.ProjectPath}"
                    : completed.IsCancelled ? "build cancelled" : "build failed");
                break;
        }

        return Task.CompletedTask;
    }

    public bool CanHandle(Event @event) => false;

    public Task UnhandledError(Exception exception)
    {
        print($"error: {exception.Message}");
        return Task.CompletedTask;
    }
}
