// Calls the dispatch service through PCRConnectorWCF and prints the answers (servers: stubs/Servers).
using PCRInterfaceService;
using PCRInterfaceService.V2_16_0.DataContracts;

// The installation id comes from the machine name, so reruns on one machine reuse one device while
// other machines register as new ones.
string uri = args.Length > 0 ? args[0] : "http://127.0.0.1:5082/PCRService.svc";
string instalacao = "exemplo-" + Environment.MachineName;
const int caso = 1001;
var pcr = new PCRConnectorWCF(uri, "", "", 10, 10, 10, 10);

Console.WriteLine("VersaoServico: " + pcr.VersaoServico());

// Voluntario is read with ?. because an error answer may carry no volunteer.
var registro = pcr.RegistraDispositivo("SP1234", instalacao);
Console.WriteLine($"RegistraDispositivo SP1234: {Erro(registro.Erro)} {registro.Voluntario?.Nome} ({registro.Voluntario?.DDD}) {registro.Voluntario?.Celular}, {registro.Voluntario?.Central}, tópico {registro.Voluntario?.FCMTopico}");
Console.WriteLine("RegistraDispositivo XX0000: " + Erro(pcr.RegistraDispositivo("XX0000", instalacao).Erro));

var consulta = pcr.ConsultaDispositivo(instalacao);
Console.WriteLine($"ConsultaDispositivo: {Erro(consulta.Erro)} {consulta.Voluntario?.Nome}");
// The FCM data reuses the installation id as its identifier.
Console.WriteLine("AtualizaRegistroFCM: " + Erro(pcr.AtualizaRegistroFCM(instalacao, new DCFCMData { Identificador = instalacao, FCMRegistrationID = "token-exemplo" }).Erro));

// The case steps run in order: accept, on the way, on site, confirm; the second ACaminhoPCR comes
// after confirming, so it prints the service's answer to a step out of order.
var aceite = pcr.AceitaPCR(instalacao, caso);
Console.WriteLine($"AceitaPCR {caso}: {Erro(aceite.Erro)} {aceite.Info?.Paciente?.Nome}, {aceite.Info?.Paciente?.Idade} anos, {aceite.Info?.Local?.Endereco} ({aceite.Info?.Local?.Latitude}, {aceite.Info?.Local?.Longitude}), solicitante {aceite.Info?.Solicitante}, central {aceite.Info?.TelefoneCentral}");
Console.WriteLine("ACaminhoPCR: " + Erro(pcr.ACaminhoPCR(instalacao, caso).Erro));
Console.WriteLine("NoLocalPCR: " + Erro(pcr.NoLocalPCR(instalacao, caso).Erro));
Console.WriteLine("ConfirmaPCR: " + Erro(pcr.ConfirmaPCR(instalacao, caso).Erro));
Console.WriteLine("ACaminhoPCR fora de ordem: " + Erro(pcr.ACaminhoPCR(instalacao, caso).Erro));
// Giving up frees the case, so the example can run again.
Console.WriteLine("DesistePCR: " + Erro(pcr.DesistePCR(instalacao, caso).Erro));

// Turns a DCErro into text: null reads as ok, otherwise its code and message.
static string Erro(DCErro erro) => erro == null ? "ok" : $"erro {erro.Codigo}: {erro.Mensagem}";
