namespace Obnolia.AkasaBochche.Client
{
    using System.Windows;

    using Autofac;
    using Autofac.Builder;

    using Obnolia.AkasaBochche.Client.Core;
    using Obnolia.AkasaBochche.Client.Sky;
    using Obnolia.AkasaBochche.Client.ViewModels;
    using Obnolia.AkasaBochche.Sync;

    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Null until OnStartup builds it, so Resolve must not be called before startup has run.
        /// </summary>
        private IContainer _container;
        private readonly ContainerBuilder _builder = new ContainerBuilder();

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // Registrations must come first: the builder is built once, and anything registered
            // after the build is not in the container.
            this.RegisterDependencies();
            this.InitializeContainer();
        }

        private void InitializeContainer()
        {
            this._container = this._builder.Build(ContainerBuildOptions.None);
        }

        private void RegisterDependencies()
        {
            // Window and View Models
            this._builder.RegisterType<MainViewModel>().As<MainViewModel>().SingleInstance();

            // Services
            this._builder.RegisterType<SkyDriveLoginService>().As<ILoginService>();

            // we need a single instance of the communicator so that the login credentials can be reused by anyone
            // who has one
            this._builder.RegisterType<SkyDriveServiceCommunicator>().As<IServiceCommunicator>().SingleInstance();

            // status tracker
            this._builder.RegisterType<StatusViewModel>().As<IStatusTracker>().SingleInstance();

            // Not a single instance, so every resolve gets a new view model that can take its own
            // constructor argument.
            this._builder.RegisterType<SynchronizeFolderCommandViewModel>();

            // synchronization
            this._builder.RegisterType<SyncRepository>().SingleInstance();
            this._builder.RegisterType<Synchronizer>().SingleInstance();
        }

        /// <summary>
        /// Resolves the given type, this is a type shortcut method
        /// so that we don't have to pass in app around in the app
        /// </summary>
        public static T Resolve<T>(object parameter = null)
        {
            var app = (App) Current;
            if (parameter == null)
            {
                return app._container.Resolve<T>();
            }

            // The argument is matched by its runtime type, so the constructor parameter must be
            // declared as exactly that type. A null parameter resolves with no arguments.
            return app._container.Resolve<T>(new TypedParameter(parameter.GetType(), parameter));
        }
    }
}
