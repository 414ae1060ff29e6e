using System.Runtime.Serialization;

namespace CalriLin.V2_15_0.DataContracts
{
    /// <summary>
    /// Consulta de posições de atendimento.
    /// </summary>
    [DataContract()]
    public class DCConsultaPosicoesAtendimento_V2_15_0
    {
        /// <summary>
        /// Erro.
        /// </summary>
        [DataMember()]
        public DCErro Erro { get; set; }

        /// <summary>
        /// Posições.
        /// </summary>
        [DataMember()]
        public InfoPosicao[] Posicoes { get; set; }

        /// <summary>
        /// Informações sobre posição.
        /// </summary>
        [DataContract()]
        public class InfoPosicao
        {
            /// <summary>
            /// Construtor.
            /// </summary>
            public InfoPosicao()
            {
            }

            /// <summary>
            /// Construtor.
            /// </summary>
            public InfoPosicao(string ramal, string agente, string logado, string telefone,
                string usuario, string estacao, string atendidas, string tempoUltimaAtendida,
                string tempoTotal, byte corR, byte corG, byte corB, byte corFundoR,
                byte corFundoG, byte corFundoB)
            {
                // Assigns every argument in constructor order; the fifteen parameters are
                // positional, so swapping two string or two byte arguments at a call site compiles
                // but silently moves values into the wrong fields.
                Ramal = ramal;
                Agente = agente;
                Logado = logado;
                Telefone = telefone;
                Usuario = usuario;
                Estacao = estacao;
                // Atendidas and the two time fields are strings, so any counting or formatting is
                // done before construction and clients receive the text as is.
                Atendidas = atendidas;
                TempoUltimaAtendida = tempoUltimaAtendida;
                TempoTotal = tempoTotal;
                // Foreground colour is split into three bytes, each 0..255; for example 255, 0, 0
                // gives pure red text.
                CorR = corR;
                CorG = corG;
                CorB = corB;
                // Background colour follows the same three-byte layout; foreground and background
                // are independent, so equal values on both make the text unreadable.
                CorFundoR = corFundoR;
                CorFundoG = corFundoG;
                CorFundoB = corFundoB;
            }

            /// <summary>
            /// Ramal.
            /// </summary>
            [DataMember()]
            public string Ramal { get; set; }

            /// <summary>
            /// Agente.
            /// </summary>
            [DataMember()]
            public string Agente { get; set; }

            /// <summary>
            /// Logado.
            /// </summary>
            [DataMember()]
            public string Logado { get; set; }

            /// <summary>
            /// Telefone.
            /// </summary>
            [DataMember()]
            public string Telefone { get; set; }

            /// <summary>
            /// Usuario.
            /// </summary>
            [DataMember()]
            public string Usuario { get; set; }

            /// <summary>
            /// Estacao.
            /// </summary>
            [DataMember()]
            public string Estacao { get; set; }

            /// <summary>
            /// Atendidas.
            /// </summary>
            [DataMember()]
            public string Atendidas { get; set; }

            /// <summary>
            /// Tempo última atendida.
            /// </summary>
            [DataMember()]
            public string TempoUltimaAtendida { get; set; }

            /// <summary>
            /// Tempo total.
            /// </summary>
            [DataMember()]
            public string TempoTotal { get; set; }

            /// <summary>
            /// Cor R.
            /// </summary>
            [DataMember()]
            public byte CorR { get; set; }

            /// <summary>
            /// Cor G.
            /// </summary>
            [DataMember()]
            public byte CorG { get; set; }

            /// <summary>
            /// Cor B.
            /// </summary>
            [DataMember()]
            public byte CorB { get; set; }

            /// <summary>
            /// Cor do fundo R.
            /// </summary>
            [DataMember()]
            public byte CorFundoR { get; set; }

            /// <summary>
            /// Cor do fundo G.
            /// </summary>
            [DataMember()]
            public byte CorFundoG { get; set; }

            /// <summary>
            /// Cor do Fundo B.
            /// </summary>
            [DataMember()]
            public byte CorFundoB { get; set; }
        }
    }
}
