/*
 * Reads the stored flag that says whether the walkthrough has been shown, and tells the view to
 * show its navigation bar only while that flag is false.
 */
using PCRCore.BLL.Settings;
using PCRCore.Facades;
using PCRCore.Interfaces;
using PCRCore.Views;
using static PCRCore.Views.IContractAbertura;

namespace PCRCore.Presenters
{
    public class PresentAbertura : IUserActionsListener
    {
        private readonly IContractAbertura viewAbertura;
        private readonly IStorageProvider storageProvider;

        public PresentAbertura(IContractAbertura viewAbertura, IStorageProvider storageProvider)
        {
            this.viewAbertura = viewAbertura;
            this.storageProvider = storageProvider;
        }
        public void VerificaMostrouWalktrue()
        {
            // The flag read here is the one PresenterAbertura2.ClickBotaoOk sets to true.
            var mostrouWalktrue = FacadeStorageProvider.Recuperar<bool>(SettingsManager.Settings.KeyMostrouWalktrue);
            viewAbertura.ControlaBarraNavegacao(!mostrouWalktrue);
        }
    }
}
