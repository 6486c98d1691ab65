/*
 * Checks that UIResponseTimer, disposed at the end of a using block, logs one message when the
 * block took more than 500 milliseconds and none when the block returns at once.
 */
using System.Threading;
using Xunit;

namespace Obrotro.Console.CommonControls.Tests.Common
{
    public class UIResponseTimerTests
    {
        [Fact]
        public void SlowBlockIsLogged()
        {
            var log = new RecordingLog();
            using (new UIResponseTimer(log, "Slow"))
            {
                // 600 ms is over the 500 ms threshold with some margin.
                Thread.Sleep(600);
            }

            var message = Assert.Single(log.Messages);
            Assert.StartsWith("UI Operation 'Slow' took longer than 500ms (", message);
        }

        [Fact]
        public void FastBlockIsNotLogged()
        {
            var log = new RecordingLog();
            using (new UIResponseTimer(log, "Fast"))
            {
            }

            Assert.Empty(log.Messages);
        }
    }
}
