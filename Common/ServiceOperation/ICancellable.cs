namespace Obrotro.Console.Common.ServiceOperation
{
    /// <summary>
    /// An operation that can be cancelled.
    /// </summary>
    public interface ICancellable
    {
        /// <summary>
        /// Asks the operation to stop.
        /// </summary>
        void Cancel();
    }
}
