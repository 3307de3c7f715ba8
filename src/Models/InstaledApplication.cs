using System;

namespace LockyWinBlocker.Models
{
    /// <summary>
    /// Record of one installed package. IsKB is the only computed member: it is true exactly when
    /// KBNumber holds non-whitespace text, so null, empty or blank KBNumber all read as a regular
    /// package. The other properties are plain settable values with no checks, so the summaries
    /// describe what the data means, not any validation.
    /// </summary>
    class InstaledApplication
    {
        //
        // Summary:
        //     Gets the name of this Microsoft Windows Installer package.
        public string DisplayName { get; set; }
        //
        // Summary:
        //     Gets the uninstall string of this Microsoft Windows Installer package.
        public string UninstallString { get; set; }
        //
        // Summary:
        //     Gets the install location for this Microsoft Windows Installer package.
        public string InstallLocation { get; set; }
        //
        // Summary:
        //     Gets the knowledge-based article ID (KB) number for this update.
        public string KBNumber { get; set; }
        //
        // Summary:
        //     Gets a path to the icon of the windows installed package.
        public string DisplayIcon { get; set; }
        //
        // Summary:
        //     Gets the version number of the windows installed package.
        public string Version { get; set; }
        //
        // Summary:
        //     Gets the date on which the windows installed package was installed.
        public DateTime InstallDate { get; set; }
        //
        // Summary:
        //     Gets a value indicating whether the windows installed package is a system component.
        //     System components are not displayed by default.
        public bool IsSystemComponent { get; set; }
        //
        // Summary:
        //     Gets a value indicating whether this update is a knowledge-based article (KB).
        //     Knowledge-based articles contain detailed information on specific product issues,
        //     containing technical details on the issue, and usually a script or software solution
        //     that resolves the issue or facilitates a workaround.
        public bool IsKB => !string.IsNullOrWhiteSpace(KBNumber);
    }
}
