/*
 * Checks that Helpers.ProcessException submits an error message followed by a trace message to the
 * shared message log, reading only the entries added after the count taken beforehand.
 */
using torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal;
using torneTec.SystemDesk.Core;
using Xunit;

namespace VariableDescriptionServices.Tests
{
    public class HelpersTests
    {
        [Fact]
        public void ProcessExceptionReportsTheErrorAndItsTrace()
        {
            var before = RawMessage.MessageLog.Count;

            // An empty exception message makes the error entry carry the fallback text instead.
            Helpers.ProcessException(new InvalidOperationException(string.Empty));

            var submitted = RawMessage.MessageLog.Skip(before).ToList();
            Assert.Equal(new[] { Severity.SevError, Severity.SevTrace }, submitted.Select(m => m.Severity).ToArray());
            Assert.Equal("No exception message available.", submitted[0].Parameters[0].Value);
            Assert.Contains("InvalidOperationException", submitted[1].Parameters.Last().Value);
        }
    }
}
