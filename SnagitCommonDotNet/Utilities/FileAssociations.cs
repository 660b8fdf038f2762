using System.Reflection;
using SnagitCommonDotNet.FileAccessing;

namespace SnagitCommonDotNet.Utilities
{
    public class FileAssociations
    {
        /// <summary>
        /// We should show a dialog like this to help the user set our apps as their default applications
        /// when prompted. Info on how to make new file association stuff for win8+
        /// http://msdn.microsoft.com/library/windows/desktop/dn535427.aspx
        /// http://www.pinvoke.net/default.aspx/shell32/ApplicationAssociationRegistrationUI.html
        /// </summary>
        public static void ShowFileAssociationsDialog()
        {
            // The registration name depends on the running assembly's major version, so it must
            // match what was registered for that version.
            int currentMajorVersion = Assembly.GetExecutingAssembly().GetName().Version.Major;

            // A cast through the COM interface, creating the shell's association registration UI
            // object.
            var shellRegistration = (IApplicationAssociationRegistrationUI)new ApplicationAssociationRegistrationUI();

            shellRegistration.LaunchAdvancedAssociationUI($"SnagIt.{currentMajorVersion}");
        }
    }
}
