/*
 * Builds a DispositivoDTO from a device-registration response, the same way the device-lookup
 * conversion does. The server and FCM topic are passed to Broker.SalvaListaServidor before the
 * error check, so a failed registration still makes that call.
 */
using PCRCore.DTO;
using PCRCore.Exceptions;
using PCRCore.Servicos;
using PCRInterfaceService.V2_16_0.DataContracts;

namespace PCRCore.Extensions
{
    public static class DCRespRegistraDispositivoExtensions
    {
        public static DispositivoDTO ParaDispositivoDTO(this DCRespRegistraDispositivo dCRespRegistraDispositivo, ServidorDTO servidor)
        {
            var voluntarioDTO = dCRespRegistraDispositivo?.Voluntario?.ParaVoluntarioDTO();

            string fcmTopico = voluntarioDTO?.FCMTopico;
            Broker.SalvaListaServidor(servidor, fcmTopico);

            if (dCRespRegistraDispositivo.Erro != null)
            {
                ExceptionHandler.LancarExcecoesEnumerador(dCRespRegistraDispositivo.Erro);
            }

            return new DispositivoDTO(voluntarioDTO, servidor.Dominio);
        }
    }
}
