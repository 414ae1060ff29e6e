/*
 * Shared result of the 2.15.0 report operations: a DCErro object plus ItemRelatorio rows.
 */
using System.Runtime.Serialization;

namespace CalriLin.V2_15_0.DataContracts
{
    [DataContract]
    public class DCRelatoriosResposta_V2_15_0
    {
        [DataMember]
        public DCErro Erro { get; set; }
        [DataMember]
        public ItemRelatorio[] Resposta { get; set; }

        [DataContract]
        public class ItemRelatorio
        {
            [DataMember]
            public int Codigo { get; set; }
            [DataMember]
            public string Nome { get; set; }
            /// <summary>
            /// Percentual is a decimal and Valor an int, so each row carries both a share and a
            /// count.
            /// </summary>
            [DataMember]
            public decimal Percentual { get; set; }
            [DataMember]
            public int Valor { get; set; }
            /// <summary>
            /// The colour components here are ints, not bytes, so the type itself does not cap them
            /// at 255.
            /// </summary>
            [DataMember]
            public int CorR { get; set; }
            [DataMember]
            public int CorG { get; set; }
            [DataMember]
            public int CorB { get; set; }
        }
    }
}
