/*
 * Lets an element be dragged: once attached, each mouse move with the left button held starts a
 * drag-and-drop that offers the element's DataContext as its data and allows only a copy.
 */
namespace Obnolia.AkasaBochche.Client.Actions.Behaviours
{
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Interactivity;

    /// <summary>
    /// Starts dragging the element's data when the mouse moves with the left button held
    /// </summary>
    public class AddDragEventsBehavior : Behavior<FrameworkElement>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            this.AssociatedObject.MouseMove += this.WhenMouseMoves;
        }

        protected override void OnDetaching()
        {
            this.AssociatedObject.MouseMove -= this.WhenMouseMoves;
            base.OnDetaching();
        }

        private void WhenMouseMoves(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // DoDragDrop blocks until the drop ends, so one held press starts one drag at a
                // time rather than one for each move.
                DragDrop.DoDragDrop(this.AssociatedObject, this.AssociatedObject.DataContext, DragDropEffects.Copy);
            }
        }
    }
}
