// Stand-in for the IVI VISA.NET shared components (Ivi.Visa.dll), which are not served here.
// TwoWireScripter only names this interface to hand its assembly to the scripts it compiles.
namespace Ivi.Visa
{
    public interface IMessageBasedSession
    {
    }
}
