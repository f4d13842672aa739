/*
 * This test checks that AsyncResponse ignores messages its parser rejects, completes with the
 * first accepted value, and then unsubscribes its handler.
 */
using System;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.PresentationCore.Helpers;
using Xunit;

namespace TELTATRA.PresentationCore.Tests
{
    public class AsyncResponseTests
    {
        private event EventHandler<string> MessageReceived;

        [Fact]
        public async Task WaitResponseReturnsTheExpectedMessageAndDetaches()
        {
            var response = new AsyncResponse<int, string>(
                message => message.StartsWith("answer:") ? new GenericResult<int>(int.Parse(message.Substring(7))) : new GenericResult<int>(false, "other"),
                handler => MessageReceived += handler,
                handler => MessageReceived -= handler);

            var wait = response.WaitResponse(TimeSpan.FromSeconds(30), -1);
            MessageReceived?.Invoke(this, "noise");
            Assert.False(wait.IsCompleted);
            MessageReceived?.Invoke(this, "answer:42");

            Assert.Equal(42, await wait);
            // A null event proves the remove delegate ran and no handler is left attached.
            Assert.Null(MessageReceived);
        }
    }
}
