// Stands in for the centres' dispatch service (IPCRServiceWCF and IPCRServiceWCF_V2_16_0 at one
// address): activation keys, volunteers and open cases from the seed; registrations and the progress
// of each case kept in memory, with the admin commands that change them.
using Microsoft.AspNetCore.Http;
using PCRInterfaceService;
using PCRInterfaceService.Enumeradores;
using PCRInterfaceService.V2_16_0;
using PCRInterfaceService.V2_16_0.DataContracts;

namespace StandIn
{
    public enum Etapa { Livre, Aceito, ACaminho, NoLocal }

    public class Caso
    {
        public int Codigo;
        public Central Central;
        public DCInfoPCR Info;
        public string Titular;
        public Etapa Etapa;
        public bool Encerrado;
        public List<string> Recusas = new();
    }

    public class Registro
    {
        public string Instalacao;
        public Central Central;
        public string Chave;
        public string TokenFCM;
    }

    /// <summary>
    /// State shared by the dispatch service and the admin commands; both hold its lock.
    /// </summary>
    public class Estado
    {
        public readonly Seed Seed;
        public readonly Dictionary<int, Caso> Casos = new();
        public readonly List<Registro> Registros = new();

        public Estado(Seed seed)
        {
            Seed = seed;
            foreach (var central in seed.Centrais)
                foreach (var caso in central.Casos)
                    Casos[caso.Key] = new Caso { Codigo = caso.Key, Central = central, Info = caso.Value };
        }

        public string Comando(string linha)
        {
            string[] partes = linha.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            lock (this)
            {
                if (partes.Length == 1 && partes[0] == "list")
                    return Lista();
                if (partes.Length == 2 && partes[0] == "close")
                {
                    if (!int.TryParse(partes[1], out int codigo) || !Casos.ContainsKey(codigo))
                        return "caso inexistente: " + partes[1];
                    Casos[codigo].Encerrado = true;
                    return "caso " + codigo + " encerrado";
                }
                if (partes.Length == 2 && partes[0] == "unregister")
                    return Registros.RemoveAll(r => r.Instalacao == partes[1]) + " registro(s) de " + partes[1] + " removido(s)";
                return "comandos: list | close COD | unregister INSTALACAO";
            }
        }

        string Lista()
        {
            var linhas = Seed.Centrais.Select(c => $"dominio {c.Dominio} ({c.Nome}) topico {c.FCMTopico} servidor {c.Uri} chaves {string.Join(" ", c.Chaves.Keys)}")
                .Concat(Casos.Values.Select(c => $"caso {c.Codigo} {c.Central.Dominio} {(c.Encerrado ? "encerrado" : "aberto")} {c.Etapa} titular {c.Titular ?? "-"} recusas {string.Join(" ", c.Recusas)}"))
                .Concat(Registros.Select(r => $"instalacao {r.Instalacao} {r.Central.Dominio} chave {r.Chave} token {r.TokenFCM ?? "-"}"));
            return string.Join(Environment.NewLine, linhas);
        }
    }

    public class PCRService : IPCRServiceWCF, IPCRServiceWCF_V2_16_0
    {
        readonly Estado estado;
        readonly IHttpContextAccessor http;

        public PCRService(Estado estado, IHttpContextAccessor http)
        {
            this.estado = estado;
            this.http = http;
        }

        /// <summary>
        /// The broker gives each domain this address with ?dominio=NAME, so one process serves every
        /// centre apart; a call without it is served by all of them.
        /// </summary>
        bool Atende(Central central)
        {
            string dominio = http.HttpContext?.Request.Query["dominio"];
            return string.IsNullOrEmpty(dominio) || dominio == central.Dominio;
        }

        List<Registro> Registros(string instalacao) => estado.Registros.Where(r => r.Instalacao == instalacao && Atende(r.Central)).ToList();

        static DCErro Erro(eCodigoMensagem codigo, string mensagem) => new DCErro { Codigo = (int)codigo, Mensagem = mensagem };

        static DCErro NaoRegistrado() => Erro(eCodigoMensagem.DispositivoNaoRegistrado, "Dispositivo não registrado.");

        static DCErro Inexistente() => Erro(eCodigoMensagem.PCRInexistenteOuEncerrada, "PCR inexistente ou encerrada.");

        public string VersaoServico() => "2.16.0";

        public DCRespRegistraDispositivo RegistraDispositivo(string chave, string instalacao)
        {
            lock (estado)
            {
                var central = estado.Seed.Centrais.FirstOrDefault(c => Atende(c) && c.Chaves.ContainsKey(chave));
                if (central == null)
                    return new DCRespRegistraDispositivo { Erro = Erro(eCodigoMensagem.ChaveInexistente, "Chave de ativação inexistente.") };

                estado.Registros.RemoveAll(r => r.Instalacao == instalacao && r.Central == central);
                estado.Registros.Add(new Registro { Instalacao = instalacao, Central = central, Chave = chave });
                return new DCRespRegistraDispositivo { Voluntario = central.Chaves[chave] };
            }
        }

        public DCRespConsultaDispositivo ConsultaDispositivo(string instalacao)
        {
            lock (estado)
            {
                var registro = Registros(instalacao).FirstOrDefault();
                if (registro == null)
                    return new DCRespConsultaDispositivo { Erro = NaoRegistrado() };
                return new DCRespConsultaDispositivo { Voluntario = registro.Central.Chaves[registro.Chave] };
            }
        }

        public DCRespGenericaPCR AtualizaRegistroFCM(string instalacao, DCFCMData fcm)
        {
            lock (estado)
            {
                var registros = Registros(instalacao);
                registros.ForEach(r => r.TokenFCM = fcm?.FCMRegistrationID);
                return new DCRespGenericaPCR { Erro = registros.Count == 0 ? NaoRegistrado() : null };
            }
        }

        /// <summary>
        /// Runs one step on an open case of a served centre, by an installation registered with that
        /// centre; the step returns null or its error.
        /// </summary>
        DCErro Passo(string instalacao, int codPaciente, Func<Caso, DCErro> passo)
        {
            lock (estado)
            {
                if (!estado.Casos.TryGetValue(codPaciente, out var caso) || caso.Encerrado || !Atende(caso.Central))
                    return Inexistente();
                if (!Registros(instalacao).Any(r => r.Central == caso.Central))
                    return NaoRegistrado();
                return passo(caso);
            }
        }

        /// <summary>
        /// The holder moves the case one stage on: accepted, en route, on site.
        /// </summary>
        static DCErro Avanca(Caso caso, string instalacao, Etapa de, Etapa para)
        {
            if (caso.Titular != instalacao)
                return Inexistente();
            if (caso.Etapa != de)
                return Erro(eCodigoMensagem.PCRErroDeFluxo, "Etapa do atendimento fora de ordem.");
            caso.Etapa = para;
            return null;
        }

        public DCRespAceitaPCR AceitaPCR(string instalacao, int codPaciente)
        {
            DCInfoPCR info = null;
            DCErro erro = Passo(instalacao, codPaciente, caso =>
            {
                if (caso.Titular != null)
                    return Inexistente();
                caso.Titular = instalacao;
                caso.Etapa = Etapa.Aceito;
                info = caso.Info;
                return null;
            });
            return new DCRespAceitaPCR { Erro = erro, Info = info };
        }

        public DCRespGenericaPCR RecusaPCR(string instalacao, int codPaciente) =>
            new DCRespGenericaPCR { Erro = Passo(instalacao, codPaciente, caso => { caso.Recusas.Add(instalacao); return null; }) };

        public DCRespGenericaPCR ConfirmaPCR(string instalacao, int codPaciente) =>
            new DCRespGenericaPCR { Erro = Passo(instalacao, codPaciente, caso => caso.Titular == instalacao ? null : Inexistente()) };

        public DCRespGenericaPCR ACaminhoPCR(string instalacao, int codPaciente) =>
            new DCRespGenericaPCR { Erro = Passo(instalacao, codPaciente, caso => Avanca(caso, instalacao, Etapa.Aceito, Etapa.ACaminho)) };

        public DCRespGenericaPCR NoLocalPCR(string instalacao, int codPaciente) =>
            new DCRespGenericaPCR { Erro = Passo(instalacao, codPaciente, caso => Avanca(caso, instalacao, Etapa.ACaminho, Etapa.NoLocal)) };

        public DCRespGenericaPCR DesistePCR(string instalacao, int codPaciente) =>
            new DCRespGenericaPCR
            {
                Erro = Passo(instalacao, codPaciente, caso =>
                {
                    if (caso.Titular != instalacao)
                        return Inexistente();
                    caso.Titular = null;
                    caso.Etapa = Etapa.Livre;
                    return null;
                })
            };
    }
}
