using System.Runtime.Serialization;

namespace CalriLin.V2_15_0.DataContracts
{
    /// <summary>
    /// Download de boletim.
    /// </summary>
    [DataContract()]
    public class DCDownloadBoletim_V2_15_0
    {
        /// <summary>
        /// Erro.
        /// </summary>
        [DataMember()]
        public DCErro Erro { get; set; }

        /// <summary>
        /// Resposta.
        /// </summary>
        [DataMember()]
        public ArquivoBoletim Resposta { get; set; }

        /// <summary>
        /// Informações do arquivo do boletim PDF.
        /// </summary>
        [DataContract()]
        public class ArquivoBoletim
        {
            /// <summary>
            /// Nome.
            /// </summary>
            [DataMember()]
            public string Nome { get; set; }

            /// <summary>
            /// Tamanho em bytes.
            /// </summary>
            [DataMember()]
            public int Tamanho { get; set; }

            /// <summary>
            /// Conteudo.
            /// </summary>
            [DataMember()]
            public byte[] Conteudo { get; set; }
        }
    }
}
