/*
 * Implements the platform push calls with Firebase Messaging: subscribing and unsubscribing region
 * topics, and turning a RemoteMessage's data map into a NotificacaoDTO. Unsubscribing by
 * notification uses the topic the notification carries.
 */
using System.Globalization;
using Firebase.Messaging;
using PCRCore.DTO;
using PCRCore.Interfaces;

namespace PCRDroid.Implementacoes.Firebase
{
    /// <summary>
    /// Firebase messaging for FacadePushNotifications: region topics and the data of an incoming
    /// message, whose keys are NotificacaoDTO's property names plus title and body, numbers in
    /// invariant culture.
    /// </summary>
    public class PushNotificationImpl : IPushNotification
    {
        public string ServicoDisponivel(object activity)
        {
            // This only checks that the Firebase instance exists; the answer is text for display,
            // not a flag.
            return FirebaseMessaging.Instance != null ? "Firebase Messaging disponível" : "Firebase Messaging indisponível";
        }

        public void RegistraRegiaoTopicFCM(string topicFCM)
        {
            // Firebase returns a task for the subscription that is not awaited, so this returns
            // before the topic is confirmed.
            FirebaseMessaging.Instance.SubscribeToTopic(topicFCM);
        }

        public void DesRegistraRegiaoTopicFCM(string topicFCM)
        {
            FirebaseMessaging.Instance.UnsubscribeFromTopic(topicFCM);
        }

        public void DesRegistraRegiaoTopicFCM(NotificacaoDTO notificacao)
        {
            DesRegistraRegiaoTopicFCM(notificacao.FCMTopico);
        }

        public NotificacaoDTO ReceberMensagem(object message, object args)
        {
            // The cast needs a Firebase RemoteMessage; any other object throws
            // InvalidCastException.
            var dados = ((RemoteMessage)message).Data;
            // A missing key gives null rather than throwing.
            string Valor(string chave) => dados.TryGetValue(chave, out var valor) ? valor : null;
            // A missing number reads as 0, but a value present in another format makes Parse
            // throw; invariant culture reads "1.5" as 1.5 even under pt-BR, where the current
            // culture would read 15.
            int Inteiro(string chave) => int.Parse(Valor(chave) ?? "0", CultureInfo.InvariantCulture);
            double Real(string chave) => double.Parse(Valor(chave) ?? "0", CultureInfo.InvariantCulture);

            return new NotificacaoDTO
            {
                DataEnvio = DateTime.Parse(Valor("DataEnvio"), CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal),
                Latitude = Real("Latitude"),
                Longitude = Real("Longitude"),
                Raio = Inteiro("Raio"),
                TempoExpiraPCR = Inteiro("TempoExpiraPCR"),
                TagBroker = Valor("TagBroker"),
                FCMTopico = Valor("FCMTopico"),
                CodPaciente = Inteiro("CodPaciente"),
                Tipo = Inteiro("Tipo"),
                Instalacao = Valor("Instalacao"),
                Notificacao = new NotificacaoDTO.NotificacaoBody(Valor("body"), Valor("title"))
            };
        }

        // The alarm and the Sim/Não notification on Android come from PCRService, which reads
        // FacadePushNotifications; these calls serve the other platform's paths.
        public void DisparaAlarme(bool aceita, bool desativada, bool emAtendimento, NotificacaoDTO notificacao) { }

        public void ExecutaNotificacaoBackground(NotificacaoDTO notificacao, object args) { }

        public void ExecutaNotificacaoForeground(NotificacaoDTO notificacao, object args) { }

        public void ExecutaNotificacaoBadge(NotificacaoDTO notificacao, object args, int idxTabForBadge) { }
    }
}
