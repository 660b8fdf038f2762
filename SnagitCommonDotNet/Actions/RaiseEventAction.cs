/*
 * Trigger action that, whenever its trigger fires, raises the configured routed event on the
 * element it is attached to.
 */
using System.Windows;
using System.Windows.Interactivity;

namespace SnagitCommonDotNet.Actions
{
    public class RaiseEventAction : TriggerAction<FrameworkElement>
    {
        public RoutedEvent Event { get; set; }

        protected override void Invoke(object parameter)
        {
            AssociatedObject.RaiseEvent(new RoutedEventArgs(Event));
        }
    }
}
