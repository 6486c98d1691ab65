namespace Obrotro.Console.Common.IconConverter
{
    /// <summary>
    /// How <see cref="IconConverterExtensions.ToBitmapSource"/> scales an icon frame to the wanted size.
    /// </summary>
    public enum ConversionMode
    {
        /// <summary>Scale with the best quality filter.</summary>
        BestQualityScaling
    }
}
