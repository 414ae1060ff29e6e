/*
 * Gives the Android layer static entry points into FacadePushNotifications, so activities and the
 * messaging service can reach push state without holding the facade's dependencies. Flag and
 * notification-data calls pass straight through. Calls that need the platform implementation first
 * run Carregar, which keeps one PushNotificationImpl and hands it to the facade together with a
 * fresh StorageProviderImpl. Incoming Firebase messages go through ReceberMensagem, which reports
 * any failure instead of letting it escape the service. Two static booleans hold screen state that
 * other code shares.
 */
using System.Threading.Tasks;
using Firebase.Messaging;
using Microsoft.AppCenter.Crashes;
using PCRCore.Util;
using PCRDroid.Implementacoes.Firebase;
using PCRDroid.Implementacoes.Storage;
using Android.App;
using PCRCore.DTO;
using FCMAndroid.Services;
using PCRCore.Facades;

namespace PCRDroid.Stubs
{
    internal static class StubPushNotifications
    {
        /// <summary>
        /// Created once and reused across calls, unless Carregar is called with force.
        /// </summary>
        private static PushNotificationImpl pushNotificatiion;

        internal static bool origemActionSimAceitaPCR;
        internal static bool estouEmPCRNotificacao;
        internal static bool NovaPushTipoPCR()
        {
            Android.Util.Log.Debug("PCR", $"PCR Push Tipo PCR");

            return FacadePushNotifications.NovaPushTipoPCR;
        }

        internal static void ResetNovaPushTipoPCR()
        {
            FacadePushNotifications.ResetNovaNotificaoTipo();
        }

        public static bool NovaPushTipoDesativa()
        {
            return FacadePushNotifications.NovaPushTipoDesativa;
        }

        public static void ResetNovaPushTipoDesativa()
        {
            FacadePushNotifications.ResetNovaPushTipoDesativa();
        }

        public static void SetNovaPushTipoDesativa()
        {
            FacadePushNotifications.SetNovaPushTipoDesativa();
        }

        public static void ResetAtivaNotificao()
        {
            FacadePushNotifications.ResetAtivaNotificao();
        }

        public static void SetAtivaNotificao()
        {
            FacadePushNotifications.SetAtivaNotificao();
        }

        internal static NotificacaoDTO DadosNotificacao()
        {
            Android.Util.Log.Debug("PCR", $"Dados Notificacao");

            return FacadePushNotifications.DadosNotificacao;
        }

        internal static NotificacaoDTO DadosNotificacaoDesativa()
        {
            Android.Util.Log.Debug("PCR", $"Dados Notificacao Desativa");

            return FacadePushNotifications.DadosNotificacaoDesativa;
        }

        internal static void LimparDadosNotificacao()
        {
            FacadePushNotifications.LimparDadosNotificacao();
        }

        internal static void Carregar(bool force = false)
        {
            // With force set, the implementation is replaced. Every call registers it with the
            // facade again, even when nothing changed.
            if (force || pushNotificatiion == null)
            {
                pushNotificatiion = new PushNotificationImpl();
            }

            FacadePushNotifications.Carregar(pushNotificatiion, new StorageProviderImpl());
        }

        internal static string ServicoDisponivel(Activity activity)
        {
            // Loads the facade first, so these calls work even when nothing has registered it yet.
            Carregar();
            return FacadePushNotifications.ServicoDisponivel(activity);
        }

        internal static void RegistraRegiaoTopicFCM(string topic)
        {
            Carregar();
            FacadePushNotifications.RegistraRegiaoTopicFCM(topic);
        }

        internal static void AtualizaToken(string newToken)
        {
            FacadePushNotifications.AtualizaToken(newToken);
        }


        internal static void AtualizaDadosServidor()
        {
            FacadePushNotifications.AtualizaDadosServidor();
        }

        /// <summary>
        /// Reads the token from FCMService directly, not through the facade.
        /// </summary>
        internal static async Task<string> Token()
        {
            return await FCMService.AndroidToken();
        }

        internal static void ReceberMensagem(RemoteMessage message, MyFirebaseMessagingService myFirebaseMessagingService)
        {
            try
            {
                // Without a service instance the message is dropped, and the missing service is
                // reported as a NullReferenceException.
                if (myFirebaseMessagingService == null)
                {
                    BaseAppCenter.AppCrash(new System.NullReferenceException(), "StubPushNotifications", nameof(myFirebaseMessagingService));
                    return;
                }

                FacadePushNotifications.ReceberMensagem(message, false, myFirebaseMessagingService);
            }
            catch (System.Exception ex)
            {
                Crashes.TrackError(ex);
                BaseAppCenter.AppCrash(ex, "StubPushNotifications", "Ao tentar tratar uma mensagem recebida do Firebase");
            }
        }
    }
}
