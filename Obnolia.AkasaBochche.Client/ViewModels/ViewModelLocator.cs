/*
 * Hands views their view models: Main comes from App.Resolve on each read, and CloudDrive is the
 * DriveViewModel of that resolved Main.
 */
namespace Obnolia.AkasaBochche.Client.ViewModels
{
    /// <summary>
    /// Gives the views their view models
    /// </summary>
    public class ViewModelLocator
    {
        public MainViewModel Main
        {
            get
            {
                return App.Resolve<MainViewModel>();
            }
        }

        public CloudDriveViewModel CloudDrive
        {
            get
            {
                return this.Main.DriveViewModel;
            }
        }
    }
}
