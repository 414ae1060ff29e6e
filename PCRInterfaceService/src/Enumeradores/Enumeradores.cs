namespace PCRInterfaceService.Enumeradores
{
    /// <summary>
    /// Formato para mensagem de erro. Segue a análize das principais aplicações ou mercado.
    /// As menores mensagens de erros comuns usam o de 8 a 10 dígitos
    /// Formatos maiores com 20 a 60 caracteres são usados para instituições maiores
    /// </summary>
    public enum eCodigoMensagem
    {
        //Códigos de sistema entre 1 e 99999

        Indefinido = 0,
        /// <summary>
        /// These codes are compared with DCErro.Codigo, so their numeric values must not change.
        /// </summary>
        ChaveInexistente = 100,
        DispositivoNaoRegistrado = 101,
        PCRInexistenteOuEncerrada = 102,
        PCRErroDeFluxo = 103,

        Erro = 300,
    }

    /// <summary>
    /// Members have implicit values 0, 1 and 2, so adding a member anywhere but the end renumbers
    /// the ones after it.
    /// </summary>
    public enum eTipoNotificacao
    {
        Geral,
        AlertaPcr,
        RetiraTopicRegiao
    }
}
