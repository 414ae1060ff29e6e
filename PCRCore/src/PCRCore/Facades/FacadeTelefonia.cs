/*
 * Forwards phone calls to the TelefoniaAbstract implementation set by Carregar and returns its
 * MakeCall result; Carregar must run before FazerLigacao.
 */
using PCRCore.Interfaces;

namespace PCRCore.Facades
{
    public static class FacadeTelefonia
    {
        private static TelefoniaAbstract telefonia;

        public static void Carregar(TelefoniaAbstract _telefonia)
        {
            telefonia = _telefonia;
        }

        public static bool FazerLigacao(string number, object args = null)
        {
            return telefonia.MakeCall(number, args);
        }
    }
}
