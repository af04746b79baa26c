/*
 * Checks that ExceptionHandler dispatches by exact exception type: the registered handler receives
 * the sender, and its true return value becomes the result.
 */
using System;
using Honeywell.Application.Services;
using Xunit;

namespace UnifyTool.Tests
{
    public class ExceptionHandlerTests
    {
        [Fact]
        public void ExceptionGoesToTheHandlerOfItsExactType()
        {
            var handler = new ExceptionHandler();
            object seenSender = null;
            handler.RegisterHandler<InvalidOperationException>((sender, e) =>
            {
                seenSender = sender;
                return true;
            });

            Assert.True(handler.HandleException(this, new InvalidOperationException()));
            Assert.Same(this, seenSender);
            // ObjectDisposedException derives from InvalidOperationException, yet it goes
            // unhandled, so a handler registered for a base type does not match a derived type.
            Assert.False(handler.HandleException(this, new ObjectDisposedException("camera")));
            Assert.False(handler.HandleException(this, new ArgumentException()));
        }
    }
}
