namespace Obnolia.AkasaBochche.Client.Actions.Behaviours
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Interactivity;

    using Obnolia.AkasaBochche.Client.Core.Data;
    using Obnolia.AkasaBochche.Client.ViewModels;

    /// <summary>
    /// Gets the details of the item that is double clicked in the list, through the
    /// GetDetailsCommand of the list's drive, so a folder opens and a file is fetched and opened
    /// </summary>
    public class SelectDoubleClickedItemBehaviour : Behavior<ItemsControl>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            this.AssociatedObject.PreviewMouseLeftButtonDown += this.WhenMouseDown;
        }

        protected override void OnDetaching()
        {
            this.AssociatedObject.PreviewMouseLeftButtonDown -= this.WhenMouseDown;
            base.OnDetaching();
        }

        private void WhenMouseDown(object sender, MouseButtonEventArgs e)
        {
            var element = e.OriginalSource as FrameworkElement;
            var drive = this.AssociatedObject.DataContext as CloudDriveViewModel;
            if (e.ClickCount == 2 && element != null && drive != null && element.DataContext is FolderData)
            {
                drive.GetDetailsCommand.Execute(element.DataContext);
            }
        }
    }
}
