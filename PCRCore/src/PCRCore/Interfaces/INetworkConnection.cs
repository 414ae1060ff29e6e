/*
 * Reports network connectivity both as a property and as a check method, and gives Wi-Fi status
 * text.
 */
namespace PCRCore.Interfaces
{
    public interface INetworkConnection
    {
        bool IsConnected { get; }
        bool CheckNetworkConnection();
        string GetWifiStatus();
    }
}
