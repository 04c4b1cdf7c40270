/*
 * Opens a 320 by 240 synchronization dialog for the folder currently selected in a Folders object,
 * and is enabled only when such a folder exists.
 */
namespace Obnolia.AkasaBochche.Client.Commands
{
    using Obnolia.AkasaBochche.Client.Core.Data;
    using Obnolia.AkasaBochche.Client.ViewModels;
    using Obnolia.Wpf.Mvvm.Commands;

    public class SynchronizeFolderDataCommand : CommandBase<Folders>
    {
        protected override void ExecuteCommand(Folders parameter)
        {
            if (parameter.CurrentFolderInformation == null)
            {
                return;
            }

            // The Folders goes to the container as a typed parameter, which builds a new view
            // model for it. A folder named Photos yields the title "Synchronize Photos".
            var dialogOptions = new DialogBoxService.DialogBoxOptions()
            {
                Width = 320,
                Height = 240,
                DataContext = App.Resolve<SynchronizeFolderCommandViewModel>(parameter),
                ShowTitleBar = true,
                Title = string.Format("Synchronize {0}", parameter.CurrentFolderInformation.Name)
            };

            DialogBoxService.ShowDialog<Views.SynchronizeFolderCommandView>(dialogOptions);
        }

        protected override bool CanExecuteCommand(Folders parameter)
        {
            return parameter != null && parameter.CurrentFolderInformation != null;
        }
    }
}
