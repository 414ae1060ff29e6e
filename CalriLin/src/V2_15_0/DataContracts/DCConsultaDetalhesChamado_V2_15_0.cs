using System;
using System.Runtime.Serialization;

namespace CalriLin.V2_15_0.DataContracts
{
    /// <summary>
    /// Consulta de detalhes de chamado.
    /// </summary>
    [DataContract()]
    public class DCConsultaDetalhesChamado_V2_15_0
    {
        /// <summary>
        /// Erro.
        /// </summary>
        [DataMember()]
        public DCErro Erro { get; set; }

        /// <summary>
        /// Chamado.
        /// </summary>
        [DataMember()]
        public InfoChamado Chamado { get; set; }

        /// <summary>
        /// Pacientes.
        /// </summary>
        [DataMember()]
        public InfoPaciente[] Pacientes { get; set; }

        /// <summary>
        /// Informacoes sobre o chamado.
        /// </summary>
        [DataContract()]
        public class InfoChamado
        {
            /// <summary>
            /// Usuario de abertura.
            /// </summary>
            [DataMember()]
            public string UsuarioAbertura { get; set; }

            /// <summary>
            /// Data/hora de abertura.
            /// </summary>
            [DataMember()]
            public DateTime DataHoraAbertura { get; set; }

            /// <summary>
            /// Descricao.
            /// </summary>
            [DataMember()]
            public string Descricao { get; set; }
        }

        /// <summary>
        /// Informações sobre o paciente.
        /// </summary>
        [DataContract()]
        public class InfoPaciente
        {
            /// <summary>
            /// Nome.
            /// </summary>
            [DataMember()]
            public string Nome { get; set; }

            /// <summary>
            /// Sexo.
            /// </summary>
            [DataMember()]
            public string Sexo { get; set; }

            /// <summary>
            /// Idade em anos.
            /// </summary>
            [DataMember()]
            public int? Anos { get; set; }

            /// <summary>
            /// Idade em meses.
            /// </summary>
            [DataMember()]
            public int? Meses { get; set; }

            /// <summary>
            /// Decisoes.
            /// </summary>
            [DataMember()]
            public InfoDecisao[] Decisoes { get; set; }
        }

        /// <summary>
        /// Informações sobre a decisão sobre o paciente.
        /// </summary>
        [DataContract()]
        public class InfoDecisao
        {
            /// <summary>
            /// Usuario.
            /// </summary>
            [DataMember()]
            public string Usuario { get; set; }

            /// <summary>
            /// Apoio.
            /// </summary>
            [DataMember()]
            public bool Apoio { get; set; }

            /// <summary>
            /// Data/hora início.
            /// </summary>
            [DataMember()]
            public DateTime? DataHoraInicio { get; set; }

            /// <summary>
            /// Data/hora.
            /// </summary>
            [DataMember()]
            public DateTime DataHora { get; set; }

            /// <summary>
            /// Decisão.
            /// </summary>
            [DataMember()]
            public string Decisao { get; set; }

            /// <summary>
            /// Motivo 
            /// </summary>
            [DataMember()]
            public string Motivo { get; set; }

            /// <summary>
            /// Equipe.
            /// </summary>
            [DataMember()]
            public string Equipe { get; set; }

            /// <summary>
            /// Acionamento.
            /// </summary>
            [DataMember()]
            public string Acionamento { get; set; }
        }
    }
}
