/*
 * Data contract returned by ConsultaServidor for a domain: the Dominio, a Uri, a Usuario and a
 * Senha, plus an Erro string.
 */
using System;
using System.Runtime.Serialization;

namespace CalriLin.Broker
{
    [DataContract]
    public class DCServidor
    {
        [DataMember]
        public string Dominio { get; set; }
        [DataMember]
        public string Uri { get; set; }
        [DataMember]
        public string Usuario { get; set; }
        [DataMember]
        public string Senha { get; set; }
        [DataMember]
        public string Erro { get; set; }
    }
}
