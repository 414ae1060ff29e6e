
/*
 * Holds compile-time constants for broker access, production and App Center switches and keys,
 * plus one mutable static flag. Const values are copied into each assembly that uses them, so
 * changing one needs those assemblies rebuilt.
 */
namespace PCRCore.Util.Contantes
{
    public class Constantes
    {

        public const string service_broker_username = "BROKER_USERNAME";
        public const string service_broker_password = "BROKER_PASSWORD";
        public const string service_broker_uri = "https://broker.example/brokerdev/saphgestaobroker.broker.svc";

        public const bool APP_EM_PRODUCAO = true;
        public const bool APPCENTER_ANALYTICS_ACTIVATED = true;
        public const bool APPCENTER_CRASHES_ACTIVATED = true;
        public const string APP_CENTER_ANDROID = "APP_CENTER_ANDROID_KEY";
        public const string APP_CENTER_IOS = "APP_CENTER_IOS_KEY";

        /// <summary>
        /// Unlike the constants above, this is a mutable static that starts false and is shared by
        /// the whole process.
        /// </summary>
        public static bool alertaJaFoiDisparado = false;
    }
}
