/*
 * Result of ConsultaPosicoesAtendimento: an Erro string plus InfoPosicao rows. Each row holds
 * descriptive strings and two RGB colour triples.
 */
using System.Runtime.Serialization;

namespace CalriLin.V2_12_10.DataContracts
{
    [DataContract]
    public class DCConsultaPosicoesAtendimento
    {
        [DataMember]
        public string Erro { get; set; }
        [DataMember]
        public InfoPosicao[] Posicoes { get; set; }

        [DataContract]
        public class InfoPosicao
        {
            [DataMember]
            public string Ramal { get; set; }
            [DataMember]
            public string Agente { get; set; }
            [DataMember]
            public string Logado { get; set; }
            [DataMember]
            public string Telefone { get; set; }
            [DataMember]
            public string Usuario { get; set; }
            [DataMember]
            public string Estacao { get; set; }
            /// <summary>
            /// Atendidas and both time fields are strings, so counts and durations arrive already
            /// formatted.
            /// </summary>
            [DataMember]
            public string Atendidas { get; set; }
            [DataMember]
            public string TempoUltimaAtendida { get; set; }
            [DataMember]
            public string TempoTotal { get; set; }
            /// <summary>
            /// Cor and CorFundo are separate byte triples, each component 0–255.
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

    }
}
