/*
 * Converts a service volunteer record into a VoluntarioDTO with name, area code, mobile number,
 * FCM topic and central, and returns null for a null record.
 */
using PCRCore.DTO;
using PCRInterfaceService.V2_16_0.DataContracts;

namespace PCRCore.Extensions
{
    public static class DCVoluntarioExtensions
    {
        public static VoluntarioDTO ParaVoluntarioDTO(this DCVoluntario dCVoluntario)
        {
            if (dCVoluntario != null)
            {
                return new VoluntarioDTO(dCVoluntario?.Nome, dCVoluntario?.DDD, dCVoluntario?.Celular, dCVoluntario?.FCMTopico, dCVoluntario?.Central);
            }
            else
                return null;
        }

    }

}
