using System;
using System.Runtime.Serialization;

namespace CalriLin.V2_15_0.DataContracts
{
    /// <summary>
    /// Consulta de fila de ligações.
    /// </summary>
    [DataContract()]
    public class DCConsultaFilaLigacoes_V2_15_0
    {
        /// <summary>
        /// Construtor.
        /// </summary>
        public DCConsultaFilaLigacoes_V2_15_0()
        {
        }

        /// <summary>
        /// Construtor.
        /// </summary>
        /// <param name="erro">Erro.</param>
        /// <param name="dados">Dados.</param>
        public DCConsultaFilaLigacoes_V2_15_0(DCErro erro, InfoFila[] dados)
        {
            // Both arguments are stored by reference; a null erro or a null dados array is kept as
            // null and serialized as such.
            Erro = erro;
            // Dados may be empty, in which case clients receive an empty queue series rather than
            // an error.
            Dados = dados;
        }

        /// <summary>
        /// Erro.
        /// </summary>
        [DataMember()]
        public DCErro Erro { get; set; }

        /// <summary>
        /// Dados.
        /// </summary>
        [DataMember()]
        public InfoFila[] Dados { get; set; }

        /// <summary>
        /// Informações sobre a fila.
        /// </summary>
        [DataContract()]
        public class InfoFila
        {
            /// <summary>
            /// Construtor.
            /// </summary>
            public InfoFila()
            {
            }

            /// <summary>
            /// Construtor.
            /// </summary>
            /// <param name="dataHora">DataHora.</param>
            /// <param name="quantidade">Quantidade.</param>
            public InfoFila(DateTime dataHora, decimal? quantidade)
            {
                // DataHora is a non-nullable DateTime, so each point in the queue series always
                // carries a timestamp.
                DataHora = dataHora;
                // Quantidade is nullable, letting a point with no measured value be sent as null
                // instead of zero.
                Quantidade = quantidade;
            }

            /// <summary>
            /// Data e hora.
            /// </summary>
            [DataMember()]
            public DateTime DataHora { get; set; }

            /// <summary>
            /// Quantidade.
            /// </summary>
            [DataMember()]
            public decimal? Quantidade { get; set; }
        }
    }
}
