/*
 * Contract for the entry screen. The listener checks device registration in storage and on the web
 * service, checks for a PCR in attendance or unread, and handles PCRs that arrive by notification.
 * The view runs the server check and its follow-up, navigates to attendance, and asks whether to
 * accept a PCR.
 */
using System.Threading.Tasks;

namespace PCRCore.Views
{
    public interface IContractMain
    {
        public interface IUserActionsListener
        {
            bool ConsultaStatusStorageDispositivo();

            void ConsultaStatusWebServiceDispositivo();

            bool ExistePCREmAtendimento();

            void VerificaPCRVindoNotificacao();

            void InscreverEventoNotificacao();

            void DesinscreverEventoNotificacao();

            bool VerificarMostrouWalktrue();
            Task VerificaPCRVindoNotificaoAsync();
            bool ExistePCRNaoLida();
            void DispositivoCadastrado(string tagBroker, string FCMTopic, object message, bool sOperacionalIOS, object args);
        }

        public interface IView : IBaseView
        {
            void ExecuteConferenciaServidores();

            void PosExecuteConferenciaServidores();

            void NavegarParaTelaAtendimento();

            /// <summary>
            /// The Task yields true when the user chooses to attend the PCR.
            /// </summary>
            Task<bool> DesejaAtenderPCRDialogo(int tempoExpiraDialogo);

            void PCRNegadaPeloUsuario(string msg);
        }
    }
}
