/*
 * Smaller registration view contract with only error display and navigation to the main screen.
 */
namespace PCRCore.Views
{
    public interface IRegistrarView
    {
        void MostrarErroCadastro(string mensagem);

        void NavegarParaTelaPrincipal();
    }
}
