namespace Obrotro.Console.CommonControls.ListControls
{
    /// <summary>
    /// The control column that an <see cref="ObrotroGridView"/> shows before its own columns.
    /// </summary>
    public enum ControlColumnType
    {
        /// <summary>
        /// No control column.
        /// </summary>
        None
    }
}
