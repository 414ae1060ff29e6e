/*
 * Converts a service patient record into a PacienteDTO with name, age and sex. A null record
 * returns null, so callers can chain it after a null-conditional access.
 */
using PCRCore.DTO;
using PCRInterfaceService.V2_16_0.DataContracts;

namespace PCRCore.Extensions
{
    public static class DCPacienteExtensions
    {
        public static PacienteDTO ParaPacienteDTO(this DCPaciente dCPaciente)
        {
            if (dCPaciente != null)
            {
                return new PacienteDTO(dCPaciente.Nome, dCPaciente.Idade, dCPaciente.Sexo);
            }
            else
                return null;
        }

    }

}
