/*
 * Exposes the start-up page as a read/write pair, plus read-only printer, port and registry
 * access.
 */
namespace TouchBasedUI.Common
{
    public interface ISettings
    {
        string GetStartUpPage();

        void SetStartUpPage(string value);

        string PrinterName { get; }

        string PortName { get; }

        IRegistryHandler RegistryHandler { get; }
    }
}
