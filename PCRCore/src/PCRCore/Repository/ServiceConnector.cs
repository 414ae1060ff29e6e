/*
 * Builds WCF connectors for the repositories that derive from it. Each call creates a new
 * PCRConnectorWCF from a server's Uri, user name and password, plus the open, close, send and
 * receive timeouts from the settings. The property takes its server from Broker.RecuperarServidor.
 * The two methods look the server up by domain through Broker.RecuperaServidorDominio with false
 * as the second argument. The tuple variant also returns that server record, so callers such as
 * RepositoryDispositivo can map results with its data.
 */
using PCRCore.BLL.Settings;
using PCRCore.DTO;
using PCRCore.Servicos;
using PCRInterfaceService;

namespace PCRCore.Repository
{
    public abstract class ServiceConnector
    {
        /// <summary>
        /// Although this is a property, every read contacts the broker and builds a new connector.
        /// </summary>
        protected PCRConnectorWCF GetServiceConnectorWCF
        {
            get
            {
                var Servidor = Broker.RecuperarServidor();
                return new PCRConnectorWCF(
                        Servidor.Uri,
                        Servidor.UserName,
                        Servidor.Password,
                        SettingsManager.Settings.ServiceOpenTimeoutSeconds,
                        SettingsManager.Settings.ServiceCloseTimeoutSeconds,
                        SettingsManager.Settings.ServiceSendTimeoutSeconds,
                        SettingsManager.Settings.ServiceReceiveTimeoutSeconds
                    );
            }
        }

        protected PCRConnectorWCF GetServiceConnectorWCFDominio(string dominio)
        {
            var Servidor = Broker.RecuperaServidorDominio(dominio, false);
            return new PCRConnectorWCF(
                        Servidor.Uri,
                        Servidor.UserName,
                        Servidor.Password,
                        SettingsManager.Settings.ServiceOpenTimeoutSeconds,
                        SettingsManager.Settings.ServiceCloseTimeoutSeconds,
                        SettingsManager.Settings.ServiceSendTimeoutSeconds,
                        SettingsManager.Settings.ServiceReceiveTimeoutSeconds
                    );
        }
        /// <summary>
        /// Returns the connector as Item1 and the server record it was built from as Item2.
        /// </summary>
        protected Tuple<PCRConnectorWCF, ServidorDTO> GetServiceConnectorWCFServidor(string dominio)
        {
            var Servidor = Broker.RecuperaServidorDominio(dominio, false);
            
            return new Tuple<PCRConnectorWCF, ServidorDTO>(new PCRConnectorWCF(
                        Servidor.Uri,
                        Servidor.UserName,
                        Servidor.Password,
                        SettingsManager.Settings.ServiceOpenTimeoutSeconds,
                        SettingsManager.Settings.ServiceCloseTimeoutSeconds,
                        SettingsManager.Settings.ServiceSendTimeoutSeconds,
                        SettingsManager.Settings.ServiceReceiveTimeoutSeconds
                    ), Servidor);
        }
    }
}
