using System.Runtime.Serialization;

namespace CalriLin.V2_15_0.DataContracts
{
    /// <summary>
    /// Escopo.
    /// </summary>
    [DataContract()]
    public class DCEscopo
    {
        /// <summary>
        /// CodRegiao.
        /// </summary>
        [DataMember()]
        public int? CodRegiao { get; set; }

        /// <summary>
        /// CodCidade.
        /// </summary>
        [DataMember()]
        public int? CodCidade { get; set; }

        /// <summary>
        /// CodServico.
        /// </summary>
        [DataMember()]
        public int CodServico { get; set; }
    }
}
