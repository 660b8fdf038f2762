/*
 * Declares a protected native pointer to the generated about-dialog controller interface.
 */
using SnagitCommonDotNet.About;

public partial class ManagedAboutDialogControllerBase : IAboutDialogController
{
    unsafe protected GeneratedClasses.IAboutDialogController* m_pIAboutDialogController;
}
