/*
 * Groups one PCR's patient, location, requester and central phone number, all fixed at
 * construction. PCREmAtendimento and AceitaPCRDTO both hold an instance of it.
 */
namespace PCRCore.DTO
{
    public class InformacaoPCRDTO
    {
        public readonly PacienteDTO Paciente;
        public readonly LocalDTO Local;
        public readonly string Solicitante;
        public readonly string TelefoneCentral;

        public InformacaoPCRDTO(PacienteDTO paciente,
            LocalDTO local,
            string solicitante,
            string telefoneCentral
            )
        {
            Paciente = paciente;
            Local = local;
            Solicitante = solicitante;
            TelefoneCentral = telefoneCentral;
        }
    }
}
