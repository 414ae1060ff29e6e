using PCRCore.Exceptions;
using System;

namespace PCRCore.DTO
{
    /// <summary>
    /// Credenciais do cliente final
    /// </summary>
    public class CredencialDTO
    {
        /// <summary>
        /// Chave para autenticação PCR
        /// </summary>
        public readonly string Chave;

        /// <summary>
        /// Identificador da instalaçaõ do aplicativo
        /// </summary>
        public readonly string Instalacao;

        /// <summary>
        /// Both checks run before any field is set, so an invalid pair never produces an instance.
        /// </summary>
        public CredencialDTO(string chave, string instalacao)
        {
            // The key must have visible characters, while the installation only has to be
            // non-empty.
            if (String.IsNullOrWhiteSpace(chave))
                throw new ValidationException("A chave deve ser informada.");

            if (String.IsNullOrEmpty(instalacao))
                throw new ValidationException("A instalação deve ser informada.");

            Chave = chave;
            Instalacao = instalacao;
        }
    }
}
