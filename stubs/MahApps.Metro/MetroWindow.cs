// Stand-in for MahApps.Metro (not served by NuGet): a plain Window with the members that this project sets.
using System.Windows;
using System.Windows.Media;

namespace MahApps.Metro.Controls
{
    public class MetroWindow : Window
    {
        public bool ShowMaxRestoreButton
        {
            get { return ResizeMode != ResizeMode.CanMinimize; }
            set { ResizeMode = value ? ResizeMode.CanResize : ResizeMode.CanMinimize; }
        }

        public bool ShowTitleBar
        {
            get { return WindowStyle != WindowStyle.None; }
            set { WindowStyle = value ? WindowStyle.SingleBorderWindow : WindowStyle.None; }
        }

        public bool TitleCaps { get; set; }

        public Brush GlowBrush { get; set; }

        public bool WindowTransitionsEnabled { get; set; }
    }
}

namespace MahApps.Metro.Controls.Dialogs
{
    /// <summary>
    /// Marks the element whose context dialogs are shown for
    /// </summary>
    public static class DialogParticipation
    {
        public static readonly DependencyProperty RegisterProperty =
            DependencyProperty.RegisterAttached("Register", typeof(object), typeof(DialogParticipation));

        public static object GetRegister(DependencyObject element)
        {
            return element.GetValue(RegisterProperty);
        }

        public static void SetRegister(DependencyObject element, object context)
        {
            element.SetValue(RegisterProperty, context);
        }
    }
}
