using System;
using System.Security.Cryptography;
using System.Text;

namespace PCRCore.Util
{
    /// <summary>
    /// The broker's password encoding: base64 of a 16-byte IV followed by the AES-CBC (PKCS7)
    /// ciphertext, with the SHA-256 of the key's UTF-8 bytes as the AES key.
    /// </summary>
    public static class Cryptography
    {
        public static string DecryptString(string texto, string chave)
        {
            byte[] dados = Convert.FromBase64String(texto);
            using (var aes = Aes.Create())
            {
                aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(chave));
                aes.IV = dados.AsSpan(0, 16).ToArray();
                return Encoding.UTF8.GetString(aes.DecryptCbc(dados.AsSpan(16), aes.IV, PaddingMode.PKCS7));
            }
        }
    }
}
