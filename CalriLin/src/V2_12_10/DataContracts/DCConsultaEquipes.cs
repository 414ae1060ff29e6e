/*
 * Result of ConsultaEquipes: an Erro string plus an array of InfoEquipes, each with a name, a
 * code, an RGB colour and a position. The FiltroEquipes request type is nested here too.
 */
using System.Runtime.Serialization;

namespace CalriLin.V2_12_10.DataContracts
{
    [DataContract]
    public class DCConsultaEquipes
    {
        [DataMember]
        public string Erro { get; set; }

        [DataMember]
        public InfoEquipes[] Equipes { get; set; }

        [DataContract]
        public class InfoEquipes
        {
            [DataMember]
            public string Nome { get; set; }

            /// <summary>
            /// Codigo is the int that ConsultaDetalhesEquipes takes as CodigoEquipe.
            /// </summary>
            [DataMember]
            public int Codigo { get; set; }

            [DataMember]
            public byte CorR { get; set; }

            [DataMember]
            public byte CorG { get; set; }

            [DataMember]
            public byte CorB { get; set; }

            [DataMember]
            public double Latitude { get; set; }

            [DataMember]
            public double Longitude { get; set; }
        }

        [DataContract]
        public class FiltroEquipes
        {
            [DataMember]
            public string NomeEquipe { get; set; }

            /// <summary>
            /// Each filter category is an int array, so several codes per category travel in one
            /// request next to the name text.
            /// </summary>
            [DataMember]
            public int[] SituacaoEquipe { get; set; }

            [DataMember]
            public int[] TipoEquipe { get; set; }

            [DataMember]
            public int[] TipoChamado { get; set; }

        }

    }

}
