namespace Obrotro.Console.CommonControls.Services
{
    /// <summary>
    /// The standard button that closed a message dialog.
    /// </summary>
    public enum MessageDialogButton
    {
        Ok,
        Cancel,
        Close,
        Yes,
        No,
        Retry,
        Custom
    }
}
