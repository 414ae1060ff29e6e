/*
 * Result of ConsultaFiltrosEquipes: an Erro string and three TipoFiltro arrays, one each for
 * SituacoesEquipe, TiposEquipe and TiposChamado.
 */
using System;
using System.Runtime.Serialization;

namespace CalriLin.V2_12_10.DataContracts
{
    [DataContract]
    public class DCConsultaFiltrosEquipes
    {
        [DataMember]
        public string Erro { get; set; }

        [DataMember]
        public TipoFiltro[] SituacoesEquipe { get; set; }

        [DataMember]
        public TipoFiltro[] TiposEquipe { get; set; }

        [DataMember]
        public TipoFiltro[] TiposChamado { get; set; }

        [DataContract]
        public class TipoFiltro
        {
            [DataMember]
            public int Codigo { get; set; }
            [DataMember]
            public String NomeCurto { get; set; }
            [DataMember]
            public String NomeLongo { get; set; }
            /// <summary>
            /// Each option carries an int Codigo, short and long names, and an EstadoInicial flag.
            /// </summary>
            [DataMember]
            public bool EstadoInicial { get; set; }
        }

    }
}
