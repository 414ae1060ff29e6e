using System.Runtime.Serialization;

namespace CalriLin.V2_15_0.DataContracts
{
    /// <summary>
    /// Erro.
    /// </summary>
    [DataContract()]
    public class DCErro
    {
        /// <summary>
        /// Mensagem.
        /// </summary>
        [DataMember()]
        public string Mensagem { get; set; }

        /// <summary>
        /// Codigo.
        /// </summary>
        [DataMember()]
        public int Codigo { get; set; }
    }
}
