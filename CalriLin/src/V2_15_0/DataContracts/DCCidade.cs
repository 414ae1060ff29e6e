using System.Runtime.Serialization;

namespace CalriLin.V2_15_0.DataContracts
{
    /// <summary>
    /// Cidade.
    /// </summary>
    [DataContract()]
    public class DCCidade
    {
        /// <summary>
        /// Nome.
        /// </summary>
        [DataMember()]
        public string Nome { get; set; }

        /// <summary>
        /// Codigo.
        /// </summary>
        [DataMember()]
        public int Codigo { get; set; }

        /// <summary>
        /// Construtor.
        /// </summary>
        public DCCidade()
        {
        }

        /// <summary>
        /// Construtor.
        /// </summary>
        /// <param name="nome">Nome.</param>
        /// <param name="codigo">Codigo.</param>
        public DCCidade(string nome, int codigo)
        {
            // Stores the values as given, with no check: a null name or a zero code passes through
            // unchanged to the serialized contract.
            Nome = nome;
            // Codigo is a plain int, so a missing code reaches clients as zero rather than being
            // omitted.
            Codigo = codigo;
        }
    }
}
