/*
 * Reports connectivity through MAUI: only full internet access counts as connected, so a
 * local-only or captive network reads as disconnected; Wi-Fi state comes back as display text.
 */
using Microsoft.Maui.Networking;
using PCRCore.Interfaces;

namespace PCRDroid.Implementacoes
{
    public class NetworkConnectionImpl : INetworkConnection
    {
        public bool IsConnected => CheckNetworkConnection();

        public bool CheckNetworkConnection()
        {
            return Connectivity.NetworkAccess == NetworkAccess.Internet;
        }

        public string GetWifiStatus()
        {
            return Connectivity.ConnectionProfiles.Contains(ConnectionProfile.WiFi) ? "WiFi conectado" : "WiFi desconectado";
        }
    }
}
