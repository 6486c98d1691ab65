/*
 * Checks UIErrorCollection: strings, exceptions and other collections added to it flatten into one
 * ordered sequence of messages, and it reports an exception only when it holds exactly one error
 * and that error is an exception.
 */
using System;
using System.Linq;
using Xunit;

namespace Obrotro.Console.CommonControls.Tests.Common
{
    public class UIErrorCollectionTests
    {
        [Fact]
        public void EnumeratesStringsAndExceptionMessagesInOrder()
        {
            var errors = new UIErrorCollection();
            errors.Add("first");
            errors.Add(new InvalidOperationException("second"));
            var more = new UIErrorCollection(new ArgumentException("third"));
            more.Add("fourth");
            // Adding another collection appends that collection's messages in their order, which
            // is why Count is 4 and not 3.
            errors.Add(more);

            Assert.Equal(new[] { "first", "second", "third", "fourth" }, errors.ToArray());
            Assert.Equal(4, errors.Count);
        }

        [Theory]
        [InlineData(true, false, true)]
        [InlineData(false, true, false)]
        [InlineData(true, true, false)]
        [InlineData(false, false, false)]
        public void ErrorIsExceptionOnlyForOneException(bool firstIsException, bool addSecond, bool expected)
        {
            var exception = new InvalidOperationException("boom");
            var errors = firstIsException ? new UIErrorCollection(exception) : new UIErrorCollection();
            if (!firstIsException)
            {
                errors.Add("message");
            }

            if (addSecond)
            {
                errors.Add(new InvalidOperationException("other"));
            }

            // Only the first row, a single exception and nothing else, gives true and the same
            // exception instance. A string message or any second entry gives false and null.
            Assert.Equal(expected, errors.ErrorIsException);
            Assert.Equal(expected ? exception : null, errors.ErrorException);
        }
    }
}
