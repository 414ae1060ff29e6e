using System;
using System.Runtime.Serialization;

namespace CalriLin.V2_15_0.DataContracts
{
    /// <summary>
    /// Filtro de boletins.
    /// </summary>
    [DataContract()]
    public class DCFiltroBoletins_V2_15_0
    {
        /// <summary>
        /// Mês de referência.
        /// </summary>
        [DataMember()]
        public DateTime? Mes { get; set; }

        /// <summary>
        /// Codigo do chamado.
        /// </summary>
        [DataMember()]
        public int? CodigoChamado { get; set; }

        /// <summary>
        /// Nome do paciente.
        /// </summary>
        [DataMember()]
        public string NomePaciente { get; set; }
    }
}
