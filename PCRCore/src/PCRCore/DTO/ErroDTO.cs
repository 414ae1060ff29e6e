namespace PCRCore.DTO
{
    /// <summary>
    /// Dados de erro que a API pode retornar
    /// </summary>
    public class ErroDTO
    {
        /// <summary>
        /// Mensagem descritiva do erro
        /// </summary>
        public readonly string Mensagem;

        /// <summary>
        /// Código do erro
        /// </summary>
        public readonly int Codigo;

        /// <summary>
        /// Readonly fields are set only here; Newtonsoft fills them by matching parameter names.
        /// </summary>
        public ErroDTO(string mensagem, int codigo)
        {
            Mensagem = mensagem;
            Codigo = codigo;
        }
    }
}
