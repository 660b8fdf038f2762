// Stand-ins for small outside libraries that can't be had: the cloud-services access token type,
// the Windows API Code Pack taskbar (its progress is not shown by this stand-in), and the
// System.Windows.Interactivity trigger-action base.
using System.Windows;

namespace ObsaDex.CloudServices.Api.OAuth
{
    public class ObsaDexAccessToken
    {
    }
}

namespace Microsoft.WindowsAPICodePack.Taskbar
{
    public enum TaskbarProgressBarState
    {
        NoProgress,
        Indeterminate,
        Normal,
    }

    public class TaskbarManager
    {
        /// <summary>False: this stand-in has no taskbar to show progress on.</summary>
        public static bool IsPlatformSupported => false;

        public static TaskbarManager Instance { get; } = new TaskbarManager();

        public void SetProgressState(TaskbarProgressBarState state)
        {
        }

        public void SetProgressValue(int currentValue, int maximumValue)
        {
        }
    }
}

namespace System.Windows.Interactivity
{
    /// <summary>An action a trigger runs on the element it is attached to.</summary>
    public abstract class TriggerAction<T> : DependencyObject where T : DependencyObject
    {
        protected T AssociatedObject { get; set; }

        protected abstract void Invoke(object parameter);
    }
}
