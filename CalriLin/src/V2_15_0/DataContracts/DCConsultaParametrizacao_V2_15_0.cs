using System.Runtime.Serialization;

namespace CalriLin.V2_15_0.DataContracts
{
    /// <summary>
    /// Consulta de parametrizacao.
    /// </summary>
    [DataContract()]
    public class DCConsultaParametrizacao_V2_15_0
    {
        /// <summary>
        /// Erro.
        /// </summary>
        [DataMember()]
        public DCErro Erro { get; set; }

        /// <summary>
        /// Resposta.
        /// </summary>
        [DataMember()]
        public Parametrizacao Resposta { get; set; }

        /// <summary>
        /// Informacoes sobre a parametrizacao disponivel.
        /// </summary>
        [DataContract()]
        public class Parametrizacao
        {
            /// <summary>
            /// Tempo que a aplicação esperará para chamar
            /// a metodo .NET para consultar chamados.
            /// </summary>
            [DataMember()]
            public int TempoAtualizacao { get; set; }

            /// <summary>
            /// Tempo que aplicação esperará para chamar 
            /// a método .NET para consultar posição de ambulâncias.
            /// </summary>
            [DataMember()]
            public int TempoAtualizacaoAmbulancia { get; set; }

            /// <summary>
            /// Tempo que aplicação esperará para chamar o método
            /// .NET para consultar as posições dos equipamentos do
            /// veículo que atendem um período caso esteja em destino ou
            /// em atendimento.
            /// </summary>
            [DataMember()]
            public int PeriodoAtualizacaoAmbulancia { get; set; }
        }
    }
}
