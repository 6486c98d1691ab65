using Obrotro.Console.CommonControls.Properties;
using System.Windows.Media;

namespace Obrotro.Console.CommonControls
{
    /// <summary>
    /// Base UI fonts to be used form principle controls and add-ins.
    /// </summary>
    public static class UIFonts
    {
        /// <summary>
        /// The default font for CAG apps
        /// </summary>
        public static FontFamily BaseFont
        {
            // Each read converts the name from ControlResources again and returns a new
            // FontFamily.
            get { return (FontFamily)FontFamilyConverter.ConvertFrom(ControlResources.BaseFont); }
        }

        /// <summary>
        /// An alternative font for CAG apps
        /// </summary>
        public static FontFamily AlternativeFont
        {
            get { return (FontFamily)FontFamilyConverter.ConvertFrom(ControlResources.AlternativeFont); }
        }

        /// <summary>
        /// One shared converter serves both font properties.
        /// </summary>
        private static readonly FontFamilyConverter FontFamilyConverter = new FontFamilyConverter();
    }
}
