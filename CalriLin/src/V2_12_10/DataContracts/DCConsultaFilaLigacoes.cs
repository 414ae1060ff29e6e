/*
 * Result of ConsultaFilaLigacoes: an Erro string and InfoFila points, each a DateTime paired with
 * a nullable decimal Quantidade.
 */
using System;
using System.Runtime.Serialization;

namespace CalriLin.V2_12_10.DataContracts
{
    [DataContract]
    public class DCConsultaFilaLigacoes
    {
        [DataMember]
        public string Erro { get; set; }
        [DataMember]
        public InfoFila[] Dados { get; set; }

        [DataContract]
        public class InfoFila
        {
            [DataMember]
            public DateTime DataHora { get; set; }
            [DataMember]
            public decimal? Quantidade { get; set; }
        }

    }
    
}
