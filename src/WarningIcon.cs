/*
 * Provides a CommonIcon that shows the warning icon by default, by setting IconType in its
 * constructor; the class is marked obsolete in favour of setting IconType to Warning directly.
 */
using System.Diagnostics.CodeAnalysis;
using Obrotro.Console.CommonControls.Services;

namespace Obrotro.Console.CommonControls
{
    [SuppressMessage(
        "Microsoft.Performance",
        "CA1812:AvoidUninstantiatedInternalClasses",
        Justification = "This class is instantiated in BOLTPreferences.xaml")]
    [System.Obsolete("This control should no longer be used, use CommonIcon IconType Warning instead.")]
    public class WarningIcon : CommonIcon
    {
        public WarningIcon()
        {
            IconType = MessageDialogIcon.Warning;
        }
    }
}
