// Stands in for the broker: tells which dispatch server, user and password serve a domain.
using System.Security.Cryptography;
using System.Text;
using CalriLin.Broker;

namespace StandIn
{
    public class BrokerService : IBroker
    {
        readonly Seed seed;

        public BrokerService(Seed seed)
        {
            this.seed = seed;
        }

        public DCServidor ConsultaServidor(string dominio)
        {
            var central = seed.Centrais.FirstOrDefault(c => c.Dominio == dominio);
            if (central == null)
                return new DCServidor { Dominio = dominio, Uri = "", Erro = "Domínio não encontrado: " + dominio };

            return new DCServidor { Dominio = central.Dominio, Uri = central.Uri, Usuario = central.Usuario, Senha = Cifra(central.Senha, central.Usuario) };
        }

        /// <summary>
        /// Base64 of the 16-byte IV followed by the AES-CBC/PKCS7 ciphertext of the UTF-8 text; the key
        /// is SHA-256 of the UTF-8 user name.
        /// </summary>
        static string Cifra(string texto, string usuario)
        {
            using var aes = Aes.Create();
            aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(usuario));
            byte[] cifrado = aes.EncryptCbc(Encoding.UTF8.GetBytes(texto), aes.IV);
            return Convert.ToBase64String(aes.IV.Concat(cifrado).ToArray());
        }
    }
}
