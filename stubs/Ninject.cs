// Stand-in for Ninject (no registry serves it): only the members CompositionRoot calls,
// each binding registered as a singleton in Microsoft.Extensions.DependencyInjection.
using Microsoft.Extensions.DependencyInjection;

namespace Ninject
{
    public interface IContext
    {
        StandardKernel Kernel { get; }
    }

    public class StandardKernel : IContext
    {
        private readonly IServiceCollection _services = new ServiceCollection();
        private IServiceProvider _provider;

        public StandardKernel(params Modules.NinjectModule[] modules)
        {
            foreach (var module in modules)
            {
                module.Load(this);
            }
        }

        StandardKernel IContext.Kernel => this;

        public Binding<T> Bind<T>() where T : class => new(_services, this);

        /// <summary>
        /// The provider is built on the first Get, so bindings added later are ignored, unlike in
        /// Ninject.
        /// </summary>
        public T Get<T>() => (_provider ??= _services.BuildServiceProvider()).GetRequiredService<T>();
    }

    public class Binding<T>(IServiceCollection services, IContext context) where T : class
    {
        public Binding<T> ToSelf() => To<T>();

        public Binding<T> To<TImplementation>() where TImplementation : T =>
            Add(new(typeof(T), typeof(TImplementation), ServiceLifetime.Singleton));

        public Binding<T> ToConstant(T value) => Add(new(typeof(T), value));

        public Binding<T> ToMethod(Func<IContext, T> method) =>
            Add(new(typeof(T), _ => method(context), ServiceLifetime.Singleton));

        /// <summary>
        /// Does nothing because every binding here is already a singleton; in Ninject bindings are
        /// transient unless this is called.
        /// </summary>
        public void InSingletonScope()
        {
        }

        private Binding<T> Add(ServiceDescriptor descriptor)
        {
            services.Add(descriptor);
            return this;
        }
    }
}

namespace Ninject.Modules
{
    public abstract class NinjectModule
    {
        private StandardKernel _kernel;

        public abstract void Load();

        internal void Load(StandardKernel kernel)
        {
            _kernel = kernel;
            Load();
        }

        protected Binding<T> Bind<T>() where T : class => _kernel.Bind<T>();
    }
}
