namespace Obrotro.Console.CommonControls.Services
{
    /// <summary>
    /// The icon a message dialog shows.
    /// </summary>
    public enum MessageDialogIcon
    {
        Message,
        Warning,
        Error,
        Question
    }
}
