/*
 * Holds the app-wide push-notification state and routes incoming messages from the platform push
 * service. Carregar must run first, because it stores the IPushNotification implementation and the
 * storage provider that later calls use through static fields. ReceberMensagem converts a raw
 * message, and a PCR alert must pass the GPS, active-notification, in-progress, expiry and
 * distance checks before DadosNotificacao and NovaPushTipoPCR are set and ChegouNotificacaoPCR is
 * raised. Topic-removal messages drop matching devices from the stored list and raise
 * ChegouNotificacaoDesregistro. Flags are set here and cleared by callers through the Reset
 * methods, and a stored, size-capped list of patient codes filters repeat alerts on the Android
 * path.
 */
using PCRCore.DTO;
using PCRCore.Interfaces;
using PCRCore.Servicos;
using PCRCore.BLL.Settings;
using System.Collections.Generic;
using PCRCore.Repository;
using PCRCore.BLL;
using PCRCore.Enumeradores;
using System.Linq;
using Microsoft.AppCenter.Crashes;
using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace PCRCore.Facades
{
    public static class FacadePushNotifications
    {
        /// <summary>
        /// Platform implementation set by Carregar; every method that forwards to it throws
        /// NullReferenceException if Carregar has not run.
        /// </summary>
        private static IPushNotification pushNotification;

        /// <summary>
        /// Set to true when a PCR alert passes every check. It is cleared by
        /// ResetNovaNotificaoTipo, by an alert that arrives while GPS or notifications are off, or
        /// by an exception in the alert handlers.
        /// </summary>
        public static bool NovaPushTipoPCR { get; private set; } = false;
        /// <summary>
        /// Set by either DesRegistraRegiaoTopicFCM overload and cleared only by
        /// ResetNovaPushTipoDesativa.
        /// </summary>
        public static bool NovaPushTipoDesativa { get; private set; } = false;

        /// <summary>
        /// In-memory, non-persisted list of notification types shown as badges. The badge overload
        /// of ExecutaNotificacao keeps at most one entry per type by removing before adding.
        /// </summary>
        private static List<int> pendentes = new List<int>();

        public static bool AtivaNotificao { get; private set; } = false;

        /// <summary>
        /// Holds the last accepted alert. The alert handlers first replace it with an empty
        /// NotificacaoDTO once the expiry and GPS checks pass, so an alert outside the radius
        /// leaves it empty rather than holding the previous one.
        /// </summary>
        public static NotificacaoDTO DadosNotificacao { get; private set; } = null;

        /// <summary>
        /// Set only on the Android topic-removal path.
        /// </summary>
        public static NotificacaoDTO DadosNotificacaoDesativa { get; private set; } = null;
        /// <summary>
        /// Created on the first Carregar call and kept across later calls; AtualizaDadosServidor
        /// uses it.
        /// </summary>
        private static IRepositoryDispositivo repositoryDispositivo = null;

        public static void Carregar(IPushNotification pushNotification, IStorageProvider storageProvider)
        {
            FacadePushNotifications.pushNotification = pushNotification;
            FacadeStorageProvider.Carrega(storageProvider);
            // This guard keeps a repeated Carregar from replacing the repository, while the push
            // service and storage provider are replaced on every call.
            if (repositoryDispositivo == null)
            {
                repositoryDispositivo = new RepositoryDispositivo();
            }

        }

        public static void LimparDadosNotificacao()
        {
            DadosNotificacao = null;
        }

        public static void SetDadosNotificacaoIOS()
        {
            // Restores from storage the alert that AlertaPCRiOS saved under
            // KeyPushRecebidaNaoLidaDado.
            DadosNotificacao = FacadeStorageProvider.Recuperar<NotificacaoDTO>(SettingsManager.Settings.KeyPushRecebidaNaoLidaDado);
        }

        public static string ServicoDisponivel(object activity = null)
        {
            // The optional object is passed to the platform implementation unchanged.
            return pushNotification.ServicoDisponivel(activity);
        }

        public static event EventHandler ChegouNotificacaoPCR;

        public static void RegistraRegiaoTopicFCM(string topicFCM)
        {
            pushNotification.RegistraRegiaoTopicFCM(topicFCM);
        }

        public static event EventHandler ChegouNotificacaoDesregistro;
        /// <summary>
        /// Removes every stored device whose volunteer FCM topic equals FCMTopic, then unsubscribes
        /// the topic and sets the deactivation flag. Devices with no volunteer compare as null, so
        /// they are removed only when FCMTopic is null too.
        /// </summary>
        public static void DesRegistraRegiaoTopicFCM(string FCMTopic)
        {

            //atualiza dispositivo local.
            var listaDispositivo = FacadeStorageProvider.
                                        Recuperar<List<DispositivoDTO>>
                                        (SettingsManager.Settings.KeyListaDispositivo);
            // A missing or empty stored list skips the cleanup, but the topic is still
            // unsubscribed and the flag still set.
            if (listaDispositivo?.Count() > 0)
            {
               listaDispositivo.RemoveAll(p => p.VoluntarioDTO?.FCMTopico == FCMTopic);
                
                // The list cannot be null here. This check decides between saving what remains and
                // removing the key, so no empty list is ever stored.
                if (listaDispositivo != null && listaDispositivo.Count() > 0)
                {
                    FacadeStorageProvider.Salvar(listaDispositivo, SettingsManager.Settings.KeyListaDispositivo);
                }
                else
                {
                    FacadeStorageProvider.Remover<List<DispositivoDTO>>(SettingsManager.Settings.KeyListaDispositivo);
                }
            }
            
            pushNotification.DesRegistraRegiaoTopicFCM(FCMTopic);

            SetNovaPushTipoDesativa();
        }


        /// <summary>
        /// Does the same list cleanup as the string overload, but reads the topic from notif and
        /// also stores notif as DadosNotificacao; notif must not be null.
        /// </summary>
        public static void DesRegistraRegiaoTopicFCM(NotificacaoDTO notif)
        {

            //atualiza dispositivo local.
            var listaDispositivo = FacadeStorageProvider.
                                        Recuperar<List<DispositivoDTO>>
                                        (SettingsManager.Settings.KeyListaDispositivo);

            if (listaDispositivo?.Count() > 0)
            {
               listaDispositivo.RemoveAll(p => p.VoluntarioDTO?.FCMTopico == notif.FCMTopico);
                
                if (listaDispositivo != null && listaDispositivo.Count() > 0)
                {
                    FacadeStorageProvider.Salvar(listaDispositivo, SettingsManager.Settings.KeyListaDispositivo);
                }
                else
                {
                    FacadeStorageProvider.Remover<List<DispositivoDTO>>(SettingsManager.Settings.KeyListaDispositivo);
                }
            }

            DadosNotificacao = notif;
            pushNotification.DesRegistraRegiaoTopicFCM(notif.FCMTopico);
            SetNovaPushTipoDesativa();
        }

        public static void AtualizaToken(string newToken)
        {
            // Stores the token under the fixed key "FCMTokenDTO". Sending a token to servers is
            // left to AtualizaDadosServidor, which fetches its own token rather than reading this
            // one.
            FacadeStorageProvider.Salvar(new FCMTokenDTO(newToken), "FCMTokenDTO");

        }

        /// <summary>
        /// Because this is async void, callers cannot await it or observe its exceptions, so every
        /// failure is caught here and reported to App Center Crashes.
        /// </summary>
        public static async void AtualizaDadosServidor()
        {
            //envia token atualizado para os servidores cadastrados
            try
            {

                string uid = FacadeStorageProvider.Recuperar<string>(SettingsManager.Settings.KeyUidEquipamento);
                string token = await FCMAndroid.Services.FCMService.AndroidToken();

                FCMDataDTO fCMData = new FCMDataDTO(FacadeUtilidades.RecuperaInstanceID(), token);
                List<ServidorEFCM> listaServidores = Broker.RecuperaListaServidorSalvo();

                if (listaServidores?.Count() > 0)
                {
                    // Each server is updated in its own try block, so a failing domain is logged
                    // and the loop moves on to the rest.
                    for (int i = 0; i < listaServidores.Count(); i++)
                    {
                        try
                        {
                            string dominio = listaServidores.ElementAt(i).Dominio;

                            repositoryDispositivo.AtualizaRegistroFCM(uid, fCMData, dominio);
                        }
                        catch (Exception ex)
                        {
                            Crashes.TrackError(ex);
                        }
                    }
                }

                uid = null;

            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }

        /// <summary>
        /// Entry point for raw platform messages. Any exception, including a null notification
        /// reaching the switch, is written to the Android log and App Center and is not rethrown.
        /// </summary>
        public static void ReceberMensagem(object message, bool sOperacionalIOS, object args)
        {
            try
            {

                var notificacao = pushNotification.ReceberMensagem(message, args);
                TratamentoNotificacao(notificacao, sOperacionalIOS, args);
            }
            catch (Exception ex)
            {
                Android.Util.Log.Error("FacadeNotification", ex + " " + ex.Message + "  " + ex.StackTrace);
                Crashes.TrackError(ex);
            }
        }

        /// <summary>
        /// Types other than AlertaPcr and RetiraTopicRegiao are ignored.
        /// </summary>
        private static void TratamentoNotificacao(NotificacaoDTO notificacao, bool sOperacionalIOS, object args)
        {
            switch (notificacao.Tipo)
            {
                case (int)EnumTipoNotificacao.AlertaPcr:
                    if (!sOperacionalIOS)
                        AlertaPCRDroid(notificacao, args);
                    else
                        AlertaPCRiOS(notificacao);
                    break;
                // Both platforms first run the local cleanup overload, which also sets
                // DadosNotificacao, and then pass the whole notification to the platform service.
                // Only Android also keeps it in DadosNotificacaoDesativa.
                case (int)EnumTipoNotificacao.RetiraTopicRegiao:
                    if (!sOperacionalIOS)
                    {
                        DesRegistraRegiaoTopicFCM(notificacao);
                        DadosNotificacaoDesativa = notificacao;
                        pushNotification.DesRegistraRegiaoTopicFCM(notificacao);
                        ChegouNotificacaoDesregistro?.Invoke(typeof(FacadePushNotifications), EventArgs.Empty);
                    }
                    else
                    {
                        DesRegistraRegiaoTopicFCM(notificacao);
                        pushNotification.DesRegistraRegiaoTopicFCM(notificacao);
                        ChegouNotificacaoDesregistro?.Invoke(typeof(FacadePushNotifications), EventArgs.Empty);
                    }
                    break;
                default:

                    break;
            }


        }

        private static void AlertaPCRDroid(NotificacaoDTO notificacao, object args)
        {
            try
            {
                //
                // trata para não receber pcr antiga.
                //
                if (FacadeGPS.GPSEstaAtivo() && FacadeStorageProvider.Recuperar<bool>(SettingsManager.Settings.KeyNotificacaoAtiva))
                {
                    // The alert is accepted only when no PCR in progress is stored; that entry is
                    // read under the type-name key PCREmAtendimento.
                    var pcrEmAtendimento = FacadeStorageProvider.Recuperar<PCREmAtendimento>();
                    if (pcrEmAtendimento == null)
                    {

                        // Age of the alert in seconds, compared with TempoExpiraPCR. Sent 90 s ago
                        // with a limit of 120, 90 <= 120 passes; at 150 s it is dropped.
                        var subtracao = DateTime.Now - notificacao.DataEnvio;

                        // Unlike the iOS path, Android also drops alerts whose patient code is
                        // already in the stored list.
                        if (!ExisteCodigoPaciente(notificacao.CodPaciente) &&
                        subtracao.TotalSeconds <= notificacao.TempoExpiraPCR && FacadeGPS.StatusGPS())
                        {
                            DadosNotificacao = new NotificacaoDTO();

                            var UltimaPosicao = FacadeGPS.GetLastLocationT();


                            FacadeGPS.ImprimiDadosGPS(notificacao.Latitude, notificacao.Longitude);

                            // The distance is multiplied by 1000 before it is compared with Raio.
                            // For example, 0.8 gives 800, which is inside a Raio of 1000 and
                            // outside a Raio of 500.
                            if ((UltimaPosicao.DistanciaKm(notificacao.Latitude, notificacao.Longitude)) * 1000 <= notificacao.Raio)
                            {
                                    
                                    DadosNotificacao = notificacao;
                                    NovaPushTipoPCR = true;
                                    ChegouNotificacaoPCR?.Invoke(typeof(FacadePushNotifications), EventArgs.Empty);
                            }
                        }
                    }
                }
                else
                {
                    // Only GPS being off or notifications being disabled clears the flag; failing
                    // the in-progress, expiry or distance check leaves it as it was.
                    NovaPushTipoPCR = false;
                }
            }
            catch (Exception ex)
            {
                LogErrorWithDetails(ex);
                Crashes.TrackError(ex);
                NovaPushTipoPCR = false;
            }
        }

        /// <summary>
        /// The caller attributes fill in the calling file path, line and member name, so call sites
        /// pass only the exception. Only the file-name part of the path is logged.
        /// </summary>
        public static void LogErrorWithDetails(Exception ex, [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0, [CallerMemberName] string memberName = "")
        {
            string fileName = Path.GetFileName(sourceFilePath);
            Android.Util.Log.Error("FacadeNotification",$"Error in {fileName} at line {sourceLineNumber}, method {memberName}: {ex.Message}\nStackTrace: {ex.StackTrace}");
        }

        private static void AlertaPCRiOS(NotificacaoDTO notificacao)
        {
            try
            {
                if (FacadeGPS.GPSEstaAtivo() && FacadeStorageProvider.Recuperar<bool>(SettingsManager.Settings.KeyNotificacaoAtiva))
                {
                    var pcrEmAtendimento = FacadeStorageProvider.Recuperar<PCREmAtendimento>();
                    if (pcrEmAtendimento == null)
                    {
                        var subtracao = DateTime.Now - notificacao.DataEnvio;

                        if (subtracao.TotalSeconds <= notificacao.TempoExpiraPCR && FacadeGPS.StatusGPS())
                        {
                            FacadePushNotifications.DadosNotificacao = new NotificacaoDTO();

                            var UltimaPosicao = FacadeGPS.GetLastLocationT();

                            if ((UltimaPosicao.DistanciaKm(notificacao.Latitude, notificacao.Longitude)) * 1000 <= notificacao.Raio)
                            {
                                FacadePushNotifications.DadosNotificacao = notificacao;
                                FacadePushNotifications.NovaPushTipoPCR = true;

                                // Unlike Android, the accepted alert is also stored as unread so
                                // that SetDadosNotificacaoIOS can restore it later.
                                FacadeStorageProvider.Salvar<bool>(true, SettingsManager.Settings.KeyPushRecebidaNaoLida);
                                FacadeStorageProvider.Salvar<NotificacaoDTO>(notificacao, SettingsManager.Settings.KeyPushRecebidaNaoLidaDado);

                                ChegouNotificacaoPCR?.Invoke(typeof(FacadePushNotifications), EventArgs.Empty);

                                // The three DisparaAlarme flags tell the outcomes apart.
                                // (true,false,false) means accepted and (false,false,false) means
                                // expired or out of range. (false,false,true) means a PCR is
                                // already in progress, and (false,true,false) means GPS or
                                // notifications are off.
                                pushNotification.DisparaAlarme(true, false, false, notificacao);

                            }
                            else
                                pushNotification.DisparaAlarme(false, false, false, notificacao);
                        }
                        else
                            pushNotification.DisparaAlarme(false, false, false, notificacao);
                    }
                    else
                        pushNotification.DisparaAlarme(false, false, true, notificacao);
                }
                else
                {
                    NovaPushTipoPCR = false;
                    pushNotification.DisparaAlarme(false, true, false, notificacao);
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                NovaPushTipoPCR = false;
            }
        }

        private static void ExecutaNotificacao(NotificacaoDTO notificacao, object args)
        {
            if (notificacao.FromBackground)
                pushNotification.ExecutaNotificacaoBackground(notificacao, args);

            else
                pushNotification.ExecutaNotificacaoForeground(notificacao, args);
        }

        private static void ExecutaNotificacao(NotificacaoDTO notificacao, object args, int idxTabForBadge)
        {
            // Shows the badge, then removes any earlier entry of the same type before adding it,
            // so the type appears only once in pendentes.
            pushNotification.ExecutaNotificacaoBadge(notificacao, args, idxTabForBadge);
            FacadePushNotifications.RemoveNotificacaoPendente(notificacao.Tipo);
            pendentes.Add(notificacao.Tipo);
        }

        public static void RemoveNotificacaoPendente(int modo)
        {
            // Removes a single occurrence, which is all the badge overload ever leaves for each
            // type.
            if (pendentes.Contains(modo))
            {
                pendentes.Remove(modo);
            }
        }

        public static List<int> NotificacoesPendentes()
        {
            // Returns the live list, not a copy, so any change a caller makes alters the pending
            // set.
            return pendentes;
        }

        public static void ResetNovaNotificaoTipo()
        {
            NovaPushTipoPCR = false;
        }

        public static void ResetAtivaNotificao()
        {
            AtivaNotificao = false;
        }

        public static void SetAtivaNotificao()
        {
            AtivaNotificao = true;
        }

        public static void ResetNovaPushTipoDesativa()
        {
            NovaPushTipoDesativa = false;
        }

        public static void SetNovaPushTipoDesativa()
        {
            NovaPushTipoDesativa = true;
        }

        //lista codigo de pacientes
        public static void AddPacienteLista(int codPaciente)
        {
            // Appends the code even if it is already listed, saves the list, then trims the oldest
            // entry if the list is over the cap.
            var lista = FacadeStorageProvider.Recuperar<List<int>>(SettingsManager.Settings.KeyListaCodPaciente);

            if (lista != null)
            {
                lista.Add(codPaciente);
            }
            else
            {
                lista = new List<int>();
                lista.Add(codPaciente);
            }
            FacadeStorageProvider.Salvar(lista, SettingsManager.Settings.KeyListaCodPaciente);
            TamanhoPacienteLista();
        }

        private static void TamanhoPacienteLista()
        {
            var lista = FacadeStorageProvider.Recuperar<List<int>>(SettingsManager.Settings.KeyListaCodPaciente);
            if (lista != null)
            {
                // Drops only the oldest code, once per call. For example, with a limit of 5,
                // adding the sixth code leaves 5.
                if (lista.Count() > SettingsManager.Settings.TamanhoListaCodPaciente)
                {
                    lista.RemoveAt(0);
                    FacadeStorageProvider.Salvar(lista, SettingsManager.Settings.KeyListaCodPaciente);
                }
            }
        }

        public static bool ExisteCodigoPaciente(int codPaciente)
        {
            var lista = FacadeStorageProvider.Recuperar<List<int>>(SettingsManager.Settings.KeyListaCodPaciente);

            // Count() >= 0 holds for any non-null list, so this only guards against a missing
            // stored list, which counts as not found.
            if (lista?.Count() >= 0)
            {
                return lista.Exists(p => p == codPaciente);
            }
            return false;
        }

    }
}
