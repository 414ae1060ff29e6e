/*
 * Registers this device with a server using an activation code typed into the view.
 * RegistrarDispositivo disables the button, validates the code and builds the server domain from
 * its first two characters. It then starts a background task whose step calls the repository and
 * leaves the result in the dispositivo field for PosExecute. On success PosExecute saves the
 * device, sets stored flags, subscribes to the push topic and navigates; each failure handler
 * re-enables the button and shows a message. Every view call except in TratarErro goes through
 * runUiThread.
 */
using PCRCore.BLL;
using PCRCore.BLL.Settings;
using PCRCore.DTO;
using PCRCore.Facades;
using PCRCore.Interfaces;
using PCRCore.Repository;
using PCRCore.Util;
using static PCRCore.Views.IContractRegistrarView;
using System;
using System.Collections.Generic;
using System.Threading;

namespace PCRCore.Presenters
{
    public class PresenterRegistrar : IUserActionsListener
    {
        readonly IView registroDispositivoView;
        readonly IEquipamentoId equipamentoId;
        readonly IRepositoryDispositivo repositoryDispositivo;
        /// <summary>
        /// Written by RunInBackGrounds and read afterwards by PosExecute; it holds the last
        /// registration result.
        /// </summary>
        DispositivoDTO dispositivo;
        string chave;
        IRunUiThread runUiThread;

        public PresenterRegistrar(IView registroDispositivoView
                        , IEquipamentoId equipamentoId
                        , IRunUiThread runUiThread)
        {
            this.equipamentoId = equipamentoId;
            this.registroDispositivoView = registroDispositivoView;
            this.repositoryDispositivo = new RepositoryDispositivo();
            this.runUiThread = runUiThread;
        }

        public void RegistrarDispositivo(string chave)
        {
            // The button stays disabled from here on; each rejection in ChaveEhValida and each
            // task outcome re-enables it.
            this.runUiThread.ExecuteOnUiThread(() =>
            {
                this.registroDispositivoView.DesabilitaRegistra();
            });

            // ChaveEhValida sets its result inside ExecuteOnUiThread, so the flag is only correct
            // if that call runs the action before returning.
            if (!ChaveEhValida(chave))
            {
                return;
            }

            this.chave = chave.Trim();
            // The first two characters of the code select the server domain. For example, code
            // "ab123" gives Predominio + "ab". ChaveEhValida has already ensured at least two
            // characters after trimming, so Substring cannot throw.
            string prefixoChave = this.chave.Substring(0, 2);

            // One handler per outcome: cancellation and each exception kind re-enable the button
            // and report to the view, while PosExecute handles completion.
            var backGroundTask = new BackGroundTask(PreExecute, RunInBackGrounds, PosExecute, Cancel, Error, OnValidationException, OnPCRException, OnCredencialExcepetion, OnServidorException, OnPermissaoException, 20000, "");

            backGroundTask.ExecuteDominio(SettingsManager.Settings.Predominio + prefixoChave);
        }

        void PreExecute()
        {

        }

        void RunInBackGrounds(CancellationToken ct, string dominio)
        {
            // Uses the trimmed code stored by RegistrarDispositivo, so that assignment must happen
            // before the task starts.
            dispositivo = repositoryDispositivo.RegistraDispositivo(chave, equipamentoId.GetIdentificadorEquipamento(), dominio);
        }

        void PosExecute()
        {
            this.runUiThread.ExecuteOnUiThread(() =>
            {
                this.registroDispositivoView.HabilitaRegistra();
            });

            // A null device or an empty topic ends the flow here, with the button re-enabled but
            // no message and no navigation.
            if (dispositivo != null && !String.IsNullOrEmpty(dispositivo.VoluntarioDTO.FCMTopico))
            {
                this.runUiThread.ExecuteOnUiThread(() =>
                {
                    // All storage and push steps run before NavegarParaTelaPrincipal, so the main
                    // screen opens only after the device, the cleared in-progress record and both
                    // flags are saved.
                    SalvaDispositivo(dispositivo);
                    FacadeStorageProvider.Remover<PCREmAtendimento>();
                    FacadeStorageProvider.Salvar(true, SettingsManager.Settings.KeyNotificacaoAtiva);
                    FacadeStorageProvider.Salvar(true, SettingsManager.Settings.KeyTeveRegistroComCentral);

                    FacadePushNotifications.RegistraRegiaoTopicFCM(dispositivo.VoluntarioDTO.FCMTopico);
                    FacadePushNotifications.AtualizaDadosServidor();

                    this.registroDispositivoView.NavegarParaTelaPrincipal();
                });
            }
        }

        void SalvaDispositivo(DispositivoDTO dispositivo)
        {
            // Upserts by TagDominio: a stored device with the same tag is replaced, otherwise the
            // new one is appended. For example, stored tags ["a","b"] plus a device tagged "b"
            // still give two entries, with "b" replaced. With no stored list, a new one-item list
            // is saved.
            List<DispositivoDTO> listaDispositivo = FacadeStorageProvider.Recuperar<List<DispositivoDTO>>(SettingsManager.Settings.KeyListaDispositivo);

            if (listaDispositivo != null)
            {
                int index = listaDispositivo.FindIndex(p => p.TagDominio == dispositivo.TagDominio);

                if (index >= 0)
                {
                    listaDispositivo[index] = dispositivo;
                }
                else
                {
                    listaDispositivo.Add(dispositivo);
                }
            }
            else
            {
                listaDispositivo = new List<DispositivoDTO>();
                listaDispositivo.Add(dispositivo);
            }

            FacadeStorageProvider.Salvar(listaDispositivo, SettingsManager.Settings.KeyListaDispositivo);
        }

        void OnServidorException(string mensagem)
        {
            // Only a message equal to the configured ServidorException text is shown as "Chave
            // invalida"; any other server message reaches the view unchanged.
            if (SettingsManager.Settings.ServidorException == mensagem)
                mensagem = "Chave invalida";

            this.runUiThread.ExecuteOnUiThread(() =>
            {
                this.registroDispositivoView.OnServidorException(mensagem);
                this.registroDispositivoView.HabilitaRegistra();
            });
        }

        /// <summary>
        /// These failures re-enable the button and show their message as a registration error.
        /// </summary>
        void OnPCRException(string msg)
        {
            this.runUiThread.ExecuteOnUiThread(() =>
            {
                this.registroDispositivoView.HabilitaRegistra();
                this.registroDispositivoView.MostrarErroCadastro(msg);
            });
        }

        void OnPermissaoException(string msg)
        {
            this.runUiThread.ExecuteOnUiThread(() =>
            {
                this.registroDispositivoView.HabilitaRegistra();
                this.registroDispositivoView.MostrarErroCadastro(msg);
            });
        }

        void OnCredencialExcepetion(string msg, string dominio)
        {
            this.runUiThread.ExecuteOnUiThread(() =>
            {
                this.registroDispositivoView.HabilitaRegistra();
                this.registroDispositivoView.MostrarErroCadastro(msg);
            });
        }

        /// <summary>
        /// Validation and generic errors go to their own view methods instead of
        /// MostrarErroCadastro.
        /// </summary>
        void OnValidationException(string msg)
        {
            this.runUiThread.ExecuteOnUiThread(() =>
            {
                this.registroDispositivoView.HabilitaRegistra();
                this.registroDispositivoView.OnValidationException(msg);
            });
        }

        void Error(string msg)
        {
            this.runUiThread.ExecuteOnUiThread(() =>
            {
                this.registroDispositivoView.HabilitaRegistra();
                this.registroDispositivoView.OnError(msg);
            });
        }

        void Cancel()
        {
            this.runUiThread.ExecuteOnUiThread(() =>
            {
                this.registroDispositivoView.HabilitaRegistra();
                this.registroDispositivoView.OnCancel();
            });
        }

        /// <summary>
        /// Rejects a missing or blank code and codes shorter than two characters once trimmed. On
        /// rejection it shows the error and re-enables the button.
        /// </summary>
        bool ChaveEhValida(string chave)
        {
            // Starts false, so any early return inside the lambda makes the method reject the
            // code.
            bool retorno = false;

            runUiThread.ExecuteOnUiThread(() =>
            {
                if (String.IsNullOrWhiteSpace(chave))
                {
                    this.registroDispositivoView.MostrarErroCadastro("Informe o código de ativação");
                    this.registroDispositivoView.HabilitaRegistra();
                    return;
                }
                // A code such as " a " passes the blank check but trims to one character and is
                // rejected here, which keeps Substring(0, 2) in RegistrarDispositivo in range.
                if (chave.Trim().Length < 2)
                {
                    this.registroDispositivoView.MostrarErroCadastro("Código inválido");
                    this.registroDispositivoView.HabilitaRegistra();
                    return;
                }
                retorno = true;
            });

            return retorno;
        }

        /// <summary>
        /// Shows the error as code and message, e.g. Codigo 7 and Mensagem "x" give "7 - x". It
        /// calls the view directly rather than through runUiThread, so a caller must already be on
        /// the UI thread.
        /// </summary>
        void TratarErro(ErroDTO erro)
        {
            this.registroDispositivoView.MostrarErroCadastro(
                $"{erro.Codigo} - {erro.Mensagem}"
            );
        }
    }
}
