/*
 * View models for per-output settings. The base class adds nothing to ViewModelBase, and the email
 * and clipboard subclasses hold boolean options whose setters go through SetProperty, so bound
 * views can be notified of changes.
 */
using WPFCommonViewModel.ViewModel;
using ViewModelBase = WPFCommonViewModel.ViewModel.ViewModelBase;

namespace SnagitCommonDotNet.Outputs
{
    public class OutputOptionsViewModel : ViewModelBase
    {
    }

    public class EmailOptionsViewModel : OutputOptionsViewModel
    {
        private bool _pasteAsHtml;
        private bool _embedImagesInEmail;

        public bool PasteAsHTML
        {
            get { return _pasteAsHtml; }
            // The value is stored through SetProperty, which lets the ViewModelBase change
            // notification reach bindings on this option.
            set { SetProperty(ref _pasteAsHtml, value); }
        }

        public bool EmbedImagesInEmail
        {
            get { return _embedImagesInEmail; }
            set { SetProperty(ref _embedImagesInEmail, value); }
        }
    }

    public class ClipboardOptionsViewModel : OutputOptionsViewModel
    {
        private bool _preventClipboardTransparency;

        public bool PreventClipboardTransparency
        {
            get { return _preventClipboardTransparency; }
            set { SetProperty(ref _preventClipboardTransparency, value); }
        }
    }

    /// <summary>
    /// It defines no settings of its own, only a distinct type for program outputs.
    /// </summary>
    public class ProgramOutputOptionsViewModel : OutputOptionsViewModel
    {
    }
}
