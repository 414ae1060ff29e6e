/*
 * Result of TesteCredenciais, carrying only a DCErro object.
 */
using System.Runtime.Serialization;

namespace CalriLin.V2_15_0.DataContracts
{
    [DataContract]
    public class DCTesteCredenciais
    {
        [DataMember]
        public DCErro Erro { get; set; }
    }
}
