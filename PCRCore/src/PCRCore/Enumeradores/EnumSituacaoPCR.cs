/*
 * Stages of a PCR in attendance, valued 0 to 3 in declaration order.
 */
namespace PCRCore.Enumeradores
{
    public enum EnumSituacaoPCR
    {
        EmAtendimento,
        ACaminho,
        EstouNoLocal,
        Encerrado
    }
}
