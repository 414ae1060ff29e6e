/*
 * Backs the principal screen: on construction it loads the storage provider, saves the device id
 * and shows the volunteers of the stored devices. Its other methods read flags from storage
 * (notifications active, central registration, walkthrough shown, PCR in progress) and let the
 * user toggle notifications. VerficaPCRVindoNotificacao accepts a notified PCR in a
 * BackGroundTask, saves it as the PCR in progress and navigates to the care screen, and sends
 * errors to the view on the UI thread.
 */
using PCRCore.BLL;
using PCRCore.BLL.Settings;
using PCRCore.DTO;
using PCRCore.Facades;
using PCRCore.Interfaces;
using PCRCore.Repository;
using PCRCore.Repository.PCR;
using PCRCore.Util;
using PCRCore.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PCRCore.Presenters
{
    public class PresenterPrincipal : IContractPrincipalView.IUserActionsListener
    {
        private readonly IRepositoryDispositivo repositoryDispositivo;
        private readonly IContractPrincipalView.IView view;
        private readonly IEquipamentoId instalacao;
        private readonly IRunUiThread runUiThread;

        public PresenterPrincipal(IContractPrincipalView.IView view, IEquipamentoId instalacao, IStorageProvider storageProvider,
            IRunUiThread runUiThread)
        {
            this.repositoryDispositivo = new RepositoryDispositivo();
            this.view = view;
            this.instalacao = instalacao;
            this.runUiThread = runUiThread;

            // Storage must be loaded before the Salvar and the volunteer load that follow.
            FacadeStorageProvider.Carrega(storageProvider);

            FacadeStorageProvider.Salvar(instalacao.GetIdentificadorEquipamento(), SettingsManager.Settings.KeyUidEquipamento);

            // Runs inside the constructor, so the view must already accept SetInfomarcaoVoluntario
            // by the time this presenter is built.
            this.CarregarDadosVoluntario();
        }

        /// <summary>
        /// Sends the view one VoluntarioDTO for each stored device, in stored order; with no stored
        /// devices the view is not called.
        /// </summary>
        public void CarregarDadosVoluntario()
        {
            var lDispositivo = FacadeStorageProvider.Recuperar<List<DispositivoDTO>>(SettingsManager.Settings.KeyListaDispositivo);

            if (lDispositivo != null && lDispositivo.Any())
            {
                view.SetInfomarcaoVoluntario(lDispositivo.Select((DispositivoDTO v) => v.VoluntarioDTO).ToList());
            }
        }

        public void StatusAtivarNotificacao()
        {
            bool statusNotificacao = FacadeStorageProvider.Recuperar<bool>(SettingsManager.Settings.KeyNotificacaoAtiva);

            if(statusNotificacao)
                view.SetNotificacaoAtiva(true);
            else
                view.SetNotificacaoAtiva(false);
        }

        public void AtualizaDadosUsuario()
        {

        }

        /// <summary>
        /// Accepts the notified PCR when no PCR is stored or the stored one has expired. The saved
        /// record takes DateTime.Now as its time, not the notification's send time, so any expiry
        /// of the record is counted from acceptance.
        /// </summary>
        public void VerficaPCRVindoNotificacao()
        {
            NotificacaoDTO notificacaoDTO = FacadePushNotifications.DadosNotificacao;

            if (notificacaoDTO == null)
                return;

            PCREmAtendimento pcrEmAtendimento = FacadeStorageProvider.Recuperar<PCREmAtendimento>();

            if (pcrEmAtendimento == null || pcrEmAtendimento.Expirado)
            {
                FacadeStorageProvider.Remover<PCREmAtendimento>();

                if (notificacaoDTO != null)
                {
                    AceitaPCRDTO pcrAceito = null;
                    // The domain is Predominio joined to TagBroker and lowercased, the same string
                    // saved in the record below.
                    IRepositoryPCR repositoryPCR = new RepositoryPCR(
                        (SettingsManager.Settings.Predominio + notificacaoDTO.TagBroker).ToLower(),
                        instalacao.GetIdentificadorEquipamento(),
                        notificacaoDTO.CodPaciente);

                    new BackGroundTask(
                         () => { },

                                     (ct) => {pcrAceito = repositoryPCR.AceitaPCR(); },

                                     () => {
                                         // The notification is cleared and the view navigates only
                                         // after the server returned a PCR and the save succeeded.
                                         if (pcrAceito != null && FacadeStorageProvider.Salvar(
                                             new PCREmAtendimento((SettingsManager.Settings.Predominio + notificacaoDTO.TagBroker).ToLower(),
                                                       notificacaoDTO.CodPaciente,
                                                       pcrAceito.InformacoesPCR,
                                                       DateTime.Now,
                                                       false,
                                                       false)))
                                         {
                                             FacadePushNotifications.LimparDadosNotificacao();
                                             runUiThread.ExecuteOnUiThread(() =>
                                             {
                                                 view.NavegarParaTelaAtendimento();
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

        private void OnServidorException(string mensagem)
        {
            runUiThread.ExecuteOnUiThread(() =>
            {
                view.OnServidorException(mensagem);
            });
        }

        /// <summary>
        /// Has no guard flag: every call deletes the PCR in progress and shows the message on the
        /// UI thread.
        /// </summary>
        private void OnPCRException(string msg)
        {
            FacadeStorageProvider.Remover<PCREmAtendimento>();

            runUiThread.ExecuteOnUiThread(() =>
            {
                view.OnPCRException(msg);
            });
        }

        /// <summary>
        /// Calls the view on the calling thread, as does Cancel below.
        /// </summary>
        private void OnValidationException(string msg)
        {
            view.OnValidationException(msg);
        }

        private void PCROnError(string mensagem)
        {
            runUiThread.ExecuteOnUiThread(() =>
            {
                view.OnError(mensagem);
            });
        }

        private void Cancel()
        {
            view.OnCancel();
        }

        public void PreExecute()
        {

        }

        public void RegistrarNovaRegiao()
        {
        }

        /// <summary>
        /// When notifications are on, the user must confirm before they are saved as off; a refusal
        /// sets the view back to on, so a control that has already toggled shows the real state
        /// again. When they are off, they are turned on without asking.
        /// </summary>
        public async Task AtivaDesativaNotificacao()
        {
            bool statusNotificacao = FacadeStorageProvider.Recuperar<bool>(SettingsManager.Settings.KeyNotificacaoAtiva);

            if(statusNotificacao)
            {
                bool confirma = await view.PerguntarDesejaDesabilitarNotificacoes();

                if(confirma)
                {                    
                    FacadeStorageProvider.Salvar(false, SettingsManager.Settings.KeyNotificacaoAtiva);
                    view.SetNotificacaoAtiva(false);
                }
                else
                {                    
                    view.SetNotificacaoAtiva(true);
                }
            }
            else
            {
                FacadeStorageProvider.Salvar(true, SettingsManager.Settings.KeyNotificacaoAtiva);
                view.SetNotificacaoAtiva(true);
            }    
        }

        public bool GetAtivaDesativaNotificacao()
        {
            bool statusNotificacao = FacadeStorageProvider.Recuperar<bool>(SettingsManager.Settings.KeyNotificacaoAtiva);

            if (statusNotificacao)
            {
                return true;
            }
            return false;
        }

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
        /// Reports the stored flag for whether the device was ever registered with the central.
        /// </summary>
        public bool ConsultaTeveRegistroCentral()
        {
            var teveRegistro = FacadeStorageProvider.Recuperar<bool>(SettingsManager.Settings.KeyTeveRegistroComCentral);

            if (teveRegistro == true)
            {
                return true;
            }

            return false;
        }

        public bool VerificarMostrouWalktrue()
        {
            return FacadeStorageProvider.Recuperar<bool>(SettingsManager.Settings.KeyMostrouWalktrue);
        }

        /// <summary>
        /// Also deletes an expired PCR record, so later reads find nothing.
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
    }
}
