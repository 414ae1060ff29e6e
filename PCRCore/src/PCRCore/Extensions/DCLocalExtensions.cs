/*
 * Converts a service location record into a LocalDTO with latitude, longitude and address, and
 * returns null for a null record.
 */
using PCRCore.DTO;
using PCRInterfaceService.V2_16_0.DataContracts;

namespace PCRCore.Extensions
{
    public static class DCLocalExtensions
    {
        public static LocalDTO ParaLocalDTO(this DCLocal dCLocal)
        {
            if (dCLocal != null)
            {
                return new LocalDTO(dCLocal.Latitude, dCLocal.Longitude, dCLocal.Endereco);
            }
            else
                return null;
        }
    }

}
