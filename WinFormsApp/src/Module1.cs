internal partial class Module1
{
    /// <summary>
    /// Static, so all code reading this counter shares one value, which is zero until something
    /// assigns it.
    /// </summary>
    internal static int ExitCounter;
    /// <summary>
    /// Each Progress.State field starts at its type's default value until assigned.
    /// </summary>
    internal static CrtImplementationDetails.Progress.State MainProgressState;
    internal static bool StartupFlag;
    internal static CrtImplementationDetails.Progress.State UnloadProgressState;
    internal static int ExitGuard;
    internal static CrtImplementationDetails.Progress.State LoadProgressState;
    internal static CrtImplementationDetails.Progress.State RegisterProgressState;
}
