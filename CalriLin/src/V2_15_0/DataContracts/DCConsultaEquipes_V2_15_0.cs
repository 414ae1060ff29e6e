using System.Runtime.Serialization;

namespace CalriLin.V2_15_0.DataContracts
{
    /// <summary>
    /// Consulta de equipes.
    /// </summary>
    [DataContract()]
    public class DCConsultaEquipes_V2_15_0
    {
        /// <summary>
        /// Erro.
        /// </summary>
        [DataMember()]
        public DCErro Erro { get; set; }

        /// <summary>
        /// Equipes.
        /// </summary>
        [DataMember()]
        public InfoEquipes[] Equipes { get; set; }

        /// <summary>
        /// Informações sobre a equipe.
        /// </summary>
        [DataContract()]
        public class InfoEquipes
        {
            /// <summary>
            /// Nome.
            /// </summary>
            [DataMember()]
            public string Nome { get; set; }

            /// <summary>
            /// Código.
            /// </summary>
            [DataMember()]
            public int Codigo { get; set; }

            /// <summary>
            /// CorR.
            /// </summary>
            [DataMember()]
            public byte CorR { get; set; }

            /// <summary>
            /// CorG.
            /// </summary>
            [DataMember()]
            public byte CorG { get; set; }

            /// <summary>
            /// CorB.
            /// </summary>
            [DataMember()]
            public byte CorB { get; set; }

            /// <summary>
            /// Latitude.
            /// </summary>
            [DataMember()]
            public double Latitude { get; set; }

            /// <summary>
            /// Longitude.
            /// </summary>
            [DataMember()]
            public double Longitude { get; set; }
        }

        /// <summary>
        /// Filtro equipes.
        /// </summary>
        [DataContract()]
        public class FiltroEquipes
        {
            /// <summary>
            /// Nome.
            /// </summary>
            [DataMember()]
            public string NomeEquipe { get; set; }

            /// <summary>
            /// Codigo do filtro de situacao.
            /// </summary>
            [DataMember()]
            public int[] SituacaoEquipe { get; set; }

            /// <summary>
            /// Codigo do filtro de tipo.
            /// </summary>
            [DataMember()]
            public int[] TipoEquipe { get; set; }

            /// <summary>
            /// Codigo do filtro de tipo de chamado.
            /// </summary>
            [DataMember()]
            public int[] TipoChamado { get; set; }
        }
    }
}
