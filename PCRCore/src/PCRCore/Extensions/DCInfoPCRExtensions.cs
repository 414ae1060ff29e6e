/*
 * Converts a service PCR info record into an InformacaoPCRDTO. The patient and location are
 * converted by their own extension methods, and the requester and central phone number are copied
 * as they are. A null record yields null, and a null patient or location becomes a null part.
 */
using PCRCore.DTO;
using PCRInterfaceService.V2_16_0.DataContracts;

namespace PCRCore.Extensions
{
    public static class DCInfoPCRExtensions
    {
        public static InformacaoPCRDTO ParaInformacaoPCRDTO(this DCInfoPCR dCInfoPCR)
        {
            if (dCInfoPCR != null)
            {
                var pacienteDTO = dCInfoPCR?.Paciente?.ParaPacienteDTO();
                var localDTO = dCInfoPCR?.Local?.ParaLocalDTO();

                return new InformacaoPCRDTO(pacienteDTO
                                                            , localDTO
                                                            , dCInfoPCR?.Solicitante
                                                            , dCInfoPCR?.TelefoneCentral);
            }
            else
                return null;
        }
    }
}
