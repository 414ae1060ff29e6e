/*
 * Platform side of push messaging: subscribing to region topics by name or by a received
 * notification's topic, turning a raw message into a NotificacaoDTO, and showing it as alarm,
 * notification or badge. Messages and args are plain objects, so each platform passes its own
 * types.
 */
using PCRCore.DTO;

namespace PCRCore.Interfaces
{
    /// <summary>
    /// Platform push service behind FacadePushNotifications: region topics and incoming messages.
    /// </summary>
    public interface IPushNotification
    {
        string ServicoDisponivel(object activity);
        void RegistraRegiaoTopicFCM(string topicFCM);
        void DesRegistraRegiaoTopicFCM(string topicFCM);
        void DesRegistraRegiaoTopicFCM(NotificacaoDTO notificacao);
        NotificacaoDTO ReceberMensagem(object message, object args);
        void DisparaAlarme(bool aceita, bool desativada, bool emAtendimento, NotificacaoDTO notificacao);
        void ExecutaNotificacaoBackground(NotificacaoDTO notificacao, object args);
        void ExecutaNotificacaoForeground(NotificacaoDTO notificacao, object args);
        void ExecutaNotificacaoBadge(NotificacaoDTO notificacao, object args, int idxTabForBadge);
    }
}
