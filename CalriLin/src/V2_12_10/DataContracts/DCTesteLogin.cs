/*
 * Result of TesteLogin, carrying only the Erro string.
 */
using System.Runtime.Serialization;

namespace CalriLin.V2_12_10.DataContracts
{
    [DataContract]
    public class DCTesteLogin
    {
        [DataMember]
        public string Erro { get; set; }
    }
}
