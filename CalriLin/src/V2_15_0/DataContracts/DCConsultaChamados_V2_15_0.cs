using System.Runtime.Serialization;

namespace CalriLin.V2_15_0.DataContracts
{
    /// <summary>
    /// Consulta de chamados.
    /// </summary>
    [DataContract()]
    public class DCConsultaChamados_V2_15_0
    {
        /// <summary>
        /// Erro.
        /// </summary>
        [DataMember()]
        public DCErro Erro { get; set; }

        /// <summary>
        /// Chamados.
        /// </summary>
        [DataMember()]
        public InfoChamado[] Chamados { get; set; }

        /// <summary>
        /// Informações sobre o chamado.
        /// </summary>
        [DataContract()]
        public class InfoChamado
        {
            /// <summary>
            /// Codigo.
            /// </summary>
            [DataMember()]
            public int Codigo { get; set; }

            /// <summary>
            /// Situacao.
            /// </summary>
            [DataMember()]
            public string Situacao { get; set; }

            /// <summary>
            /// Hora.
            /// </summary>
            [DataMember()]
            public string Hora { get; set; }

            /// <summary>
            /// Equipe.
            /// </summary>
            [DataMember()]
            public string Equipe { get; set; }

            /// <summary>
            /// Tempo.
            /// </summary>
            [DataMember()]
            public string Tempo { get; set; }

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
            /// Background colour of the call row, sent as separate red, green and blue bytes, each
            /// limited to 0..255 by the byte type, alongside the foreground CorR, CorG and CorB.
            /// </summary>
            [DataMember()]
            public byte CorFundoR { get; set; }

            /// <summary>
            /// Green channel of the background colour; a default of zero on all three channels
            /// gives black, so an unset background is indistinguishable from an explicit black one.
            /// </summary>
            [DataMember()]
            public byte CorFundoG { get; set; }

            /// <summary>
            /// The attribute without parentheses is the same DataMember as elsewhere; the
            /// serialized member name is still the property name CorFundoB.
            /// </summary>
            [DataMember]
            public byte CorFundoB { get; set; }
        }

        /// <summary>
        /// Filtro chamados.
        /// </summary>
        [DataContract()]
        public class FiltroChamados
        {
            /// <summary>
            /// Exibir chamados de socorro.
            /// </summary>
            [DataMember()]
            public bool ExibirChamadosSocorro { get; set; }

            /// <summary>
            /// Exibir chamados de transporte.
            /// </summary>
            [DataMember()]
            public bool ExibirChamadosTransporte { get; set; }
        }
    }
}
