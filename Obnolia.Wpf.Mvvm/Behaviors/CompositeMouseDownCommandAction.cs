/*
 * Used as a trigger action on a framework element, it picks one of two bindable commands by the
 * click count of the mouse-button event it receives and runs the chosen one with the shared
 * CommandParameter.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace Obnolia.Wpf.Mvvm.Behaviors
{
    public class CompositeMouseDownCommandAction : TriggerAction<FrameworkElement>
    {
        /// <summary>
        /// Dependency properties collection
        /// </summary>
        public static readonly DependencyProperty SingleClickCommandProperty = DependencyProperty.Register("SingleClickCommand", typeof(ICommand), typeof(CompositeMouseDownCommandAction), new UIPropertyMetadata(null));
        public static readonly DependencyProperty DoubleClickCommandProperty = DependencyProperty.Register("DoubleClickCommand", typeof(ICommand), typeof(CompositeMouseDownCommandAction), new UIPropertyMetadata(null));
        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register("CommandParameter", typeof(object), typeof(CompositeMouseDownCommandAction), new UIPropertyMetadata(null));

        /// <summary>
        /// Gets or sets the specified command.
        /// </summary>
        /// <value>The command property.</value>
        public ICommand SingleClickCommand
        {
            get { return (ICommand)GetValue(SingleClickCommandProperty); }
            set { SetValue(SingleClickCommandProperty, value); }
        }

        public ICommand DoubleClickCommand
        {
            get { return (ICommand)GetValue(DoubleClickCommandProperty); }
            set { SetValue(DoubleClickCommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets the command parameter.
        /// </summary>
        /// <value>The command parameter.</value>
        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        /// <summary>
        /// Invokes the action.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        protected override void Invoke(object parameter)
        {
            // The trigger's parameter must be mouse-button event args; anything else, null
            // included, makes the action do nothing.
            var e = parameter as MouseButtonEventArgs;
            if (e == null)
                return;

            // A double click arrives as two presses, the first with ClickCount 1, so the
            // single-click command runs before the double-click one.
            if (e.ClickCount == 1)
                ExecuteCommand(SingleClickCommand);
            
            // A count of 3 or more, as from a triple click, matches neither branch and runs
            // nothing.
            if (e.ClickCount == 2)
                ExecuteCommand(DoubleClickCommand);
        }

        private void ExecuteCommand(ICommand commandToExecute)
        {
            // An unbound command is skipped; a bound one runs only if CanExecute accepts the same
            // CommandParameter it will be given.
            if (commandToExecute == null) return; 
            if (commandToExecute.CanExecute(CommandParameter))
                commandToExecute.Execute(CommandParameter);
        }

    }
}
