namespace Obrotro.Console.CommonControls.ProgressDisplay
{
    /// <summary>
    /// Where the operation of a progress window stands.
    /// </summary>
    public enum ProgressStatus
    {
        NotStarted,
        Running,
        Failed,
        Completed
    }
}
