/*
 * Registers and looks up this device, and updates its FCM registration, on the server chosen by
 * domain. Registration and lookup go through GetServidor, which returns a connector together with
 * the ServidorDTO it was built from. That server record is then passed into ParaDispositivoDTO.
 * The FCM update needs only a connector, and any null service reply becomes a null result.
 */
using PCRCore.DTO;
using PCRCore.Extensions;

namespace PCRCore.Repository
{
    internal class RepositoryDispositivo : ServiceConnector, IRepositoryDispositivo
    {
        public Tuple<PCRInterfaceService.PCRConnectorWCF, ServidorDTO> GetServidor(string dominio)
        {
            return GetServiceConnectorWCFServidor(dominio);
        }
        public DispositivoDTO RegistraDispositivo(string chave, string instalacao, string dominio)
        {
            var serviceConnectorWCF = GetServidor(dominio);
            var dataContract = serviceConnectorWCF.Item1.RegistraDispositivo(chave, instalacao);
            if(dataContract is null) return null;
            return dataContract.ParaDispositivoDTO(serviceConnectorWCF.Item2);
        }

        public DispositivoDTO ConsultaDispositivo(string instalacao, string dominio)
        {
            var serviceConnectorWCF = GetServidor(dominio);
            var dataContract = serviceConnectorWCF.Item1.ConsultaDispositivo(instalacao);
            if(dataContract is null) return null;
            return dataContract.ParaDispositivoDTO(serviceConnectorWCF.Item2);
        }

        public RespostaGenericaDTO AtualizaRegistroFCM(string instalacao, FCMDataDTO fcm, string dominio)
        {
            // Copies the registration ID and identifier into the service's own data contract type
            // before sending.
            var dataFCM = new PCRInterfaceService.V2_16_0.DataContracts.DCFCMData();
            dataFCM.FCMRegistrationID = fcm.FCMRegistrationID;
            dataFCM.Identificador = fcm.Identificador;
            var dataContract = GetServiceConnectorWCFDominio(dominio).AtualizaRegistroFCM(instalacao, dataFCM);
            if(dataContract is null) return null;
            return dataContract.ParaRespostaGenericaDTO();
        }
    }
}
