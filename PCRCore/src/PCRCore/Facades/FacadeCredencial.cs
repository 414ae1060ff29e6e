/*
 * Keeps the device identifier source and the login state. CarregaID stores the identifier provider
 * and returns its current identifier. RelembrarLogin reads the saved credential through
 * FacadeCadastro, keyed by the CredencialDTO type name. LoginAtual returns the current credential
 * only while the logged-in flag is set, and throws a validation error otherwise.
 */
using PCRCore.DTO;
using PCRCore.Interfaces;
using PCRCore.Exceptions;

namespace PCRCore.Facades
{
    public static class FacadeCredencial
    {
        private static CredencialDTO credencialAtual;
        private static IEquipamentoId idEquipamento;

        private static bool logado = false;

        public static string CarregaID(IEquipamentoId _idEquipamento)
        {
            idEquipamento = _idEquipamento;
            return idEquipamento.GetIdentificadorEquipamento();
        }

        internal static string RecuperarDominio(string userName)
        {
            try
            {
                // Returns the text after the first '@', so "ana@x@y" gives "x". A null name
                // returns null. A name without '@' makes index 1 out of range, and that error is
                // reported to crash tracking and rethrown as a validation error.
                return userName?.Split('@')[1];
            }
            catch (System.Exception er)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(er);
                throw new ValidationException("Informe um domínio! Ex: usuario@dominio");
            }
        }

        /// <summary>
        /// Recupera o usuario armazenado em storage
        /// </summary>
        /// <returns></returns>
        public static CredencialDTO RelembrarLogin()
        {
            return FacadeCadastro.Recuperar<CredencialDTO>();
        }

        public static CredencialDTO LoginAtual()
        {
            if (!logado)
                throw new ValidationException("Usuário não está logado!");
            return credencialAtual;
        }
    }
}
