namespace Obrotro.Console.CommonControls
{
    /// <summary>
    /// Screenreader helper class
    /// </summary>
    public static class ScreenReader
    {
        /// <summary>
        /// Null means the system setting has not been read yet.
        /// </summary>
        private static bool? _screenReader;

        /// <summary>
        /// Gets or sets a value indicating whether a screen reader is in use.
        /// </summary>
        /// <value>
        ///   <c>true</c> if enabled; otherwise, <c>false</c>.
        /// </value>
        public static bool Enabled
        {
            get
            {
                // The system setting is read once and cached. Later changes in Windows are not
                // seen unless the setter overwrites the cached value.
                if (_screenReader == null)
                {
                    var enabled = false;
                    NativeMethods.SystemParametersInfo(NativeMethods.SPI.GetScreenReader, 0, ref enabled, NativeMethods.SPIF.None);
                    _screenReader = enabled;
                }
                return _screenReader.Value;
            }
            set {
                _screenReader = value;
            }
        }
    }
}
