using System.Windows.Controls;

namespace Obnolia.AkasaBochche.Client.Views
{
    /// <summary>
    /// Interaction logic for Sidebar.xaml
    /// </summary>
    public partial class Sidebar : UserControl
    {
        /// <summary>
        /// InitializeComponent builds the control tree declared in Sidebar.xaml.
        /// </summary>
        public Sidebar()
        {
            InitializeComponent();
        }
    }
}
