/*
 * Holds a server's domain, credentials, URI, validity time and FCM topic as settable properties,
 * so either Json.NET or a caller can fill it.
 */
using Newtonsoft.Json;
using System;

namespace PCRCore.BLL
{
    public class ServidorEFCM
    {
        public string Dominio { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Uri { get; set; }
        public DateTime Validade { get; set; }
        public string FCMTopico { get; set; }

        public ServidorEFCM() { }

        /// <summary>
        /// Json.NET builds the object through this constructor, matching JSON names to parameters
        /// case-insensitively, so fCMTopico receives FCMTopico.
        /// </summary>
        [JsonConstructor]
        public ServidorEFCM(
        string dominio,
        string userName,
        string password,
        string uri,
        DateTime validade,
        string fCMTopico)
        {
            Dominio = dominio;
            UserName = userName;
            Password = password;
            Uri = uri;
            Validade = validade;
            FCMTopico = fCMTopico;
        }
    }
}
