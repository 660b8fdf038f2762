using System;
using System.Windows.Input;
using System.Windows.Markup;
using WPFCommonViewModel.Command;
using ObsaDex.DependencyInjection;

namespace SnagitCommonDotNet.Utilities
{
    /// <summary>
    /// This is used to allow a redirect RelayCommand to be added to a xaml page and
    /// when the command is invoked, it will call the IRedirect interface for the 
    /// redirect that was set up by the caller.  Redirects can be added into the
    /// redirect keys.json file.  Refer to additional documentation on how to set up
    /// a redirect in the keys.json file.  Here is how you include it into your xaml:
    /// 
    /// List/Other/More information
    /// 
    /// The view model just needs to create a public ICommand object and the Model
    /// of the app just needs to respond to it if necessary.  The SnagitRedirect()
    /// method is provided to extension point implementations to open a browser to
    /// the desired page: SnagitRedirect.Redirect(Redirects.ReferralPage);
    /// If the view model code is just opening a browser to a page in response to
    /// it's "selection", then respond to it right away in the view model.
    /// THIS ->  SnagitRedirect redirect = new SnagitRedirect(Redirects.ReferralPage);
    /// Look at code in the extension point project for examples on this, and for items
    /// such as the discover us (HyperLink) control that can be used to embed a redirect
    /// on a word, say for a "Privacy Policy".
    /// </summary>
    [MarkupExtensionReturnType(typeof(RelayCommand))]
    public class HelpRedirectExtension : MarkupExtension
    {
        public string Target { get; set; }

        /// <summary>
        /// The command resolves IRedirect only when it runs, not when the XAML loads. If no
        /// redirect is available, invoking it does nothing.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return new RelayCommand(() => Dependency.DependencyContainer.Resolve<IRedirect>()?.LaunchHelpRedirect(Target));
        }
    }

    [MarkupExtensionReturnType(typeof(RelayCommand))]
    public class RedirectExtension : MarkupExtension
    {
        /// <summary>
        /// The key for the redirect, such as one of the values in Redirects.
        /// </summary>
        public string Target { get; set; }

        public RedirectExtension()
        {
        }

        /// <summary>
        /// Allows the positional XAML form with the target as its only argument.
        /// </summary>
        public RedirectExtension(string target)
        {
            Target = target;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // LaunchRedirect opens general pages, while the help extension uses
            // LaunchHelpRedirect.
            return new RelayCommand(() => Dependency.DependencyContainer.Resolve<IRedirect>()?.LaunchRedirect(Target));
        }
    }

    /// <summary>
    /// These key strings must match the redirect entries that the XAML descriptions say live in
    /// keys.json. Help keys are upper case and the general page keys are lower case.
    /// </summary>
    public static class Redirects
    {
        public static readonly string HelpPreset = "HELP_PRESET";
        public static readonly string HelpOneClick = "HELP_ONECLICK";
        public static readonly string HelpWhatsNew = "HELP_WHATSNEW";
        public static readonly string HelpAllInOneTab = "HELP_ALLINONE";
        public static readonly string HelpImageTab = "HELP_IMAGETAB";
        public static readonly string HelpVideoTab = "HELP_VIDEOTAB";
        public static readonly string HelpDelay = "HELP_DELAY";
        public static readonly string HelpSchedule = "HELP_SCHEDULE";
        public static readonly string HelpInterval = "HELP_INTERVAL";
        public static readonly string HelpCreateTheme = "HELP_CREATETHEME";
        public static readonly string HelpEditTheme = "HELP_EDITTHEME";

        public static readonly string HelpTutorialFirstCapture = "HELP_TUTORIAL_FIRSTCAPTURE";
        public static readonly string HelpTutorialScrollingCapture = "HELP_TUTORIAL_SCROLLINGCAPTURE";
        /// <summary>
        /// Unlike the other tutorial keys, this value has no TUTORIAL segment.
        /// </summary>
        public static readonly string HelpTutorialSmartMove = "HELP_SMARTMOVE";
        public static readonly string HelpTutorialPanoramicCapture = "HELP_TUTORIAL_PANORAMICCAPTURE";
        public static readonly string HelpTutorialGif = "HELP_TUTORIAL_GIF";
        public static readonly string HelpTutorialMarkup = "HELP_TUTORIAL_MARKUP";
        public static readonly string HelpTutorialTheming = "HELP_TUTORIAL_THEMING";
        public static readonly string HelpTutorialShare = "HELP_TUTORIAL_SHARE";
        public static readonly string HelpGrabText = "HELP_GRABTEXT";

        public static readonly string HelpEditorOptionsGeneral = "HELP_EDITOROPTIONS_GENERAL";
        public static readonly string HelpEditorOptionsEditor = "HELP_EDITOROPTIONS_EDITOR";
        public static readonly string HelpEditorOptionsOutputs = "HELP_EDITOROPTIONS_OUTPUTS";
        public static readonly string HelpEditorOptionsLibrary = "HELP_EDITOROPTIONS_LIBRARY";
        public static readonly string HelpEditorOptionsAdvanced = "HELP_EDITOROPTIONS_ADVANCED";

        public static readonly string SnagitLearningCenter = "snagitlearningcenter";
        public static readonly string SnagitFeedback = "snagitfeedback";

        public static readonly string TSSupport = "tssupport";

        // This link is for TudiCode to launch ObsaDex products page
        public static readonly string TSProducts = "tsproducts";

        public static readonly string TudiMoreInfo = "tudimoreinfo";

        /// <summary>
        /// This value does not follow the naming of its field.
        /// </summary>
        public static readonly string NotificationsLearnMore = "ipnshowmorebtn";

        public static readonly string NoWebcamSamplesReceived = "webcamfailnosamples";

        public static readonly string GetMoreOutputs = "snagitaccessories";
    }
}
