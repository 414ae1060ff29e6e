using System.Runtime.Serialization;

namespace CalriLin.V2_15_0.DataContracts
{
    /// <summary>
    /// Consulta de filtros de equipes.
    /// </summary>
    [DataContract()]
    public class DCConsultaFiltrosEquipes_V2_15_0
    {
        /// <summary>
        /// Construtor.
        /// </summary>
        public DCConsultaFiltrosEquipes_V2_15_0()
        {
        }

        /// <summary>
        /// Erro.
        /// </summary>
        [DataMember()]
        public DCErro Erro { get; set; }

        /// <summary>
        /// Situações da equipe.
        /// </summary>
        [DataMember()]
        public TipoFiltro[] SituacoesEquipe { get; set; }

        /// <summary>
        /// Tipos de equipe.
        /// </summary>
        [DataMember()]
        public TipoFiltro[] TiposEquipe { get; set; }

        /// <summary>
        /// Tipos de chamado.
        /// </summary>
        [DataMember()]
        public TipoFiltro[] TiposChamado { get; set; }

        /// <summary>
        /// Tipo filtro.
        /// </summary>
        [DataContract()]
        public class TipoFiltro
        {
            /// <summary>
            /// Codigo.
            /// </summary>
            [DataMember()]
            public int Codigo { get; set; }

            /// <summary>
            /// Nome curto.
            /// </summary>
            [DataMember()]
            public string NomeCurto { get; set; }

            /// <summary>
            /// Nome longo.
            /// </summary>
            [DataMember()]
            public string NomeLongo { get; set; }

            /// <summary>
            /// Estado inicial.
            /// </summary>
            [DataMember()]
            public bool EstadoInicial { get; set; }
        }
    }
}
