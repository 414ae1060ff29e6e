/*
 * Resolves a domain's server connection data (Uri, user name, password and expiry), asking a WCF
 * broker when no usable cached copy exists. Cached entries form one List<ServidorEFCM> stored
 * through FacadeStorageProvider under KeyListaBroker. Carrega hands the storage provider to that
 * facade, and every read and write here goes through it. Each broker answer gets an expiry of now
 * plus BrokerPrazoEmMinutos, and its password is decrypted with the user name. Failures surface as
 * ServidorException, or as an empty ServidorDTO whose empty Uri callers reject.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PCRCore.BLL;
using PCRCore.DTO;
using PCRCore.BLL.Settings;
using CalriLin.Broker;
using PCRCore.Facades;
using PCRCore.Exceptions;
using PCRCore.Util;

namespace PCRCore.Servicos
{
    internal static class Broker
    {
        private const string msgFalha = "Falha ao retornar dados do Broker. Detalhes: ";
        internal static string tempUserName = string.Empty;

        /// <summary>
        /// Builds a new connector on every read, so each query uses the URI, credentials and
        /// timeouts that the settings hold at that moment.
        /// </summary>
        private static BrokerConnectorWCF BrokerConnectorWCF
        {
            get
            {
                return new BrokerConnectorWCF(
                    SettingsManager.Settings.BrokerServiceUri,
                    SettingsManager.Settings.BrokerServiceUserName,
                    SettingsManager.Settings.BrokerServicePassword,
                    SettingsManager.Settings.BrokerOpenTimeoutSeconds,
                    SettingsManager.Settings.BrokerCloseTimeoutSeconds,
                    SettingsManager.Settings.BrokerSendTimeoutSeconds,
                    SettingsManager.Settings.BrokerReceiveTimeoutSeconds
                    );
            }
        }

        public static void Carrega(Interfaces.IStorageProvider storage)
        {
            FacadeStorageProvider.Carrega(storage);
        }

        private static ServidorDTO RecuperaServidorSalvo()
        {
            // Retornar
            return FacadeStorageProvider.Recuperar<ServidorDTO>();
        }

        public static List<ServidorEFCM> RecuperaListaServidorSalvo()
        {
            return FacadeStorageProvider.Recuperar<List<ServidorEFCM>>(SettingsManager.Settings.KeyListaBroker);
        }

        /// <summary>
        /// An empty domain throws, and forceBroker skips the cache. Otherwise the cached entry is
        /// used while it is unexpired and has a Uri. A missing or expired entry is fetched and
        /// returned without being saved here. Only an entry with an empty Uri is fetched and
        /// written back.
        /// </summary>
        public static ServidorDTO RecuperaServidorDominio(string dominio, bool forceBroker)
        {
            try
            {
                if (string.IsNullOrEmpty(dominio))
                {
                    throw new ServidorException("Dominio inválido");
                }

                // Force update server
                if (forceBroker)
                {
                    return AtualizaServidorViaBroker(true, dominio);
                }

                ServidorDTO server = new ServidorDTO();

                List<ServidorEFCM> lista = FacadeStorageProvider.Recuperar<List<ServidorEFCM>>(SettingsManager.Settings.KeyListaBroker);

                // The list is null when nothing was saved, so the null-conditional leaves
                // servidorSalvo null and the broker is asked. Matching uses exact string equality
                // on Dominio.
                ServidorEFCM servidorSalvo = lista?.Where(p => p.Dominio == dominio).FirstOrDefault();

                // Server not found or expired
                if (servidorSalvo == null)
                {
                    server = AtualizaServidorViaBroker(true, dominio);
                }
                else if (servidorSalvo?.Validade < DateTime.Now)
                {
                    server = AtualizaServidorViaBroker(true, dominio);
                }
                else if (!string.IsNullOrEmpty(servidorSalvo.Uri))
                {
                    server.Dominio = servidorSalvo.Dominio;
                    server.Password = servidorSalvo.Password;
                    server.Uri = servidorSalvo.Uri;
                    server.UserName = servidorSalvo.UserName;
                    server.Validade = servidorSalvo.Validade;
                }
                else
                {
                    // A cached entry without a Uri is refreshed, then overwritten keeping its FCM
                    // topic.
                    server = AtualizaServidorViaBroker(true, dominio);

                    // Atualiza Servidor na lista server
                    SalvaListaServidor(server, servidorSalvo.FCMTopico);
                }

                // Dado valido inválido
                if (string.IsNullOrEmpty(server?.Uri))
                {
                    // This check also covers broker results, since AtualizaServidorViaBroker
                    // returns an empty ServidorDTO for any failure other than ServidorException.
                    throw new ServidorException("Dados de servidor inválidos para o domínio: " + server?.Dominio);
                }

                return server;

            }
            catch (ServidorException ex)
            {
                throw ex;
            }
        }

        public static bool DeleteTodaListaServidor()
        {
            return FacadeStorageProvider.Remover<List<ServidorEFCM>>(SettingsManager.Settings.KeyListaBroker);
        }

        /// <summary>
        /// An empty list returns false without writing, so the stored list is never replaced by an
        /// empty one. Clearing it goes through DeleteTodaListaServidor. lServidores must not be
        /// null.
        /// </summary>
        public static bool SalvaTodaListaServidor(List<ServidorEFCM> lServidores)
        {
            if (lServidores.Count > 0)
                return FacadeStorageProvider.Salvar<List<ServidorEFCM>>(lServidores, SettingsManager.Settings.KeyListaBroker);
            else
                return false;
        }

        /// <summary>
        /// Replaces the entry with the same Dominio in place, or appends a new one, pairing it with
        /// FCMTopic, then saves the whole list. Returns false when servidor or its Dominio is null.
        /// </summary>
        public static bool SalvaListaServidor(ServidorDTO servidor, string FCMTopic)
        {

            if (servidor?.Dominio is not null)
            {
                List<ServidorEFCM> lista = FacadeStorageProvider.Recuperar<List<ServidorEFCM>>(SettingsManager.Settings.KeyListaBroker);

                ServidorEFCM servidorEFCM = new ServidorEFCM(servidor.Dominio, servidor.UserName, servidor.Password, servidor.Uri, servidor.Validade, FCMTopic);

                if (lista is not null)
                {
                    int index = lista.FindIndex(p => p.Dominio == servidor.Dominio);
                    if (index >= 0)
                        lista[index] = servidorEFCM;
                    else
                        lista.Add(servidorEFCM);

                    return SalvaTodaListaServidor(lista);
                }

                return SalvaTodaListaServidor(new List<ServidorEFCM>() { servidorEFCM });
            }

            return false;
        }

        /// <summary>
        /// Consultar no broker
        /// </summary>
        /// <returns></returns>
        private static ServidorDTO ConsultarServidor(string dominio)
        {
            try
            {
                if (!string.IsNullOrEmpty(dominio))
                {
                    // The domain is lowercased for the query, but the cache stores
                    // servidor.Dominio as the broker returns it and lookups compare exactly.
                    DCServidor servidor = BrokerConnectorWCF.ConsultaServidor(dominio.ToLower());

                    if (string.IsNullOrEmpty(servidor.Uri))
                    {
                        throw new ServidorException(SettingsManager.Settings.ServidorException);
                    }

                    // Validity starts at the query. With BrokerPrazoEmMinutos = 30 and a query at
                    // 14:00, Validade becomes 14:30. The password is passed on still encrypted.
                    return new ServidorDTO(servidor.Dominio, servidor.Usuario, servidor.Senha, servidor.Uri, DateTime.Now.AddMinutes(SettingsManager.Settings.BrokerPrazoEmMinutos));

                }
                else
                {
                    throw new Exception();
                }
            }
            catch (Exception e)
            {
                //Caso erro de comunicacao/conexao
                ExceptionHandler.LancarExcecoesConexaoBroker(e);
                // Reached when LancarExcecoesConexaoBroker returns instead of throwing. The
                // original exception is then rethrown, including the ServidorException raised
                // above.
                throw e;
            }
        }

        /// <summary>
        /// Reads the single saved server, not the per-domain list, and returns it with the password
        /// decrypted using UserName; an expired one is first refreshed through the broker.
        /// </summary>
        internal static ServidorDTO RecuperarServidor()
        {
            var server = RecuperaServidorSalvo();

            // Servidor expirado, entao atualiza pelo seu domínio; a resposta do broker já vem
            // com a senha decriptada.
            bool expirado = server?.Validade < DateTime.Now;
            if (expirado)
            {
                // A null saved server compares as not expired, because a lifted comparison with
                // null is false, so this branch only sees non-null servers. A null server falls
                // through and raises ValidationException.
                server = AtualizaServidorViaBroker(true, server.Dominio);
            }

            // Dado valido inválido
            if (string.IsNullOrEmpty(server?.Uri))
            {
                // Verificar dados do Servidor
                throw new ValidationException("Dados de servidor inválidos para o domínio: " + server?.Dominio);
            }

            if (!expirado)
                server.Password = Cryptography.DecryptString(server.Password, server.UserName);

            return server;
        }

        /// <summary>
        /// ServidorException propagates to the caller. Any other failure yields an empty
        /// ServidorDTO, including the plain Exception raised for the default empty domain.
        /// Decryption runs only when a non-blank password came back.
        /// </summary>
        internal static ServidorDTO AtualizaServidorViaBroker(bool diferente = false, string dominio = "")
        {
            ServidorDTO server = new ServidorDTO();
            try
            {
                ServidorDTO servidor = ConsultarServidor(dominio);
                //Decriptado nao esta salvo
                if (!string.IsNullOrWhiteSpace(servidor?.Password))
                {
                    servidor.Password = Cryptography.DecryptString(servidor.Password, servidor.UserName);
                }

                return servidor;
            }
            catch(ServidorException ex)
            {
                throw ex;
            }
            catch (Exception e)
            {
                return server;
            }


        }
    }
}
