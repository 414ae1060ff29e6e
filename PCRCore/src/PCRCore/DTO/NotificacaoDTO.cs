/*
 * Describes a notification as a mutable object: when and where it was sent, the radius, the
 * patient and installation it concerns, and a nested title and body. Public setters and a
 * parameterless constructor let it be filled one property at a time.
 */
using System;

namespace PCRCore.DTO
{
    public class NotificacaoDTO
    {
        public DateTime DataEnvio { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public int Raio { get; set; }
        public int TempoExpiraPCR { get; set; }
        public string TagBroker { get; set; }
        public string FCMTopico { get; set; }
        public int CodPaciente { get; set; }
        /// <summary>
        /// Stored as a plain int; casting it to EnumTipoNotificacao maps 0, 1 and 2 to that enum's
        /// members.
        /// </summary>
        public int Tipo { get; set; }
        public string Instalacao { get; set; }
        public NotificacaoBody Notificacao { get; set; }
        public bool FromBackground { get; set; }

        public NotificacaoDTO()
        { }

        public class NotificacaoBody
        {
            public string body { get; set; }
            public string title { get; set; }
            public NotificacaoBody(string body, string title)
            {
                this.body = body;
                this.title = title;
            }
        }
    }
}
