using System.Runtime.Serialization;

namespace CalriLin.V2_15_0.DataContracts
{
    /// <summary>
    /// Consulta de detalhes de equipe.
    /// </summary>
    [DataContract()]
    public class DCConsultaDetalhesEquipes_V2_15_0
    {
        /// <summary>
        /// Erro.
        /// </summary>
        [DataMember()]
        public DCErro Erro { get; set; }

        /// <summary>
        /// Nome.
        /// </summary>
        [DataMember()]
        public string Nome { get; set; }

        /// <summary>
        /// Integrantes.
        /// </summary>
        [DataMember()]
        public InfoIntegrantes[] Integrantes { get; set; }

        /// <summary>
        /// Evento.
        /// </summary>
        [DataMember()]
        public string Evento { get; set; }

        /// <summary>
        /// Destino.
        /// </summary>
        [DataMember()]
        public string Destino { get; set; }

        /// <summary>
        /// CorR.
        /// </summary>
        [DataMember()]
        public byte CorR { get; set; }

        /// <summary>
        /// CorG.
        /// </summary>
        [DataMember()]
        public byte CorG { get; set; }

        /// <summary>
        /// CorB.
        /// </summary>
        [DataMember()]
        public byte CorB { get; set; }

        /// <summary>
        /// Latitude.
        /// </summary>
        [DataMember()]
        public double Latitude { get; set; }

        /// <summary>
        /// Longitude.
        /// </summary>
        [DataMember()]
        public double Longitude { get; set; }

        /// <summary>
        /// Informações sobre integrantes da equipe.
        /// </summary>
        [DataContract()]
        public class InfoIntegrantes
        {
            /// <summary>
            /// Nome.
            /// </summary>
            [DataMember()]
            public string Nome { get; set; }

            /// <summary>
            /// Função profissional.
            /// </summary>
            [DataMember()]
            public string FuncaoProfissional { get; set; }
        }
    }
}
