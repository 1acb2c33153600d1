/*
 * Drives the module through the broker as a host would, collecting errors, log lines and host
 * output in queues. xUnit creates a new instance for each test, so each test gets its own broker
 * and module. The build tests run a real dotnet build under the temp path, and the successful ones
 * drop their artifacts.
 */
using System.Collections.Concurrent;
using AgentModel.Implementations;
using MessageBus;
using ProjectBuilding.Messages;
using ProjectBuilding.Messages.CommandResults;
using ProjectBuilding.Messages.Commands;
using ProjectBuilding.Messages.Events;
using SourceGenerator.Domain.Logger;
using UniformResourceName;
using Xunit;

namespace ProjectBuilding.Tests;

public class ProjectBuildingTests
{
    private readonly MessageBroker _broker = new();
    private readonly ConcurrentQueue<Exception> _errors = new();
    private readonly ConcurrentQueue<string> _logs = new();
    private readonly ConcurrentQueue<string> _printed = new();
    private readonly CompositionRoot _module;

    public ProjectBuildingTests()
    {
        _module = new CompositionRoot(_broker, new Agent<Exception>(_errors.Enqueue),
            new Agent<LogMessage>(message => _logs.Enqueue(message.Text)), _broker.AddressOf("ProjectBuilding"));
        _broker.Register("ProjectBuilding", _module);
    }

    [Fact]
    public async Task GeneratesOneRevisionPerSetOfComponentsAndNoneForAnEmptyProject()
    {
        var main = new ProjectComponent(Guid.NewGuid(), new Urn("urn:plc:pou:main"));
        var task = new ProjectComponent(Guid.NewGuid(), new Urn("urn:plc:task:cyclic"));

        // The same two components give the same revision twice, one component gives another, and
        // no components give null, because Generate fails and Revision then returns null.
        string[] revisions = [await Revision(main, task), await Revision(main, task), await Revision(main), await Revision()];

        Assert.Matches("^[0-9a-f]{64}$", revisions[0]);
        Assert.Equal(revisions[0], revisions[1]);
        Assert.NotEqual(revisions[0], revisions[2]);
        Assert.Null(revisions[3]);
    }

    [Fact]
    public async Task BuildsTheOwnersRevisionForTheTargetAndDropsItsArtifacts()
    {
        var host = Host("urn:plc:pou:main", "urn:plc:task:cyclic");
        await _broker.Send(new CodeGenerationInitializedEvent("target-1"));

        await host.Build();

        var path = host.Completed.ProjectPath;
        // The host prints the revision first, so the text after "revision " is the revision the
        // path must end with.
        var revision = _printed.First()["revision ".Length..];
        Assert.Equal(["revision " + revision, "build prepared", "build succeeded: " + path], _printed);
        // The expected path shows the default build root, ProjectBuilding under the temp path,
        // followed by project id and revision.
        Assert.Equal(Path.Combine(Path.GetTempPath(), "ProjectBuilding", host.ProjectUId.ToString(), revision), path);
        Assert.True(File.Exists(Path.Combine(path, "bin", "Debug", "net10.0", "Project.dll")));
        Assert.Contains(_logs, line => line.StartsWith("Generated") && line.EndsWith("target-1."));
        Assert.Contains("Build succeeded.", _logs);

        await _broker.Send(new DropBuildArtifactsCommand(path));
        await _broker.Send(new DropBuildArtifactsCommand(path));
        Assert.False(Directory.Exists(path));
        Assert.Empty(_errors);
    }

    [Fact]
    public async Task BuildFailsWithoutOwnerTargetOrComponentsAndReportsErrors()
    {
        var inbox = new Inbox();
        // With no host registered the revision query gets no answer, so the dispatcher times out
        // and the build fails; the TimeoutException is the first error.
        await _broker.Send(new BuildProjectCommand(new(inbox)));
        Assert.False(((BuildProjectCompleted)Assert.Single(inbox)).IsSuccessful());

        // No target is set yet, so this build prints "build prepared", then generation throws
        // InvalidOperationException and the build fails.
        await Host("urn:plc:pou:main").Build();
        await _broker.Send(new CodeGenerationInitializedEvent("target-1"));
        // This host replaces the previous one under the name Host. It has no components, so
        // Generate fails, the host answers with a failure and the build fails before preparation.
        await Host().Build();
        await _module.UnhandledError(new ArgumentException());

        Assert.Equal(["build prepared", "build failed", "build failed"], _printed.Skip(1));
        Assert.Equal([typeof(TimeoutException), typeof(InvalidOperationException), typeof(ArgumentException)],
            _errors.Select(error => error.GetType()));
    }

    [Fact]
    public async Task ASecondBuildCancelsTheRunningOne()
    {
        var host = Host("urn:plc:pou:main");
        await _broker.Send(new CodeGenerationInitializedEvent("target-1"));

        // The first build is not awaited, so it is still running when the second one renews the
        // cancellation token and cancels it.
        var first = host.Build();
        await host.Build();
        await first;

        Assert.Contains("build cancelled", _printed);
        Assert.StartsWith("build succeeded", _printed.Last());
        await _broker.Send(new DropBuildArtifactsCommand(host.Completed.ProjectPath));
    }

    private ProjectHost Host(params string[] pluginUrns)
    {
        var host = new ProjectHost(_broker, pluginUrns, _printed.Enqueue);
        _broker.Register("Host", host);
        return host;
    }

    private async Task<string> Revision(params ProjectComponent[] components)
    {
        var inbox = new Inbox();
        string revision = null;
        await _broker.Send(new GenerateProjectRevisionCommand(new(inbox), [.. components]));
        await ((GenerateProjectRevisionResult)Assert.Single(inbox)).Handle(
            ok => Task.FromResult(revision = ok), () => Task.CompletedTask);
        return revision;
    }

    /// <summary>
    /// Records every reply sent to it, so a test can send commands to the module without a host.
    /// </summary>
    private sealed class Inbox : List<Message>, IReturnAddress
    {
        public Task Send(Message message)
        {
            Add(message);
            return Task.CompletedTask;
        }
    }
}
