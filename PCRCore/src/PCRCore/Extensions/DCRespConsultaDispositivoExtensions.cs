/*
 * Builds a DispositivoDTO from a device-lookup response, pairing the converted volunteer with the
 * server's domain. The server and the volunteer's FCM topic go to Broker.SalvaListaServidor before
 * the error check, so that call happens even when the response then throws. A missing volunteer
 * passes a null topic.
 */
using PCRCore.DTO;
using PCRCore.Exceptions;
using PCRCore.Servicos;
using PCRInterfaceService.V2_16_0.DataContracts;

namespace PCRCore.Extensions
{
    public static class DCRespConsultaDispositivoExtensions
    {
        public static DispositivoDTO ParaDispositivoDTO(this DCRespConsultaDispositivo dCRespConsultaDispositivo, ServidorDTO servidor)
        {
            var voluntarioDTO = dCRespConsultaDispositivo.Voluntario?.ParaVoluntarioDTO();

            string fcmTopico = voluntarioDTO?.FCMTopico;
            Broker.SalvaListaServidor(servidor, fcmTopico);

            if (dCRespConsultaDispositivo.Erro != null)
            {
                ExceptionHandler.LancarExcecoesEnumerador(dCRespConsultaDispositivo.Erro);
            }

            return new DispositivoDTO(voluntarioDTO, servidor.Dominio);
        }
    }
}
