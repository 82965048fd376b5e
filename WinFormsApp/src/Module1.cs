internal partial class Module1
{
    /// <summary>
    /// Shared process-wide; counts start at zero and the flag false until set.
    /// </summary>
    internal static int ProgressCount;
    internal static App.Progress.State CurrentProgressState;
    internal static bool IsProgressActive;
    internal static App.Progress.State PreviousProgressState;
    internal static int ProgressIndex;
    internal static App.Progress.State NextProgressState;
    internal static App.Progress.State LastProgressState;
}
