/*
 * Checks a generic PCR response for an error and throws the mapped exception. Otherwise, including
 * for error codes with no mapping, it returns a RespostaGenericaDTO built with null.
 */
using PCRCore.DTO;
using PCRCore.Exceptions;
using PCRInterfaceService.V2_16_0.DataContracts;

namespace PCRCore.Extensions
{
    public static class DCRespGenericaPCRExtensions
    {
        public static RespostaGenericaDTO ParaRespostaGenericaDTO(this DCRespGenericaPCR dCRespGenerica)
        {
            if (dCRespGenerica.Erro != null)
            {
                ExceptionHandler.LancarExcecoesEnumerador(dCRespGenerica.Erro);
            }

            return new RespostaGenericaDTO(null);
        }
    }
}
