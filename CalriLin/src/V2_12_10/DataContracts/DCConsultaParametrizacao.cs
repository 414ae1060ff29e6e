/*
 * Result of ConsultaParametrizacao: an Erro string and a nested Parametrizacao holding a single
 * int, TempoAtualizacao.
 */
using System.Runtime.Serialization;

namespace CalriLin.V2_12_10.DataContracts
{
    [DataContract]
    public class DCConsultaParametrizacao
    {
        [DataMember]
        public string Erro { get; set; }
        [DataMember]
        public Parametrizacao Resposta { get; set; }

        [DataContract]
        public class Parametrizacao
        {
            [DataMember]
            public int TempoAtualizacao { get; set; }
        }
    }
}
