using System.Runtime.Serialization;

namespace CalriLin.V2_15_0.DataContracts
{
    /// <summary>
    /// Consulta de quantidade de boletins.
    /// </summary>
    [DataContract()]
    public class DCConsultaQuantidadeBoletins_V2_15_0
    {
        /// <summary>
        /// Erro.
        /// </summary>
        [DataMember()]
        public DCErro Erro { get; set; }

        /// <summary>
        /// Quantidade.
        /// </summary>
        [DataMember()]
        public int Quantidade { get; set; }
    }
}
