using System.Runtime.Serialization;

namespace CalriLin.V2_18_0.DataContracts
{
    /// <summary>
    /// Escopo da versão 2.18.0, com os membros de DCEscopo.
    /// </summary>
    [DataContract()]
    public class DCEscopo_V2_18_0
    {
        [DataMember()]
        public int? CodRegiao { get; set; }

        [DataMember()]
        public int? CodCidade { get; set; }

        [DataMember()]
        public int CodServico { get; set; }
    }
}
