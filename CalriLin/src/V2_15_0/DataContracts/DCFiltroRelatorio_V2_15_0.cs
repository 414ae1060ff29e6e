using System;
using System.Runtime.Serialization;

namespace CalriLin.V2_15_0.DataContracts
{
    /// <summary>
    /// Filtro de relatório.
    /// </summary>
    [DataContract()]
    public class DCFiltroRelatorio_V2_15_0
    {
        /// <summary>
        /// Mês de refêrencia.
        /// </summary>
        [DataMember()]
        public DateTime? Mes { get; set; }

        /// <summary>
        /// Código do sexo.
        /// </summary>
        [DataMember()]
        public int? Sexo { get; set; }

        /// <summary>
        /// Código do motivo de chamado.
        /// </summary>
        [DataMember()]
        public int? MotivoChamado { get; set; }

        /// <summary>
        /// Código da equipe medicalizada.
        /// </summary>
        [DataMember()]
        public int? EquipeMedicalizada { get; set; }

        /// <summary>
        /// Código da equipe.
        /// </summary>
        [DataMember()]
        public int? CodEquipe { get; set; }

        /// <summary>
        /// Código do tipo de socorro.
        /// </summary>
        [DataMember()]
        public int? CodTipoSocorro { get; set; }

        /// <summary>
        /// Código da gravidade.
        /// </summary>
        [DataMember()]
        public int? Gravidade { get; set; }
    }
}
