/*
 * Code-behind for the synchronize-folder view; it only loads its XAML through InitializeComponent.
 */
using System.Windows.Controls;

namespace Obnolia.AkasaBochche.Client.Views
{
    /// <summary>
    /// Interaction logic for SynchronizeFolderCommandView.xaml
    /// </summary>
    public partial class SynchronizeFolderCommandView : UserControl
    {
        public SynchronizeFolderCommandView()
        {
            InitializeComponent();
        }
    }
}
