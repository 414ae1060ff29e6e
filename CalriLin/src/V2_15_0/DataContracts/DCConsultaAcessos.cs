using System.Runtime.Serialization;

namespace CalriLin.V2_15_0.DataContracts
{
    /// <summary>
    /// Consulta de acessos.
    /// </summary>
    [DataContract()]
    public class DCConsultaAcessos
    {
        /// <summary>
        /// Erro.
        /// </summary>
        [DataMember()]
        public DCErro Erro { get; set; }

        /// <summary>
        /// Direitos.
        /// </summary>
        [DataMember()]
        public int[] Direitos { get; set; }

        /// <summary>
        /// Servicos.
        /// </summary>
        [DataMember()]
        public DCServico[] Servicos { get; set; }

        /// <summary>
        /// Regioes.
        /// </summary>
        [DataMember()]
        public DCRegiao[] Regioes { get; set; }

        /// <summary>
        /// Cidades.
        /// </summary>
        [DataMember()]
        public DCCidade[] Cidades { get; set; }
    }
}
