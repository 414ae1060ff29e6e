/*
 * Contract for the main screen. The listener toggles notifications, registers a new region, loads
 * and updates volunteer data, and answers status queries. The view lists volunteer information,
 * shows the notification state, navigates to attendance and asks before disabling notifications.
 */
using PCRCore.DTO;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PCRCore.Views
{
    public interface IContractPrincipalView
    {
        public interface IUserActionsListener
        {
            void RegistrarNovaRegiao();

            Task AtivaDesativaNotificacao();

            bool GetAtivaDesativaNotificacao();

            void AtualizaDadosUsuario();

            void VerficaPCRVindoNotificacao();

            bool ConsultaStatusStorageDispositivo();

            bool VerificarMostrouWalktrue();

            void CarregarDadosVoluntario();

            bool ExistePCREmAtendimento();

            bool ConsultaTeveRegistroCentral();
        }

        public interface IView : IBaseView
        {
            void SetInfomarcaoVoluntario(List<VoluntarioDTO> informacoesDispositivos);

            void SetNotificacaoAtiva(bool status);

            void NavegarParaTelaAtendimento();

            Task<bool> PerguntarDesejaDesabilitarNotificacoes();
        }
    }
}
