/*
 * Registers a "NewPay" payment processor and pushes the handle it returns onto the caller's stack;
 * Stop only logs.
 */
using System;
using System.Collections.Generic;
using Resto.Front.Api;
using Serilog;

namespace Plugin.NewPay
{
    internal static class Main
    {
        public static void Run(Stack<IDisposable> subscriptions)
        {
            // This namespace's PluginContext takes precedence over the API's, so its Initialize
            // must run first or Operations is null.
            subscriptions.Push(PluginContext.Operations.RegisterPaymentSystem(new PaymentProcessor()));
        }

        public static void Stop()
        {
            Log.Information("NewPay stopped.");
        }
    }

    internal sealed class PaymentProcessor : IPaymentProcessor
    {
        public string PaymentSystemKey => "NewPay";
    }
}
