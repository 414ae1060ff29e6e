/*
 * Holds a server's connection data in public fields and formats a one-line summary of it.
 */
using System;

namespace PCRCore.DTO
{
    public class ServidorDTO
    {
        public string Dominio;
        public string UserName;
        public string Password;
        public string Uri;
        public DateTime Validade;

        public ServidorDTO()
        { }
        
        public ServidorDTO(string dominio, string userName, string password, string uri, DateTime validade)
        {
            // Stores the domain in lower case and turns null into an empty string. The
            // parameterless constructor skips this step.
            Dominio = dominio == null ? string.Empty: dominio.ToLower();
            UserName = userName;
            Password = password;
            Uri = uri;
            Validade = validade;
        }

        public override string ToString()
        {
            // Validity is printed as day/month/year and 24-hour time with seconds.
            return "Servidor " + Uri + " @ " + Dominio + " válido até: " + Validade.ToString("dd/MM/yyyy HH:mm:ss");
        }
    }
}
