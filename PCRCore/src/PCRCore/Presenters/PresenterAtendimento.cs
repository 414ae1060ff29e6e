/*
 * Drives the screen for an accepted PCR that is in progress. The constructor loads the stored
 * PCREmAtendimento; if there is none, it ends the attendance at once. Otherwise it builds a
 * repository for that PCR's domain, device and patient, shows the PCR data, hooks the map-load
 * event and starts a timer that repeatedly confirms the PCR in the background. The en route, on
 * site and give up actions each run a repository call in a BackGroundTask, with a follow-up action
 * that updates or clears the stored PCR. Failure handlers pass messages to the view on the UI
 * thread, and some of them also remove the stored PCR. Dispose unhooks the event and stops the
 * timer.
 */
using System;
using PCRCore.Util;
using PCRCore.BLL;
using PCRCore.BLL.Settings;
using PCRCore.DTO;
using PCRCore.Enumeradores;
using PCRCore.Interfaces;
using PCRCore.Repository.PCR;
using static PCRCore.Views.IContractAtendimentoView;
using PCRCore.Facades;

namespace PCRCore.Presenters
{
    public class PresenterAtendimento : IAtendimentoActionListener, IDisposable
    {
        private readonly IAtendimentoView atendimentoView;
        /// <summary>
        /// Only assigned when a stored PCR exists at construction.
        /// </summary>
        private readonly Repository.IRepositoryPCR repositoryPCR;
        private readonly IRunUiThread runUiThread;
        /// <summary>
        /// In-memory copy of the stored PCR; the actions change its flags and write it back with
        /// FacadeStorageProvider.Atualizar.
        /// </summary>
        private PCREmAtendimento pcr;
        private Timer timerVerificarExistePCR;
        /// <summary>
        /// Holds the most recent confirm task so that a timer tick can skip starting a new one
        /// while it is still active.
        /// </summary>
        private BackGroundTask taskVerificarPCR;
        /// <summary>
        /// Holds the result of the latest VerificarPCR call; the timer callback reads it to decide
        /// whether to re-arm.
        /// </summary>
        private bool continuarVerificando = true;
        private const string PERGUNTA_DESISTIR_ATENDIMENTO = "Tem certeza que deseja desistir?";

        public PresenterAtendimento(IAtendimentoView atendimentoView, IRunUiThread runUiThread, IEquipamentoId equipamentoId, IStorageProvider storageProvider)
        {
            FacadeStorageProvider.Carrega(storageProvider);
            this.atendimentoView = atendimentoView;
            this.runUiThread = runUiThread; 
            pcr = FacadeStorageProvider.Recuperar<PCREmAtendimento>();
            if(pcr is not null)
            {
                repositoryPCR = new RepositoryPCR(pcr.Dominio, equipamentoId.GetIdentificadorEquipamento(), pcr.CodigoPaciente);
                MostrarDadosPCR();
                atendimentoView.OnLoadMapEvent += AtendimentoView_OnLoadMapEvent;
                // One-shot timer with a period of Timeout.Infinite. The callback re-arms it, so a
                // check never overlaps the next one.
                timerVerificarExistePCR = new Timer(VerificarPCRCallback, null, SettingsManager.Settings.DelayVerificarPCR, Timeout.Infinite);
                return;
            }
            FinalizarAtendimentoPCR();
        }

        /// <summary>
        /// Runs on a timer thread, and re-arms only when VerificarPCR returns true. Once the stored
        /// PCR has been removed, for example after giving up, the next tick gets false and the
        /// timer stays idle.
        /// </summary>
        private void VerificarPCRCallback(object? state)
        {
            continuarVerificando = VerificarPCR();
            if(continuarVerificando)
                timerVerificarExistePCR.Change(SettingsManager.Settings.DelayVerificarPCR, Timeout.Infinite);
        }

        /// <summary>
        /// Returns true to keep polling in two cases: a confirm task is still active, so no new one
        /// is started, or a new task was just launched. Returns false only when no PCR is stored
        /// any more.
        /// </summary>
        public bool VerificarPCR()
        {
            if(taskVerificarPCR is not null && taskVerificarPCR.IsActive) return true;
            var pcrAceito = FacadeStorageProvider.Recuperar<PCREmAtendimento>();
            if(pcrAceito is null) return false;
            taskVerificarPCR = new BackGroundTask
            (
                ct => {
                    repositoryPCR.ConfirmaPCR();
                },
                OnCancelException,
                OnErrorException,
                null,
                OnCredencialExceptionSemDominio,
                null,
                OnPCrException,
                OnServidorException
            );
            taskVerificarPCR.Execute();
            return true;
        }

        private void OnCredencialExceptionSemDominio(string mensagem)
        {
        }

        private void AtendimentoView_OnLoadMapEvent(object sender, EventArgs e)
        {
            runUiThread.ExecuteOnUiThread(() => {
                MarcarLocalizacaoNoMapa(pcr.InformacaoPCRDTO.Local);
            });
        }

        /// <summary>
        /// EstouNoLocal is checked before EmDeslocamento, so a PCR with both flags set shows the
        /// on-site screen. A PCR with neither flag gets the in-attendance foreground state.
        /// </summary>
        private void MostrarDadosPCR()
        {
            var informacaoPCRDTO = pcr.InformacaoPCRDTO;
            var solicitante = informacaoPCRDTO.Solicitante;
            var telefoneCentral = informacaoPCRDTO.TelefoneCentral;
            var pacienteDTO = informacaoPCRDTO.Paciente;
            var localDTO = informacaoPCRDTO.Local;

            if(pcr.EstouNoLocal)
            {
                runUiThread.ExecuteOnUiThread(() => {
                    atendimentoView.MostrarTelaEstouNoLocal();
                    atendimentoView.StartForeground(EnumSituacaoPCR.EstouNoLocal);
                });
            }
            else if(pcr.EmDeslocamento)
            {
                runUiThread.ExecuteOnUiThread(() => {
                    atendimentoView.MostrarTelaDeslocamento();
                    atendimentoView.StartForeground(EnumSituacaoPCR.ACaminho);
                });

            }
            else
            {
                atendimentoView.StartForeground(EnumSituacaoPCR.EmAtendimento);
            }

            runUiThread.ExecuteOnUiThread(() => {
                atendimentoView.MostrarDadosPCR(
                        pcr.DataHoraAceite,
                        pacienteDTO.Nome,
                        pacienteDTO.Idade,
                        pacienteDTO.Sexo,
                        solicitante,
                        localDTO.Endereco,
                        telefoneCentral
                        );
            });
        }

        /// <summary>
        /// Works as a two-step toggle. The first press, while not en route, sends the en route
        /// status; the next press, while en route, sends the on-site status.
        /// </summary>
        public void InformarSitucaoACaminhoNoLocal()
        {
            if(pcr.EmDeslocamento)
            {
                NoLocalPCR();
                return;
            }
            AcaminhoPcr();
        }

        private void AcaminhoPcr()
        {
            // The follow-up lambda marks the PCR as en route, persists it and redraws the view
            // only if the update was saved.
            var backGroundTask = new BackGroundTask
            (
                taskToExecute: null,
                ct => {
                    repositoryPCR.ACaminhoPCR();
                },
                () => {
                    pcr.EmDeslocamento = true;
                    bool atualizado = FacadeStorageProvider.Atualizar(pcr);
                    if(atualizado)
                    {
                        MostrarDadosPCR();
                    }
                },
               OnCancelException,
               OnErrorException,
               OnValidationException,
               OnPCrException,
               OnCredencialException,
               OnServidorException,
               OnPermissaoException
            );
            backGroundTask.Execute();
        }

        private void NoLocalPCR()
        {
            // Same pattern as AcaminhoPcr, except the follow-up sets EstouNoLocal instead.
            var backGroundTask = new BackGroundTask
            (
                taskToExecute: null,
                ct => {
                    repositoryPCR.NoLocalPCR();
                },
                () => {
                    pcr.EstouNoLocal = true;
                    bool atualizado = FacadeStorageProvider.Atualizar(pcr);
                    if(atualizado)
                    {
                        MostrarDadosPCR();
                    }
                },
               OnCancelException,
               OnErrorException,
               OnValidationException,
               OnPCrException,
               OnCredencialException,
               OnServidorException,
               OnPermissaoException
            );
            backGroundTask.Execute();
        }

        public string ObterNumeroCentral()
        {
            return pcr.InformacaoPCRDTO.TelefoneCentral;
        }

        /// <summary>
        /// Removes from the stored device list every entry whose trimmed TagDominio matches this
        /// PCR's trimmed domain, and reports whether any entries remain. Example: tags "A" and " B
        /// " with PCR domain "B" leave "A", so the result is true. An entry with a null TagDominio
        /// never matches, so it counts as another domain.
        /// </summary>
        public bool VoluntarioCadastradoEmOutroDominio()
        {
            var listaDispositivo = FacadeStorageProvider.Recuperar<List<DispositivoDTO>>(SettingsManager.Settings.KeyListaDispositivo);
            if(listaDispositivo == null) return false;
            listaDispositivo.RemoveAll(c => c.TagDominio?.Trim() == pcr.Dominio.Trim());
            return listaDispositivo.Any();
        }
        private void OnPermissaoException(string mensagem)
        {
        }

        private void OnServidorException(string msg)
        {
            runUiThread.ExecuteOnUiThread(() => {
                atendimentoView.OnServidorException(msg);
            });
        }

        /// <summary>
        /// Removes the stored PCR before showing the message; the dominio argument is not read.
        /// </summary>
        private void OnCredencialException(string mensagem, string dominio)
        {
            RemoverPCREmAtendimento();
            runUiThread.ExecuteOnUiThread(() => {
                atendimentoView.OnCredencialException(mensagem);
            });
        }

        /// <summary>
        /// Ends the attendance, which removes the stored PCR; the next VerificarPCR then returns
        /// false and polling stops.
        /// </summary>
        private void OnPCrException(string mensagem)
        {
            continuarVerificando = false;
            FinalizarAtendimentoPCR();
        }

        /// <summary>
        /// Removes the stored PCR before showing the validation message.
        /// </summary>
        private void OnValidationException(string mensagem)
        {
            RemoverPCREmAtendimento();
            runUiThread.ExecuteOnUiThread(() => {
                atendimentoView.OnValidationException(mensagem);
            });
        }

        private void OnErrorException(string mensagem)
        {
            runUiThread.ExecuteOnUiThread(() => {
                atendimentoView.OnError(mensagem); 
            });
        }

        private void OnCancelException()
        {
            runUiThread.ExecuteOnUiThread(() => {
                atendimentoView.OnCancel();
            });
        }

        /// <summary>
        /// Asks the view for confirmation first; if the user declines, nothing is sent to the
        /// server. Once DesistePCR has run, the follow-up ends the attendance.
        /// </summary>
        public async Task DesistirPCR()
        {
            var confirmarDesistencia = await atendimentoView.DesistirAtendimento(PERGUNTA_DESISTIR_ATENDIMENTO);
            if(!confirmarDesistencia)
                return;

            var backGroundTask = new BackGroundTask
            (
                taskToExecute: null,
                ct => { repositoryPCR.DesistePCR(); },
                () => {
                    FinalizarAtendimentoPCR();
                },
               OnCancelException,
               OnErrorException,
               OnValidationException,
               OnPCrException,
               OnCredencialException,
               OnServidorException,
               OnPermissaoException
            );
            backGroundTask.Execute();
        }

        /// <summary>
        /// Removes the stored PCR, then on the UI thread switches the foreground state to Encerrado
        /// and calls the view's OnPCRException.
        /// </summary>
        private void FinalizarAtendimentoPCR()
        {
            RemoverPCREmAtendimento(); 
            runUiThread.ExecuteOnUiThread(() => {
                atendimentoView.StartForeground(EnumSituacaoPCR.Encerrado);
                atendimentoView.OnPCRException("");
            });
        }


        private void MarcarLocalizacaoNoMapa(LocalDTO local)
        {
            runUiThread.ExecuteOnUiThread(() => {
                // Latitude and Longitude are cast explicitly to double for the map call.
                atendimentoView.PosicionarMapa((double)local.Latitude, (double)local.Longitude);
            });
        }

        private void RemoverPCREmAtendimento()
        {
            FacadeStorageProvider.Remover<PCREmAtendimento>();
        }

        /// <summary>
        /// Unsubscribes from the view's event and disposes the timer; the timer is null when no PCR
        /// was stored at construction.
        /// </summary>
        public void Dispose()
        {
            atendimentoView.OnLoadMapEvent -= AtendimentoView_OnLoadMapEvent;
            timerVerificarExistePCR?.Dispose();
        }
    }
}
