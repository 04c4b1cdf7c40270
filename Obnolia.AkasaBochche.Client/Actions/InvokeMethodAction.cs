namespace Obnolia.AkasaBochche.Client.Actions
{
    using System;
    using System.Windows;
    using System.Windows.Interactivity;

    /// <summary>
    /// Calls the public parameterless method named MethodName on TargetObject when triggered
    /// </summary>
    public class InvokeMethodAction : TriggerAction<DependencyObject>
    {
        public static readonly DependencyProperty TargetObjectProperty = DependencyProperty.Register("TargetObject", typeof(object), typeof(InvokeMethodAction), new UIPropertyMetadata(null));

        /// <summary>
        /// Gets or sets the name of the method to call
        /// </summary>
        public string MethodName { get; set; }

        /// <summary>
        /// Gets or sets the object whose method is called
        /// </summary>
        public object TargetObject
        {
            get { return this.GetValue(TargetObjectProperty); }
            set { this.SetValue(TargetObjectProperty, value); }
        }

        protected override void Invoke(object parameter)
        {
            // the binding of the target may not have resolved yet
            if (this.TargetObject != null)
            {
                this.TargetObject.GetType().GetMethod(this.MethodName, Type.EmptyTypes).Invoke(this.TargetObject, null);
            }
        }
    }
}
