// Stands in for the centres' databases: the data of seed.json (addresses, domains with their keys,
// volunteers and open cases, management users, teams and calls).
using System.Text.Json;
using CalriLin.V2_15_0.DataContracts;
using PCRInterfaceService.V2_16_0.DataContracts;

namespace StandIn
{
    public class Seed
    {
        public string Broker { get; set; }
        public string Despacho { get; set; }
        public string Gestao { get; set; }
        public List<Central> Centrais { get; set; }
        public List<DCCredencial> Usuarios { get; set; }
        public List<Equipe> Equipes { get; set; }
        public List<Chamado> Chamados { get; set; }

        public static Seed Load(string path)
        {
            var seed = JsonSerializer.Deserialize<Seed>(File.ReadAllText(path), new JsonSerializerOptions { ReadCommentHandling = JsonCommentHandling.Skip });
            // A volunteer's topic and centre are those of the domain that gave the key.
            foreach (var central in seed.Centrais)
                foreach (var voluntario in central.Chaves.Values)
                {
                    voluntario.FCMTopico = central.FCMTopico;
                    voluntario.Central = central.Nome;
                }
            return seed;
        }
    }

    /// <summary>
    /// A domain as the broker knows it, and its centre's activation keys and open cases.
    /// </summary>
    public class Central
    {
        public string Dominio { get; set; }
        public string Nome { get; set; }
        public string Uri { get; set; }
        public string Usuario { get; set; }
        public string Senha { get; set; }
        public string FCMTopico { get; set; }
        public Dictionary<string, DCVoluntario> Chaves { get; set; }
        public Dictionary<int, DCInfoPCR> Casos { get; set; }
    }

    public class Equipe
    {
        public DCConsultaEquipes_V2_15_0.InfoEquipes Info { get; set; }
        public DCEscopo Escopo { get; set; }
        public int Situacao { get; set; }
        public int Tipo { get; set; }
        public int TipoChamado { get; set; }
    }

    public class Chamado
    {
        public DCConsultaChamados_V2_15_0.InfoChamado Info { get; set; }
        public DCEscopo Escopo { get; set; }
        public bool Transporte { get; set; }
    }
}
