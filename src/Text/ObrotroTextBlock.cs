using System.Windows.Controls;

namespace Obrotro.Console.CommonControls.Text
{
    /// <summary>
    /// The text block of the library's data grid cells; its style is looked up by this type.
    /// </summary>
    public class ObrotroTextBlock : TextBlock
    {
    }
}
