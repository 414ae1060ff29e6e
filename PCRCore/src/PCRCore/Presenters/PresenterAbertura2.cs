/*
 * Handles the confirm button on the second opening screen. It loads the storage provider into the
 * shared facade and stores the walkthrough-shown and notification-active flags as true. It then
 * sends the user to the main screen if a saved server list has at least one entry, and to
 * registration otherwise.
 */
using PCRCore.BLL.Settings;
using PCRCore.Facades;
using PCRCore.Interfaces;
using PCRCore.Servicos;
using PCRCore.Views;
using static PCRCore.Views.IContractAbertura2;

namespace PCRCore.Presenters
{
    public class PresenterAbertura2 : IUserActionsListener
    {
        private readonly IContractAbertura2 viewAbertura2;
        private readonly IStorageProvider storageProvider;

        public PresenterAbertura2(IContractAbertura2 viewAbertura2, IStorageProvider storageProvider)
        {
            this.viewAbertura2 = viewAbertura2;
            this.storageProvider = storageProvider;
        }
        public void ClickBotaoOk()
        {
            // Loads the provider before the Salvar calls below write through the facade.
            FacadeStorageProvider.Carrega(storageProvider);
            FacadeStorageProvider.Salvar(true, SettingsManager.Settings.KeyMostrouWalktrue); 
            FacadeStorageProvider.Salvar(true, SettingsManager.Settings.KeyNotificacaoAtiva); 
            var listaServidorSalvo = Broker.RecuperaListaServidorSalvo();
            // A null list and an empty list both lead to the registration screen.
            if(listaServidorSalvo is not null && listaServidorSalvo.Any())
            {
                viewAbertura2.NavegarTelaPrincipal();
                return;
            }
            viewAbertura2.NavegarTelaRegistro();
        }
    }
}
