/*
 * Checks the exact text that loading and unloading EntryPoint write to the host log. xUnit creates
 * the class anew for each test, so each test gets a fresh StringWriter and Host, and the Host
 * constructor repoints the static PluginContext at it. This shared static state works because
 * xUnit runs one class's tests one at a time.
 */
using System;
using System.IO;
using Plugin;
using Resto.Front.Api;
using Xunit;

namespace Tests
{
    public class EntryPointTests
    {
        private readonly StringWriter log = new StringWriter();

        public EntryPointTests() => new Host("Bar 2", "Cafe Pushkin LLC", log);

        [Fact]
        public void LoadRegistersNewPay()
        {
            using (new EntryPoint())
                Assert.Equal("INFO Registered NewPay\nWARN Start project:\"iiko-fps\", version:\"0.7.1\", env:\"dev\"\n", log.ToString());
        }

        [Fact]
        public void UnloadEndsWithPluginStopped()
        {
            new EntryPoint().Dispose();
            Assert.EndsWith("INFO NewPay stopped.\nINFO Unregistered NewPay\nINFO Plugin stopped.\n", log.ToString());
        }

        [Fact]
        public void FailedLoadLogsAnError()
        {
            // An unparsable DSN should make the load fail, leaving exactly one ERROR line in the
            // log.
            Environment.SetEnvironmentVariable("SENTRY_DSN", "not-a-dsn");
            new EntryPoint();
            Environment.SetEnvironmentVariable("SENTRY_DSN", null);
            Assert.Matches("^ERROR [^\n]+\n$", log.ToString());
        }
    }
}
