/*
 * Data contract pairing a Nome with an int Codigo, plus a constructor that sets both.
 */
using System.Runtime.Serialization;

namespace CalriLin.V2_15_0.DataContracts
{
    [DataContract]
    public class DCServico
    {
        [DataMember]
        public string Nome { get; set; }
        [DataMember]
        public int Codigo { get; set; }
        public DCServico() { }
        public DCServico(string nome, int codigo)
        {
            this.Nome = nome;
            this.Codigo = codigo;
        }
    }
}
