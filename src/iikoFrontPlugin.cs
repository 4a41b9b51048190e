/*
 * Acts as the front-office plugin entry point. The constructor sets up Serilog with a Sentry sink
 * and a host sink, starts the view session and the payment module (which receives the shared
 * disposal stack), then logs a start message. Dispose tears this down in reverse: it stops the
 * payment module, disposes the stacked subscriptions, shuts the view session down and flushes the
 * logger. Most failures go to the host log instead of propagating.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Awesome.Iiko.ViewSession;
using Plugin.Extension;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Sentry;
using Serilog;

namespace Plugin
{
    [PluginLicenseModuleId(21016318)]
    public sealed class EntryPoint : IFrontPlugin
    {
        /// <summary>
        /// Because this is a stack, subscriptions are disposed last-in, first-out, which reverses
        /// the order they were registered.
        /// </summary>
        private readonly Stack<IDisposable>
            subscriptions; // Things to dispose when plugin is destroyed (Dispose is called)
        
        public EntryPoint()
        {
            subscriptions = new Stack<IDisposable>();

            try
            {
                // The logger is configured first so later steps can log. If any step throws, the
                // remaining steps are skipped and only the error is logged, so the plugin can be
                // left partly started.
                InitializeComponents();
                ViewSession.Initialize();
                NewPay.Main.Run(subscriptions);
                Log.Warning("Start project:{ProjectName}, version:{ReleaseVersion}, env:{ReleaseType}",
                    "iiko-fps",
                    "0.7.1",
                    "dev");
            }
            catch (Exception ex)
            {
                PluginContext.Log.Error(ex.Message, ex);
            }
        }

        private void InitializeComponents()
        {
            InitializeLogger();
            NewPay.PluginContext.Initialize();
        }

        private static void InitializeLogger()
        {
           Log.Logger = new LoggerConfiguration()
               .Enrich.WithProperty("ProjectName", "iiko-fps")
               .Enrich.WithProperty("SourceName", "plugin")
               .Enrich.WithProperty("ReleaseVersion", "0.7.1")
               .Enrich.WithProperty("ReleaseType", "dev")
               .WriteTo.Sentry(item =>
               {
                   item.Dsn = Environment.GetEnvironmentVariable("SENTRY_DSN") ?? "";
                   item.SendDefaultPii = true;
                   item.StackTraceMode = StackTraceMode.Enhanced;
                   item.MaxBreadcrumbs = 300;
                   item.Environment = "dev";
                   item.Release = "0.7.1";
                   // Information-level events only become breadcrumbs, while Warning and above are
                   // sent as Sentry events. That is why the start message is logged at Warning.
                   item.MinimumBreadcrumbLevel = Serilog.Events.LogEventLevel.Information;
                   item.MinimumEventLevel = Serilog.Events.LogEventLevel.Warning;
                   item.DefaultTags.Add("ProjectName", "iiko-fps");
                   item.DefaultTags.Add("SourceName", "plugin");
                   item.DefaultTags.Add("ReleaseVersion", "0.7.1");
                   item.DefaultTags.Add("ReleaseType", "dev");
                   AddIikoTags(item);
               })
               .WriteTo.IikoSink(null)
               .CreateLogger();
        }
        
        /// <summary>
        /// Tags every Sentry event with the host terminal's id and name and the restaurant's
        /// company and department.
        /// </summary>
        private static void AddIikoTags(Sentry.Serilog.SentrySerilogOptions options)
        {
            var terminal = PluginContext.Operations.GetHostTerminal();
            options.DefaultTags.Add("TerminalId", terminal.Id.ToString());
            options.DefaultTags.Add("TerminalName", terminal.Name);

            var restaurant = PluginContext.Operations.GetHostRestaurant();
            options.DefaultTags.Add("CompanyName", restaurant.CompanyName);
            options.DefaultTags.Add("DepartmentId", restaurant.DepartmentId.ToString());
        }

        public void Dispose()
        {
            try
            {
                // InvalidComObjectException is ignored without logging; any other exception is
                // logged and teardown continues.
                NewPay.Main.Stop();
            }
            catch (InvalidComObjectException)
            {
            }
            catch (Exception ex)
            {
                PluginContext.Log.Error(ex.Message, ex);
            }

            // Each pop has its own try, so one failing disposable does not stop the rest from
            // being disposed.
            while (subscriptions.Any())
                try
                {
                    subscriptions.Pop().Dispose();
                }
                catch(InvalidComObjectException){ }
                catch (Exception ex)
                {
                    PluginContext.Log.Error(ex.Message, ex);
                }

            try
            {
                ViewSession.Shutdown();
            }
            catch (Exception ex)
            {
                PluginContext.Log.Error(ex.Message, ex);
            }

            // Flushes buffered Serilog events. The final message below goes only through the
            // host's own log.
            Log.CloseAndFlush();
            PluginContext.Log.Info("Plugin stopped.");
        }
    }
}
