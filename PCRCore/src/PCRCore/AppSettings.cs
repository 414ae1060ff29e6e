/*
 * Holds configuration values as public auto-properties with getters, setters and no logic. Each
 * value stays null, 0 or false until whoever builds the instance sets it. Broker reads settings
 * with the same Broker-prefixed and KeyListaBroker names through SettingsManager.Settings.
 */
namespace PCRCore
{
    public class AppSettings
    {
        public string BrokerServiceUri { get; set; }
        public string BrokerServiceUserName { get; set; }
        public string BrokerServicePassword { get; set; }
        public int BrokerOpenTimeoutSeconds { get; set; }
        public int BrokerCloseTimeoutSeconds { get; set; }
        public int BrokerSendTimeoutSeconds { get; set; }
        public int BrokerReceiveTimeoutSeconds { get; set; }
        /// <summary>
        /// Broker adds a setting of this name as minutes to DateTime.Now to stamp a server's
        /// Validade. For example, 30 makes a broker answer expire 30 minutes after the query.
        /// </summary>
        public int BrokerPrazoEmMinutos { get; set; }

        public int ServiceOpenTimeoutSeconds { get; set; }
        public int ServiceCloseTimeoutSeconds { get; set; }
        public int ServiceSendTimeoutSeconds { get; set; }
        public int ServiceReceiveTimeoutSeconds { get; set; }
        public int DelayVerificarPCR { get; set; }
        public bool AppProducao { get; set; }
        public bool AppCenterAnalyticsActivated { get; set; }
        public bool AppCenterCrashesActivated { get; set; }
        public string AppCenterKeyDroid { get; set; }
        public string AppCenterKeyIos { get; set; }
        public string Predominio { get; set; }
        public string CredencialException { get; set; }
        public string CancelException { get; set; }
        public string ServidorException { get; set; }
        public string ServidorExceptionErro { get; set; }

        public string KeyUidEquipamento { get; set; }
        /// <summary>
        /// Broker uses a setting of this name as the storage key for its cached list of
        /// ServidorEFCM entries.
        /// </summary>
        public string KeyListaBroker { get; set; }
        public string KeyListaDispositivo { get; set; }
        public string KeyNotificacaoAtiva { get; set; }
        public string KeyMostrouWalktrue { get; set; }
        public string KeyPushRecebidaNaoLida { get; set; }
        public string KeyPushRecebidaNaoLidaDado { get; set; }
        public string KeyTeveRegistroComCentral { get; set; }

        public string KeyListaCodPaciente { get; set; }
        public int TamanhoListaCodPaciente { get; set; }

    }
}
