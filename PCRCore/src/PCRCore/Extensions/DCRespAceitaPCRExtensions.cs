/*
 * Turns a PCR-acceptance response into an AceitaPCRDTO. An error in the response is thrown as its
 * mapped exception first. An error code with no mapping falls through and still builds the DTO
 * from the info part.
 */
using PCRCore.DTO;
using PCRCore.Exceptions;
using PCRInterfaceService.V2_16_0.DataContracts;

namespace PCRCore.Extensions
{
    public static class DCRespAceitaPCRExtensions
    {
        public static AceitaPCRDTO ParaAceitaPCRDTO(this DCRespAceitaPCR dCRespAceitaPCR)
        {
            if (dCRespAceitaPCR.Erro != null)
            {
                ExceptionHandler.LancarExcecoesEnumerador(dCRespAceitaPCR.Erro);
            }

            var informacaoPCRDTO = dCRespAceitaPCR?.Info?.ParaInformacaoPCRDTO();

            return new AceitaPCRDTO(informacaoPCRDTO);
        }
    }
}
