/*
 * Holds shared static commands for the sidebar: one opens the folder synchronization dialog, the
 * other starts the synchronizer.
 */
namespace Obnolia.AkasaBochche.Client.Commands
{
    using System.Windows.Input;

    using Obnolia.AkasaBochche.Client.Core.Data;
    using Obnolia.AkasaBochche.Sync;
    using Obnolia.Wpf.Mvvm.Commands;

    /// <summary>
    /// All the sidebar commands are put here
    /// </summary>
    public static class SidebarCommands
    {
        public static readonly ICommand SynchronizeCommand = new SynchronizeFolderDataCommand();

        public static readonly ICommand StartSynchronizerCommand = new RelayCommand(StartSynchronizer);

        private static void StartSynchronizer(object obj)
        {
            // The container registers Synchronizer as a single instance, so this starts the same
            // one MainViewModel exposes. The command parameter is ignored.
            var sync = App.Resolve<Synchronizer>();
            sync.Start();
        }
    }
}
