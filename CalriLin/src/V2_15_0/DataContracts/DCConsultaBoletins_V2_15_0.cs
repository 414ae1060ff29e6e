using System.Runtime.Serialization;

namespace CalriLin.V2_15_0.DataContracts
{
    /// <summary>
    /// Consulta de boletins.
    /// </summary>
    [DataContract()]
    public class DCConsultaBoletins_V2_15_0
    {
        /// <summary>
        /// Erro.
        /// </summary>
        [DataMember()]
        public DCErro Erro { get; set; }

        /// <summary>
        /// Pacientes.
        /// </summary>
        [DataMember()]
        public InfoPaciente[] Pacientes { get; set; }

        /// <summary>
        /// Informações sobre o paciente.
        /// </summary>
        [DataContract()]
        public class InfoPaciente
        {
            /// <summary>
            /// CodigoPaciente.
            /// </summary>
            [DataMember()]
            public int CodigoPaciente { get; set; }

            /// <summary>
            /// CodigoChamado.
            /// </summary>
            [DataMember()]
            public int CodigoChamado { get; set; }

            /// <summary>
            /// Nome.
            /// </summary>
            [DataMember()]
            public string Nome { get; set; }
        }
    }
}
