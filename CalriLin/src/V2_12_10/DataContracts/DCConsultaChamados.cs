/*
 * Result of ConsultaChamados: an Erro string plus an array of InfoChamado rows, with the
 * FiltroChamados request type nested alongside.
 */
using System.Runtime.Serialization;

namespace CalriLin.V2_12_10.DataContracts
{
    [DataContract]
    public class DCConsultaChamados
    {
        [DataMember]
        public string Erro { get; set; }
        [DataMember]
        public InfoChamado[] Chamados { get; set; }

        [DataContract]
        public class InfoChamado
        {
            [DataMember]
            public int Codigo { get; set; }
            [DataMember]
            public string Situacao { get; set; }
            /// <summary>
            /// Hora and Tempo are strings, so the server sends them already formatted and the
            /// client receives no time values.
            /// </summary>
            [DataMember]
            public string Hora { get; set; }
            [DataMember]
            public string Equipe { get; set; }
            [DataMember]
            public string Acionamento { get; set; }
            [DataMember]
            public string Tempo { get; set; }
            /// <summary>
            /// The Cor and CorFundo fields form two RGB triples; each component is a byte, limiting
            /// it to 0–255.
            /// </summary>
            [DataMember]
            public byte CorR { get; set; }
            [DataMember]
            public byte CorG { get; set; }
            [DataMember]
            public byte CorB { get; set; }
            [DataMember]
            public byte CorFundoR { get; set; }
            [DataMember]
            public byte CorFundoG { get; set; }
            [DataMember]
            public byte CorFundoB { get; set; }

        }
        [DataContract]
        public class FiltroChamados
        {
            /// <summary>
            /// The two flags are independent booleans, so a request can set both, one, or neither.
            /// </summary>
            [DataMember]
            public bool ExibirChamadosSocorro { get; set; }
            [DataMember]
            public bool ExibirChamadosTransporte { get; set; }
        }
    }
}
