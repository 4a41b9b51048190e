// Stand-in for iikoFront and its plugin API.
using System;
using System.IO;
using System.Reactive.Disposables;

namespace Resto.Front.Api
{
    public interface IFrontPlugin : IDisposable
    {
    }

    public interface IPaymentProcessor
    {
        string PaymentSystemKey { get; }
    }

    public interface IOperationService
    {
        Host GetHostTerminal();
        Host GetHostRestaurant();
        IDisposable RegisterPaymentSystem(IPaymentProcessor processor);
    }

    public static class PluginContext
    {
        public static Host Log { get; internal set; }
        public static IOperationService Operations { get; internal set; }
    }

    public sealed class Host : IOperationService
    {
        private readonly TextWriter log;

        public Host(string terminalName, string companyName, TextWriter log)
        {
            Name = terminalName;
            CompanyName = companyName;
            this.log = log;
            PluginContext.Log = this;
            PluginContext.Operations = this;
        }

        public Guid Id { get; } = Guid.NewGuid();
        public string Name { get; }
        public string CompanyName { get; }
        public Guid DepartmentId { get; } = Guid.NewGuid();

        public Host GetHostTerminal() => this;
        public Host GetHostRestaurant() => this;

        public void Info(string message) => log.WriteLine("INFO " + message);
        public void Warn(string message) => log.WriteLine("WARN " + message);
        /// <summary>
        /// The exception argument is discarded, so only the message is written, whereas iikoFront's
        /// log records the exception along with it.
        /// </summary>
        public void Error(string message, Exception exception) => log.WriteLine("ERROR " + message);

        public IDisposable RegisterPaymentSystem(IPaymentProcessor processor)
        {
            Info("Registered " + processor.PaymentSystemKey);
            return Disposable.Create(() => Info("Unregistered " + processor.PaymentSystemKey));
        }
    }
}

namespace Resto.Front.Api.Attributes
{
    public sealed class PluginLicenseModuleIdAttribute : Attribute
    {
        public PluginLicenseModuleIdAttribute(int moduleId)
        {
        }
    }
}
