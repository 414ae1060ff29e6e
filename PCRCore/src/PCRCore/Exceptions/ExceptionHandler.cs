/*
 * Turns failures into the program's own exception types. Timeouts and web errors, whether thrown
 * directly or wrapped one level down as the inner exception, become a ServidorException carrying
 * the configured message. A service error record is mapped by its code to a validation,
 * credential, general or PCR exception. Each method returns normally when the input matches no
 * case, so callers carry on after calling it.
 */
using PCRCore.Servicos;
using PCRCore.BLL.Settings;
using System;
using System.Net;
using PCRInterfaceService.V2_16_0.DataContracts;

namespace PCRCore.Exceptions
{
    internal static class ExceptionHandler
    {
        internal static void LancarExcecoesConexao(Exception ex)
        {
            if ((ex is TimeoutException) || (ex is WebException) || (ex.InnerException is WebException) || (ex.InnerException is TimeoutException))
            {
                // Tells the broker the server is unavailable before throwing; the broker variant
                // below skips this step.
                Broker.AtualizaServidorViaBroker(false, "");
                throw new ServidorException(SettingsManager.Settings.ServidorExceptionErro);
            }

        }

        internal static void LancarExcecoesConexaoBroker(Exception ex)
        {
            if ((ex is TimeoutException) || (ex is WebException) || (ex.InnerException is WebException) || (ex.InnerException is TimeoutException))
            {
                throw new ServidorException(SettingsManager.Settings.ServidorExceptionErro);
            }

        }


        internal static void LancarExcecoesEnumerador(DCErro erro)
        {
            // Codes that match none of the listed values fall through without throwing.
            if (erro.Codigo == (int)TipoErroEnum.Validacao)
            {
                throw new ValidationException(erro.Mensagem);
            }
            else if (erro.Codigo == (int)TipoErroEnum.Credencial)
            {
                throw new CredencialException(erro.Mensagem);
            }
            else if ((erro.Codigo == (int)TipoErroEnum.Erro) || (erro.Codigo == (int)TipoErroEnum.Desconhecido))
            {
                throw new ErroException(erro.Mensagem);
            }
            else if ((erro.Codigo == (int)TipoErroEnum.CarregamentoDispositivos) || (erro.Codigo == (int)TipoErroEnum.Inexistente))
            {
                throw new PcrException(erro.Mensagem);
            }

        }

    }
}
