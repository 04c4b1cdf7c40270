/*
 * Filters the items of the "Data" CollectionViewSource by whether their name contains the filter
 * text, ignoring case. The text comes from "filter" events on the EventAggregator. The view
 * listens for these only while it is loaded and, on loading, takes the last value already sent.
 * Each change refreshes the view, which runs DataFilter again for every item.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Obnolia.AkasaBochche.Client.Core.Data;
using Obnolia.Wpf.Mvvm.Communication;

namespace Obnolia.AkasaBochche.Client.Views
{
    /// <summary>
    /// Interaction logic for CloudDriveView.xaml
    /// </summary>
    public partial class CloudDriveView : UserControl, IEventListener
    {
        /// <summary>
        /// Current filter text; null or empty accepts every item.
        /// </summary>
        private string filterString = string.Empty;

        public CloudDriveView()
        {
            InitializeComponent();
            Loaded += CloudDriveViewLoaded;
            Unloaded += CloudDriveViewUnloaded;
        }

        #region IEventListener Members

        public void Invoke(object eventData)
        {
            // The text is lower-cased here and each name in DataFilter, so "Pho" matches
            // "photos.jpg".
            filterString = ((string) eventData).ToLower();
            var collection = (CollectionViewSource) FindResource("Data");
            // View is null until the source has a collection, and then there is nothing to
            // refresh.
            if (collection.View != null)
                collection.View.Refresh();
        }

        #endregion

        private void CloudDriveViewUnloaded(object sender, RoutedEventArgs e)
        {
            EventAggregator.UnRegister("filter", this);
        }

        private void CloudDriveViewLoaded(object sender, RoutedEventArgs e)
        {
            EventAggregator.Register("filter", this);
            filterString = EventAggregator.LastData("filter") as string;
            ICollectionView view = ((CollectionViewSource) FindResource("Data")).View;
            if (view != null)
                view.Refresh();
        }

        private void DataFilter(object sender, FilterEventArgs e)
        {
            if (string.IsNullOrEmpty(filterString))
            {
                e.Accepted = true;
                return;
            }
            // Every item in the source is expected to be a FolderData.
            var fd = (FolderData) e.Item;
            e.Accepted = fd.Name.ToLower().Contains(filterString);
        }
    }
}
