/*
 * Builds the project-building module's object graph with a Ninject kernel and exposes it as a
 * message endpoint. The constructor loads InjectModule's bindings and adds the host-supplied error
 * agent, log agent, message broker and return address. It then resolves one MessageAdapter.
 * Handle, CanHandle and UnhandledError each forward to that adapter. Every binding is
 * singleton-scoped, so each service is built at most once per kernel and shared by all its
 * dependents.
 */
using System;
using System.Threading.Tasks;
using AgentModel;
using AgentModel.Contract;
using AgentModel.Implementations;
using MessageBus;
using Ninject;
using Ninject.Modules;
using ProjectBuilding.Application;
using ProjectBuilding.Application.BuildProjectSaga;
using ProjectBuilding.Infrastructure.Adapters;
using ProjectBuilding.Infrastructure.Details;
using SourceGenerator;
using SourceGenerator.Domain.Logger;

namespace ProjectBuilding;

public class CompositionRoot : IMessageEndPoint
{
    private readonly MessageAdapter _messageAdapter;

    public CompositionRoot(
        MessageBroker messageBroker,
        IAgent<Exception> errorHandler,
        IAgent<LogMessage> logAgent,
        IReturnAddress returnAddress)
    {
        var kernel = new StandardKernel(new InjectModule());
        kernel.Bind<IAgent<Exception>>().ToConstant(errorHandler).InSingletonScope();
        // The host's log agent is wrapped in a CompilerLogger. The logger gets the error-handler
        // agent bound above from the kernel when the logger is first resolved.
        kernel.Bind<IAgent<LogMessage>>()
            .ToMethod(context => new CompilerLogger(logAgent, context.Kernel.Get<IAgent<Exception>>()))
            .InSingletonScope();

        kernel.Bind<IMessageBus>().ToConstant(messageBroker).InSingletonScope();
        kernel.Bind<IReturnAddress>().ToConstant(returnAddress).InSingletonScope();
        
        // MessageAdapter is resolved only after every host-supplied binding is registered, so its
        // whole dependency graph can be built here. It is the only object the endpoint keeps.
        _messageAdapter = kernel.Get<MessageAdapter>();
    }

    public Task Handle(Message command)
    {
        return _messageAdapter.Handle(command);
    }

    public bool CanHandle(Event @event)
    {
        return _messageAdapter.CanHandle(@event);
    }

    public Task UnhandledError(Exception exception)
    {
        return _messageAdapter.UnhandledError(exception);
    }
}

internal class InjectModule : NinjectModule
{
    public override void Load()
    {
        Bind<MessageAdapter>().ToSelf().InSingletonScope();
        Bind<ISourceGenLogger>().To<CodeGenerationLogger>().InSingletonScope();
        Bind<ISourceGeneratorLibrary>().To<SourceGeneratorLibrary>().InSingletonScope();
        Bind<IChangeCodeGenerationTargetService>().To<ChangeCodeGenerationTargetService>().InSingletonScope();
        Bind<ICompileProjectService>().To<CompileProjectService>().InSingletonScope();
        Bind<IBuildProjectServiceFactory>().To<BuildProjectServiceFactory>().InSingletonScope();
        
        // Domain handlers and the confirming dispatcher are started by factory methods on first
        // resolution, not when the module loads. Both reuse the kernel's singleton error and log
        // agents.
        Bind<IDomainHandlers>().ToMethod(
                c => Agents.StartDomainHandlers(
                    c.Kernel.Get<IAgent<Exception>>(),
                    c.Kernel.Get<IAgent<LogMessage>>()))
            .InSingletonScope();
        const int extensionTimeoutMilliseconds = 7000;
        Bind<IMessageDispatcherWithConfirmation>().ToMethod(
                c => Agents.StartMessageDispatcherWithConfirmation(
                    c.Kernel.Get<IAgent<Exception>>(),
                    c.Kernel.Get<IAgent<LogMessage>>(),
                    extensionTimeoutMilliseconds))
            .InSingletonScope();
        Bind<IRunCompiler>().To<RunCompiler>().InSingletonScope();
        Bind<ISaveFileToDirectory>().To<SaveFileToDirectory>().InSingletonScope();
        Bind<IDeleteDirectory>().To<DeleteDirectory>().InSingletonScope();

        Bind<CommandLineArguments>().ToMethod(_ =>
        {
            // If there is no current Avalonia application, or its lifetime is not a classic
            // desktop one, lifetime is null and CommandLineArguments receives null. Because the
            // binding is a singleton, the arguments are read only once.
            var lifetime = Avalonia.Application.Current?.ApplicationLifetime as Avalonia.Controls.ApplicationLifetimes.IClassicDesktopStyleApplicationLifetime;
            return new CommandLineArguments(lifetime?.Args);
        }).InSingletonScope();
        Bind<IComputeHashService>().To<ComputeHashService>().InSingletonScope();
        Bind<IGenerateProjectRevisionService>().To<GenerateProjectRevisionService>().InSingletonScope();
        Bind<ICancellationAgent>().To<CancellationAgent>().InSingletonScope();
    }
}
