/*
 * Login payload sent with each 2.12.10 operation: Usuario and SenhaCodificada, both strings.
 */
using System.Runtime.Serialization;
    
namespace CalriLin.V2_12_10.DataContracts
{
    [DataContract]
    public class DCLogin
    {
        [DataMember]
        public string Usuario { get; set; }
        [DataMember]
        public string SenhaCodificada { get; set; }
    }

}
