/*
 * Second opening screen contract: the listener handles the OK click, and the view navigates to the
 * registration or the main screen.
 */
namespace PCRCore.Views
{
    public interface IContractAbertura2
    {
        void NavegarTelaRegistro();
        void NavegarTelaPrincipal();

        public interface IUserActionsListener
        {
            void ClickBotaoOk();
        }
    }
}
