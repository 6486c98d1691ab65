/*
 * Checks that the formatted resource text for a selection count puts the number into the sentence,
 * through the static ControlResources accessor and through a ControlResourcesInstance alike.
 */
using Obrotro.Console.CommonControls.Properties;
using Xunit;

namespace Obrotro.Console.CommonControls.Tests.Core
{
    public class ControlResourcesTests
    {
        [Fact]
        public void FormatAccessorsPutTheirArgumentIntoTheText()
        {
            Assert.Equal("3 items selected", ControlResources.NodeResultPageViewModel_SelectionDisplayName_SelectedItems(3));
            Assert.Equal("7 items selected", new ControlResourcesInstance().NodeResultPageViewModel_SelectionDisplayName_SelectedItems(7));
        }
    }
}
