/*
 * Converts a service error record into an ErroDTO holding its message and code, and returns null
 * for a null record.
 */
using PCRCore.DTO;
using PCRInterfaceService.V2_16_0.DataContracts;

namespace PCRCore.Extensions
{
    public static class DCErroExtensions
    {
        public static ErroDTO ParaErroDTO(this DCErro dCErro)
        {
            if (dCErro != null)
            {
                return new ErroDTO(dCErro.Mensagem, dCErro.Codigo);
            }
            else
                return null;
        }
    }

}
