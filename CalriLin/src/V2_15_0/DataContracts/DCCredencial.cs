using System.Runtime.Serialization;

namespace CalriLin.V2_15_0.DataContracts
{
    /// <summary>
    /// Credencial.
    /// </summary>
    [DataContract()]
    public class DCCredencial
    {
        /// <summary>
        /// Usuario.
        /// </summary>
        [DataMember()]
        public string Usuario { get; set; }

        /// <summary>
        /// Senha codificada.
        /// </summary>
        [DataMember()]
        public string SenhaCodificada { get; set; }

        /// <summary>
        /// Instalação.
        /// </summary>
        [DataMember()]
        public string Instalacao { get; set; }
    }
}
