/*
 * Code-behind for the main window; after loading the XAML, it sets DataContext to a MainViewModel
 * obtained from App.Resolve.
 */
using System.Windows.Controls;
using Obnolia.AkasaBochche.Client.ViewModels;
using MahApps.Metro.Controls;

namespace Obnolia.AkasaBochche.Client.Views
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : MetroWindow
    {
        public MainWindow()
        {
            InitializeComponent();
            DataContext = App.Resolve<MainViewModel>();
        }
    }
}
