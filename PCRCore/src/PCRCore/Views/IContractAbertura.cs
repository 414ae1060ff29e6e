/*
 * Opening screen contract: the view toggles the navigation bar, and the listener checks the
 * walkthrough.
 */
namespace PCRCore.Views
{
    public interface IContractAbertura
    {
        void ControlaBarraNavegacao(bool escondeBarra);

        public interface IUserActionsListener
        {
            void VerificaMostrouWalktrue();
        }
    }
}
