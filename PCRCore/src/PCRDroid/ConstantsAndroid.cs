/*
 * Shared Android-side constants and mutable static state: intent action strings, extra and channel
 * keys, a notification id, and writable fields such as coordinates, GPS status, alarm flags and a
 * stored Activity. Any code in the app can read or overwrite the non-const fields.
 */
using Android.App;

namespace PCRDroid
{
	public static class ConstantsAndroid
	{
        public const int DELAY_BETWEEN_LOG_MESSAGES = 5000; // milliseconds
        public const int SERVICE_RUNNING_NOTIFICATION_ID = 1111201900;
        public const string CHANNEL_ID = "channel-id-PCR-11-11-2019";
        public const string CHANNELNAME = "PCR TRUE";
        /// <summary>
        /// MainActivity uses this as the bundle key for its started flag in OnSaveInstanceState and
        /// as the extras key that OnNewIntent checks.
        /// </summary>
        public const string SERVICE_STARTED_KEY = "com.garrozo.pcr-11-11-2019";
        public const string BROADCAST_MESSAGE_KEY = "broadcast_message";
        public const string NOTIFICATION_BROADCAST_ACTION = "com.garrozo.pcr.Notification.Action";
        /// <summary>
        /// MainActivity sets this action on the intent that starts PCRService.
        /// </summary>
        public const string ACTION_START_SERVICE = "com.garrozo.pcr.action.START_SERVICE";
        public const string ACTION_NAO_SERVICE = "com.garrozo.pcr.action.ACTION_NAO_SERVICE";
        public const string ACTION_SIM_TIMER = "com.garrozo.pcr.action.ACTION_SIM_TIMER";
        public const string ACTION_MAIN_ACTIVITY = "com.garrozo.pcr.action.MAIN_ACTIVITY";
        public const string ACTION_A_CAMINHO = "com.garrozo.pcr.action.A_CAMINHO";
        public const string ACTION_FINALIZADO = "com.garrozo.pcr.action.FINALIZADO";
        public const string ACTION_ESTOU_NO_LOCAL = "com.garrozo.pcr.action.ESTOU_NO_LOCAL";
        public const string ACTION_GPS_SITUACAO = "com.garrozo.pcr.action.GPS_SITUACAO";
        public static double raio = 0.2;
        internal static string Atualizacao = "Atualizacao";
        public static double latitude;
        public static double longitude;
        public static bool flagNovaNotificação;
        public static DateTime dataNotificacao;
        public static bool alarmeAtivo;
        public static bool statusGPS;
        public static string tipoGPS;
        public static Activity activityAux;
    }
}
