// Asks the broker for two domains and calls each management client once, printing the answers
// (servers: stubs/Servers).
using System.ServiceModel;
using CalriLin;
using CalriLin.Broker;
using CalriLin.V2_12_10;
using CalriLin.V2_12_10.DataContracts;
using CalriLin.V2_15_0;
using CalriLin.V2_15_0.DataContracts;
using CalriLin.V2_18_0;
using CalriLin.V2_18_0.DataContracts;

string brokerUri = args.Length > 0 ? args[0] : "http://127.0.0.1:5081/Broker.svc";
// Every management client below shares this address and binding, so one service endpoint must
// answer the version-independent contract and all three versioned ones.
var gestao = new EndpointAddress(args.Length > 1 ? args[1] : "http://127.0.0.1:5083/GestaoService.svc");
var binding = new BasicHttpBinding();

var broker = new BrokerConnectorWCF(brokerUri, "", "", 10, 10, 10, 10);
foreach (string dominio in new[] { "pcrsp", "pcrxx" })
{
    DCServidor servidor = broker.ConsultaServidor(dominio);
    // The password is printed as the broker returns it, not decoded.
    Console.WriteLine($"ConsultaServidor {dominio}: uri '{servidor.Uri}' usuario {servidor.Usuario} senha cifrada {servidor.Senha} erro {servidor.Erro}");
}

Console.WriteLine("VersaoServico: " + new SELDEBEXGestaoServiceServiceClient(binding, gestao).VersaoServico());

var v2_12_10 = new SELDEBEXGestaoServiceServiceClient_V2_12_10(binding, gestao);
// The same user and encoded password are reused in the 2.15.0 credential below.
var login = new DCLogin { Usuario = "gestor", SenhaCodificada = "c2VuaGExMjM=" };
// In 2.12.10 Erro is plain text and null means success; the later versions return a DCErro, which
// the Erro helper turns into text.
Console.WriteLine("2.12.10 TesteLogin: " + (v2_12_10.TesteLogin(login).Erro ?? "ok"));
var equipes = v2_12_10.ConsultaEquipes(login, new DCConsultaEquipes.FiltroEquipes { NomeEquipe = "USB" });
// Either the error text or the team list is printed, never both, so Equipes is read only when Erro
// is null.
Console.WriteLine("2.12.10 ConsultaEquipes 'USB': " + (equipes.Erro ?? string.Join(", ", equipes.Equipes.Select(e => $"{e.Codigo} {e.Nome}"))));

var v2_15_0 = new SELDEBEXGestaoServiceServiceClient_V2_15_0(binding, gestao);
var credencial = new DCCredencial { Usuario = "gestor", SenhaCodificada = "c2VuaGExMjM=", Instalacao = "exemplo" };
Console.WriteLine("2.15.0 TesteCredenciais: " + Erro(v2_15_0.TesteCredenciais(credencial).Erro));
// This credential changes the password and drops Instalacao, so the line shows the answer to a bad
// login.
Console.WriteLine("2.15.0 TesteCredenciais senha errada: " + Erro(v2_15_0.TesteCredenciais(new DCCredencial { Usuario = "gestor", SenhaCodificada = "errada" }).Erro));
var equipes15 = v2_15_0.ConsultaEquipes_V2_15_0(credencial, new DCEscopo { CodServico = 1, CodRegiao = 10 }, new DCConsultaEquipes_V2_15_0.FiltroEquipes());
// Equipes may be null after an error; ?? [] turns that into an empty sequence, so string.Join adds
// nothing after the error text.
Console.WriteLine("2.15.0 ConsultaEquipes serviço 1 região 10: " + Erro(equipes15.Erro) + " " + string.Join(", ", equipes15.Equipes?.Select(e => $"{e.Codigo} {e.Nome}") ?? []));

var v2_18_0 = new SELDEBEXGestaoServiceServiceClient_V2_18_0(binding, gestao);
// Only CodServico is set; CodRegiao and CodCidade stay null, which their int? types allow.
var escopo = new DCEscopo_V2_18_0 { CodServico = 1 };
// The 2.18.0 operation still takes the 2.15.0 filter and returns the 2.15.0 answer; only the scope
// type is new.
var equipes18 = v2_18_0.ConsultaEquipes_V2_18_0(credencial, escopo, new DCConsultaEquipes_V2_15_0.FiltroEquipes { SituacaoEquipe = new[] { 1 } });
Console.WriteLine("2.18.0 ConsultaEquipes serviço 1 situação 1: " + Erro(equipes18.Erro) + " " + string.Join(", ", equipes18.Equipes?.Select(e => $"{e.Codigo} {e.Nome}") ?? []));
var chamados = v2_18_0.ConsultaChamados_V2_18_0(credencial, escopo, new DCConsultaChamados_V2_15_0.FiltroChamados { ExibirChamadosSocorro = true });
Console.WriteLine("2.18.0 ConsultaChamados serviço 1 socorro: " + Erro(chamados.Erro) + " " + string.Join(", ", chamados.Chamados?.Select(c => $"{c.Codigo} {c.Situacao} {c.Equipe} {c.Hora}") ?? []));

static string Erro(DCErro erro) => erro == null ? "ok" : $"erro {erro.Codigo}: {erro.Mensagem}";
