namespace PCRCore.Exceptions
{
    /// <summary>
    /// The service's error codes (DCErro.Codigo), as ExceptionHandler maps them to exceptions.
    /// </summary>
    public enum TipoErroEnum
    {
        Desconhecido = 0,
        Validacao = 100,
        Credencial = 101,
        Inexistente = 102,
        CarregamentoDispositivos = 103,
        Erro = 300
    }
}
