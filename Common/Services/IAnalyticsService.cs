namespace Obrotro.Console.Common.Services
{
    /// <summary>
    /// Records how the console is used.
    /// </summary>
    public interface IAnalyticsService
    {
        /// <summary>
        /// Records that a screen was shown.
        /// </summary>
        /// <param name="screenName">The name of the screen (the type name of the page).</param>
        void ScreenView(string screenName);
    }
}
