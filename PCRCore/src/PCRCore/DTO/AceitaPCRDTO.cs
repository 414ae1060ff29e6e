/*
 * Wraps the PCR details that AceitaPCR returns as one read-only field.
 */
namespace PCRCore.DTO
{
    public class AceitaPCRDTO
    {
        public readonly InformacaoPCRDTO InformacoesPCR;

        public AceitaPCRDTO(InformacaoPCRDTO informacoesPCR)
        {
            InformacoesPCR = informacoesPCR;
        }
    }
}
