/*
 * Copies the API's operation service into its own property, which stays null until Initialize
 * runs.
 */
namespace Plugin.NewPay
{
    internal static class PluginContext
    {
        public static Resto.Front.Api.IOperationService Operations { get; private set; }

        public static void Initialize()
        {
            Operations = Resto.Front.Api.PluginContext.Operations;
        }
    }
}
