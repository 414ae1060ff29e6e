/*
 * Result of ConsultaDetalhesEquipes for one team: an Erro string, its Nome, an array of members
 * with name and function, Evento and Destino strings, a colour and a coordinate pair.
 */
using System.Runtime.Serialization;

namespace CalriLin.V2_12_10.DataContracts
{
    [DataContract]
    public class DCConsultaDetalhesEquipes
    {
        [DataMember]
        public string Erro { get; set; }

        [DataMember]
        public string Nome { get; set; }

        [DataMember]
        public InfoIntegrantes[] Integrantes { get; set; }

        [DataMember]
        public string Evento { get; set; }

        [DataMember]
        public string Destino { get; set; }

        /// <summary>
        /// The three byte components form one RGB colour, each 0–255.
        /// </summary>
        [DataMember]
        public byte CorR { get; set; }

        [DataMember]
        public byte CorG { get; set; }

        [DataMember]
        public byte CorB { get; set; }

        /// <summary>
        /// Latitude and Longitude are plain doubles, with no datum or range stated by the type.
        /// </summary>
        [DataMember]
        public double Latitude { get; set; }

        [DataMember]
        public double Longitude { get; set; }

        [DataContract]
        public class InfoIntegrantes
        {
            [DataMember]
            public string Nome { get; set; }
            [DataMember]
            public string FuncaoProfissional { get; set; }
        }
    }
}
