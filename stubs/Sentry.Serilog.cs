// Replacement for the Sentry.Serilog package, which no registry serves.
using System;
using Sentry;
using Sentry.Serilog;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;

namespace Sentry.Serilog
{
    public sealed class SentrySerilogOptions : SentryOptions, ILogEventSink
    {
        public LogEventLevel MinimumBreadcrumbLevel { get; set; }
        public LogEventLevel MinimumEventLevel { get; set; }

        public void Emit(LogEvent logEvent)
        {
            // Unlike Sentry.Serilog, which reports the exception, this drops logEvent.Exception.
            var message = logEvent.RenderMessage();
            if (logEvent.Level >= MinimumEventLevel)
                SentrySdk.CaptureMessage(message, (SentryLevel)Math.Max((int)logEvent.Level - 1, 0));
            else if (logEvent.Level >= MinimumBreadcrumbLevel)
                SentrySdk.AddBreadcrumb(message);
        }
    }
}

namespace Serilog
{
    public static class SentrySinkExtensions
    {
        public static LoggerConfiguration Sentry(this LoggerSinkConfiguration configuration, Action<SentrySerilogOptions> configure)
        {
            var options = new SentrySerilogOptions();
            configure(options);
            SentrySdk.Init(options);
            return configuration.Sink(options);
        }
    }
}
