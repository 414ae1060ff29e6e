/*
 * Drives the main screen: it records the device id at startup, reacts to push notifications for a
 * PCR call or a deregistration, and keeps the stored device list in step with the servers. A PCR
 * notification is checked against its expiry window, confirmed with the user, accepted through the
 * repository in a BackGroundTask, saved as the PCR in progress, and followed by navigation to the
 * care screen. A deregistration runs ConsultaStatusWebServiceDispositivo, which fills
 * lDadosDispositivo and lDominiosDelete and then hands them to VerificaDadosDispositivos to prune
 * servers and save devices. Every view call made from background work goes through runUiThread.
 */
using PCRCore.BLL;
using PCRCore.BLL.Settings;
using PCRCore.DTO;
using PCRCore.Exceptions;
using PCRCore.Facades;
using PCRCore.Interfaces;
using PCRCore.Repository;
using PCRCore.Repository.PCR;
using PCRCore.Servicos;
using PCRCore.Util;
using PCRCore.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PCRCore.Presenters
{
    public class PresenterMain : IContractMain.IUserActionsListener
    {
        private readonly IContractMain.IView mainView;
        private readonly IRunUiThread runUiThread;
        private readonly IRepositoryDispositivo repositoryDispositivo;
        private readonly IEquipamentoId equipamentoId;
        private readonly INetworkConnection networkConnection;
        private DispositivoDTO dadosDispositivo;
        /// <summary>
        /// Devices returned by the servers in the current run; rebuilt by
        /// ConsultaStatusWebServiceDispositivo and saved by VerificaDadosDispositivos.
        /// </summary>
        private List<DispositivoDTO> lDadosDispositivo;
        /// <summary>
        /// Domains whose servers reported the device as not registered in the current run; also the
        /// lock object for deregistration runs.
        /// </summary>
        private List<string> lDominiosDelete;
        private BackGroundTask bt;
        private bool ehNotificacaoDesregistro;
        /// <summary>
        /// Last device read from a server; shared by ConsultaStatusWebServiceDispositivo,
        /// RunInBackGrounds and PosExecute.
        /// </summary>
        private DispositivoDTO dados;
        private Task tGerencia;
        /// <summary>
        /// Checked and changed only in OnPCRException.
        /// </summary>
        private bool chamarPCRException = true;
        /// <summary>
        /// Saved servers loaded by ConsultaStatusWebServiceDispositivo; VerificaDadosDispositivos
        /// removes servers from this same list object.
        /// </summary>
        private List<ServidorEFCM> listaServidores = new List<ServidorEFCM>();

        public PresenterMain(IContractMain.IView mainView, IRunUiThread runUiThread, IStorageProvider storage, IEquipamentoId equipamentoId, INetworkConnection netConn, bool? ehIos = null)
        {
            this.mainView = mainView;
            this.runUiThread = runUiThread;

            // Settings must be loaded first, because every later step reads keys from
            // SettingsManager.Settings.
            SettingsManager.InicializaSettingsManager();

            this.repositoryDispositivo = new RepositoryDispositivo();
            this.equipamentoId = equipamentoId;
            // The storage provider is loaded before the first Salvar below so that the device id
            // has somewhere to go.
            FacadeStorageProvider.Carrega(storage);
            FacadeStorageProvider.Salvar(equipamentoId.GetIdentificadorEquipamento(), SettingsManager.Settings.KeyUidEquipamento);

            this.dadosDispositivo = new DispositivoDTO(new VoluntarioDTO(), String.Empty);
            this.lDadosDispositivo = new List<DispositivoDTO>();
            this.lDominiosDelete = new List<string>();

            this.networkConnection = netConn;

            // Only an explicit true selects the iOS key; null and false both use the Android key.
            if (ehIos == true)
                BaseAppCenter.Inicializa(netConn, SettingsManager.Settings.AppCenterKeyIos);
            else
                BaseAppCenter.Inicializa(netConn, SettingsManager.Settings.AppCenterKeyDroid);
        }

        public bool VerificarMostrouWalktrue()
        {
            return FacadeStorageProvider.Recuperar<bool>(SettingsManager.Settings.KeyMostrouWalktrue);
        }

        /// <summary>
        /// An async void handler; VerificaPCRVindoNotificaoAsync catches its own exceptions, so
        /// none escape to the event raiser.
        /// </summary>
        private async void FacadePushNotifications_ChegouNotificacaoPCR(object sender, EventArgs e)
        {
            await VerificaPCRVindoNotificaoAsync();
        }

        private void FacadePushNotifications_ChegouNotificacaoDesregistro(object sender, EventArgs e)
        {
            // Runs the server queries off the caller's thread, one run at a time since the runs
            // share the working lists; the task is not awaited or observed.
            Task.Factory.StartNew(() => { lock (lDominiosDelete) ConsultaStatusWebServiceDispositivo(); });
        }

        /// <summary>
        /// Offers a notified PCR to the user only when no PCR is in progress, the notification is
        /// still inside its TempoExpiraPCR window in seconds, and its patient code has not been
        /// handled yet. Every answer adds the patient code to the handled list, so one notification
        /// is never offered twice. Any exception is swallowed.
        /// </summary>
        public async Task VerificaPCRVindoNotificaoAsync()
        {
            try
            {
                var dadosNotificaao = FacadePushNotifications.DadosNotificacao;
                var pcrEmAtendimento = FacadeStorageProvider.Recuperar<PCREmAtendimento>();

                if (dadosNotificaao != null && pcrEmAtendimento == null)
                {
                    var tempoDecorrido = DateTime.Now - dadosNotificaao.DataEnvio;

                    if (tempoDecorrido.TotalSeconds <= dadosNotificaao.TempoExpiraPCR && !FacadePushNotifications.ExisteCodigoPaciente(dadosNotificaao.CodPaciente))
                    {
                        // The dialog gets the expiry in seconds; awaiting it can take a while,
                        // which is why the window is checked again afterwards.
                        if (await mainView.DesejaAtenderPCRDialogo(dadosNotificaao.TempoExpiraPCR))
                        {
                            // Example: sent at 10:00:00 with TempoExpiraPCR 60 and accepted at
                            // 10:01:05 gives 65 seconds, which is more than 60, so the user gets
                            // the expired message instead of the PCR.
                            if ((DateTime.Now - dadosNotificaao.DataEnvio).TotalSeconds <= dadosNotificaao.TempoExpiraPCR)
                            {
                                FacadePushNotifications.AddPacienteLista(dadosNotificaao.CodPaciente);
                                VerificaPCRVindoNotificacao();
                            }
                            else
                            {
                                FacadePushNotifications.AddPacienteLista(dadosNotificaao.CodPaciente);
                                
                                runUiThread.ExecuteOnUiThread(() =>
                                {
                                    mainView.PCRNegadaPeloUsuario("PCR Expirou. Obrigado por sua colaboração.");
                                });
                            }
                        }
                        else
                        {
                            FacadePushNotifications.AddPacienteLista(dadosNotificaao.CodPaciente);

                            runUiThread.ExecuteOnUiThread(() =>
                            {
                                mainView.PCRNegadaPeloUsuario("Obrigado por sua colaboração.");
                            });
                        }
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// The events are static members of FacadePushNotifications, so they keep this presenter
        /// reachable until DesinscreverEventoNotificacao runs; subscribing twice makes each
        /// notification call the handlers twice.
        /// </summary>
        public void InscreverEventoNotificacao()
        {
            FacadePushNotifications.ChegouNotificacaoPCR += FacadePushNotifications_ChegouNotificacaoPCR;
            FacadePushNotifications.ChegouNotificacaoDesregistro += FacadePushNotifications_ChegouNotificacaoDesregistro;
        }

        public void DesinscreverEventoNotificacao()
        {
            FacadePushNotifications.ChegouNotificacaoPCR -= FacadePushNotifications_ChegouNotificacaoPCR;
            FacadePushNotifications.ChegouNotificacaoDesregistro -= FacadePushNotifications_ChegouNotificacaoDesregistro;
        }

        /// <summary>
        /// Accepts the notified PCR without asking the user. It goes ahead only when no PCR is
        /// stored or the stored one has expired, since the null-conditional with ?? true treats a
        /// missing record as expired.
        /// </summary>
        public void VerificaPCRVindoNotificacao()
        {
            NotificacaoDTO notificacaoDTO = FacadePushNotifications.DadosNotificacao;
            
            if (notificacaoDTO == null)
                return;

            if (FacadeStorageProvider.Recuperar<PCREmAtendimento>()?.Expirado ?? true)
            {
                // The stale record is cleared before the accept request starts.
                FacadeStorageProvider.Remover<PCREmAtendimento>();

                if (notificacaoDTO != null)
                {
                    AceitaPCRDTO pcrAceito = null;
                    // The server domain is Predominio joined to the notification's TagBroker and
                    // lowercased; the same string is saved in the PCREmAtendimento below.
                    IRepositoryPCR repositoryPCR = new RepositoryPCR(
                        (SettingsManager.Settings.Predominio + notificacaoDTO.TagBroker).ToLower(),
                        equipamentoId.GetIdentificadorEquipamento(),
                        notificacaoDTO.CodPaciente);

                    new BackGroundTask(
                                 () => { },

                                 (ct) => {
                                     // Runs as background work; the result is only read in the
                                     // next callback, through the captured pcrAceito.
                                     pcrAceito = repositoryPCR.AceitaPCR();
                                 },

                                 () =>
                                 {
                                     // The in-progress record keeps the notification's send time,
                                     // not the time of acceptance. The notification is cleared and
                                     // the view navigates only when the server returned a PCR and
                                     // the save reported success.
                                     if (pcrAceito != null && FacadeStorageProvider.Salvar(
                                         new PCREmAtendimento((SettingsManager.Settings.Predominio + notificacaoDTO.TagBroker).ToLower(),
                                                   notificacaoDTO.CodPaciente,
                                                   pcrAceito.InformacoesPCR,
                                                   notificacaoDTO.DataEnvio,
                                                   false,
                                                   false)))
                                     {
                                         FacadePushNotifications.LimparDadosNotificacao();
                                         runUiThread.ExecuteOnUiThread(() =>
                                         {
                                             mainView.NavegarParaTelaAtendimento();
                                         });
                                     }
                                 },

                                 () => { Cancel(); },
                                 exception => { PCROnError(exception); },
                                 null,
                                 e => { OnPCRException(e); },
                                 null,
                                 e => { OnServidorException(e); },
                                 null,
                                 20000).Execute();
                }
            }
        }

        /// <summary>
        /// Besides answering, this deletes an expired PCR record, so later reads find nothing.
        /// </summary>
        public bool ExistePCREmAtendimento()
        {
            var pcr = FacadeStorageProvider.Recuperar<PCREmAtendimento>();

            if (pcr == null)
                return false;
            else if (pcr.Expirado)
            {
                FacadeStorageProvider.Remover<PCREmAtendimento>();
                return false;
            }

            return true;
        }

        /// <summary>
        /// The unread-push flag is read and then reset to false straight away, so a pending push is
        /// reported by only one call.
        /// </summary>
        public bool ExistePCRNaoLida()
        {
            bool existe = FacadeStorageProvider.Recuperar<bool>(SettingsManager.Settings.KeyPushRecebidaNaoLida);
            FacadeStorageProvider.Salvar(false, SettingsManager.Settings.KeyPushRecebidaNaoLida);

            if (existe)
            {
                // Loads the notification data before its send time is compared with
                // TempoExpiraPCR.
                FacadePushNotifications.SetDadosNotificacaoIOS();

                var dif = DateTime.Now - FacadePushNotifications.DadosNotificacao.DataEnvio;

                if (dif.TotalSeconds <= FacadePushNotifications.DadosNotificacao.TempoExpiraPCR)
                    return true;

                return false;
            }

            return false;
        }

        /// <summary>
        /// True only when a stored device list exists and has at least one entry.
        /// </summary>
        public bool ConsultaStatusStorageDispositivo()
        {
            var dados = FacadeStorageProvider.Recuperar<List<DispositivoDTO>>(SettingsManager.Settings.KeyListaDispositivo);

            if (dados != null && dados.Count() > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Asks each saved server about this device and then reconciles the results through
        /// VerificaDadosDispositivos. Errors are logged with BaseAppCenter.AppCrash rather than
        /// thrown, and that includes the CredencialException for an empty server list, so that case
        /// never reaches the view from here.
        /// </summary>
        public void ConsultaStatusWebServiceDispositivo()
        {
            try
            {
                listaServidores = Broker.RecuperaListaServidorSalvo();

                // Both working lists are cleared before each run, so results from an earlier run
                // never mix with this one.
                lDominiosDelete?.Clear();
                lDadosDispositivo?.Clear();

                if (listaServidores?.Count == 0 || listaServidores == null)
                {
                    throw new CredencialException(SettingsManager.Settings.CredencialException);
                }

                foreach (ServidorEFCM s in listaServidores)
                {
                    // o try aqui dentro do foreach melhora a estabilidade do app quando a consulta do dispositivo em um dos servidores gerar erro
                    try
                    {
                        string dominio = s.Dominio;

                        try
                        {
                            dados = repositoryDispositivo.ConsultaDispositivo(equipamentoId.GetIdentificadorEquipamento(), dominio);

                            // Only devices that have an FCM topic are kept for saving.
                            if (dados != null && dados.VoluntarioDTO.FCMTopico != null)
                            {
                                lDadosDispositivo.Add(dados);
                            }
                        }
                        catch (Exception e)
                        {
                            // This exact server message marks the domain for removal; any other
                            // error is shown on the UI thread and logged but the domain is kept.
                            if (e.Message == "Dispositivo não registrado.")
                            {
                                lDominiosDelete.Add(dominio);
                            }
                            else
                            {
                                runUiThread.ExecuteOnUiThread(() => { mainView.OnError(e.Message); });
                                BaseAppCenter.AppCrash(e, string.Empty, string.Empty);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        BaseAppCenter.AppCrash(e, string.Empty, string.Empty);
                    }
                }

                VerificaDadosDispositivos();
            }
            catch (Exception e)
            {
                BaseAppCenter.AppCrash(e, string.Empty, string.Empty);
            }
        }

        /// <summary>
        /// Shows an error from background work on the UI thread.
        /// </summary>
        private void PCROnError(string mensagem)
        {
            runUiThread.ExecuteOnUiThread(() =>
            {
                mainView.OnError(mensagem);
            });
        }

        /// <summary>
        /// Drops the PCR in progress before showing the credential error.
        /// </summary>
        private void PCROnCredencialException(string mensagem)
        {
            FacadeStorageProvider.Remover<PCREmAtendimento>();

            runUiThread.ExecuteOnUiThread(() =>
            {
                mainView.OnCredencialException(mensagem);
            });
        }

        private void OnServidorException(string mensagem)
        {
            runUiThread.ExecuteOnUiThread(() =>
            {
                mainView.OnServidorException(mensagem);
            });
        }

        /// <summary>
        /// Applies one run's results to storage. For each domain to delete it unregisters the
        /// server's FCM topic when there is one, then removes the server and its devices. The saved
        /// server list is then deleted and either rewritten with the remaining servers or, when
        /// none remain, the device list is deleted, push is set to deactivate and a
        /// CredencialException is shown on the UI thread.
        /// </summary>
        public void VerificaDadosDispositivos()
        {
            try
            {
                var listaDispositivo = FacadeStorageProvider.Recuperar<List<DispositivoDTO>>(SettingsManager.Settings.KeyListaDispositivo);

                if (lDominiosDelete?.Count > 0)
                {
                    #region Removendo voluntário caso ele não esteja mais cadastrado nesse servidor

                    // Same list object as listaServidores, so the removals below also change the
                    // field.
                    var broker = listaServidores;

                    foreach (var dominio in lDominiosDelete)
                    {
                        var servidor = broker.Where(p => p.Dominio == dominio).FirstOrDefault();

                        if (!String.IsNullOrEmpty(servidor?.FCMTopico))
                        {
                            FacadePushNotifications.DesRegistraRegiaoTopicFCM(servidor.FCMTopico);
                        }

                        if (servidor != null)
                        {
                            broker.Remove(servidor);
                            // listaDispositivo is used without a null check; it relies on a stored
                            // device list existing whenever a domain is to be removed.
                            listaDispositivo.RemoveAll(p => p.TagDominio == servidor.Dominio);
                        }
                    }

                    Broker.DeleteTodaListaServidor();

                    // Example: three saved servers with one reported as not registered leaves two,
                    // so the pruned device list and those two servers are saved again.
                    if (broker.Count == 0)
                    {
                        FacadeStorageProvider.Remover<List<DispositivoDTO>>(SettingsManager.Settings.KeyListaDispositivo);

                        FacadePushNotifications.SetNovaPushTipoDesativa();

                        throw new CredencialException(SettingsManager.Settings.CredencialException);
                    }
                    else
                    {
                        FacadeStorageProvider.Salvar(listaDispositivo, SettingsManager.Settings.KeyListaDispositivo);
                        Broker.SalvaTodaListaServidor(broker);
                    }

                    #endregion
                }

                #region Salvando dados do dispositivo no banco, retornados do WebService

                // When the servers returned devices, this list replaces the one stored just above,
                // pruned or not.
                if (lDadosDispositivo?.Count > 0)
                {
                    FacadeStorageProvider.Salvar(lDadosDispositivo, SettingsManager.Settings.KeyListaDispositivo);
                }

                #endregion
            }
            catch (CredencialException e)
            {
                runUiThread.ExecuteOnUiThread(() =>
                {
                    mainView.OnCredencialException(e.Message);
                });
            }
            catch (Exception e)
            {
                BaseAppCenter.AppCrash(e, string.Empty, string.Empty);
            }
        }

        private void PreExecute()
        {

        }

        /// <summary>
        /// Fills the shared dados field for PosExecute to read afterwards.
        /// </summary>
        private void RunInBackGrounds(CancellationToken ct, string dominio)
        {
            dados = repositoryDispositivo.ConsultaDispositivo(equipamentoId.GetIdentificadorEquipamento(), dominio);
        }

        private void PosExecute()
        {
            if (dados != null && dados.VoluntarioDTO.FCMTopico != null)
            {
                lDadosDispositivo.Add(dados);
            }
        }

        /// <summary>
        /// Drops the PCR in progress and shows the message on the UI thread; the flag is set back
        /// to true before the method returns.
        /// </summary>
        private void OnPCRException(string msg)
        {
            if (!chamarPCRException)
                return;

            chamarPCRException = false;

            FacadeStorageProvider.Remover<PCREmAtendimento>();

            runUiThread.ExecuteOnUiThread(() =>
            {
                mainView.OnPCRException(msg);
            });

            chamarPCRException = true;
        }

        private void OnPermissaoException(string msg)
        {
        }

        /// <summary>
        /// Marks a domain for removal, the same way the "Dispositivo não registrado." message does.
        /// </summary>
        private void OnCredencialExcepetion(string msg, string dominio)
        {
            lDominiosDelete.Add(dominio);
        }

        /// <summary>
        /// Unlike PCROnError, this and the next two methods call the view on the calling thread.
        /// </summary>
        private void OnValidationException(string msg)
        {
            mainView.OnValidationException(msg);
        }

        private void Error(string msg)
        {
            mainView.OnError(msg);
        }

        private void Cancel()
        {
            mainView.OnCancel();
        }

        /// <summary>
        /// Acts only when a stored device carries the given FCM topic. It then queries that
        /// device's server in the background, on the domain built from Predominio and tagBroker.
        /// Its credential callback shows the credential message as a validation error on the UI
        /// thread and then passes the original message and args to
        /// FacadePushNotifications.ReceberMensagem with true.
        /// </summary>
        public void DispositivoCadastrado(string tagBroker, string topic, object message, bool sOperacionalIOS, object args)
        {
            var lVoluntario = FacadeStorageProvider.Recuperar<List<DispositivoDTO>>(SettingsManager.Settings.KeyListaDispositivo);

            if (lVoluntario.Exists(p => p.VoluntarioDTO.FCMTopico == topic))
            {
                IRepositoryDispositivo repository = new RepositoryDispositivo();
                DispositivoDTO dispositivo = null;

                new BackGroundTask(() => { },
                                       (ct) => { dispositivo = repository.ConsultaDispositivo(equipamentoId.GetIdentificadorEquipamento(), (SettingsManager.Settings.Predominio + tagBroker).ToLower()); },
                                       () => { },
                                       () => { Cancel(); },
                                       exception => PCROnError(exception),
                                       null,
                                       e => OnPCRException(e),
                                       (msg, dominio) =>
                                       {
                                           runUiThread.ExecuteOnUiThread(() =>
                                           {
                                               mainView.OnValidationException(SettingsManager.Settings.CredencialException);
                                           });

                                           FacadePushNotifications.ReceberMensagem(message, true, args);
                                       },
                                       e => OnServidorException(e),
                                       null,
                                       20000).Execute();
            }
        }
    }
}
