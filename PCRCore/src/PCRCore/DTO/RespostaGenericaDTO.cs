/*
 * Carries an optional error. ContemErro is true exactly when an ErroDTO was passed in.
 */
namespace PCRCore.DTO
{
    public class RespostaGenericaDTO
    {
        public readonly ErroDTO Erro;
        public bool ContemErro { get { return Erro != null; } }

        public RespostaGenericaDTO(ErroDTO erroDTO)
        {
            Erro = erroDTO;
        }

    }
}
