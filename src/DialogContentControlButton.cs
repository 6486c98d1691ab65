namespace Obrotro.Console.CommonControls
{
    /// <summary>
    /// The standard set of buttons a dialog shows.
    /// </summary>
    public enum DialogContentControlButton
    {
        Ok,
        OkCancel,
        Close,
        YesNo,
        RetryOkCancel,
        Cancel,
        Custom
    }
}
