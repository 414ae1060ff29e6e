using Android.App;
using PCRDroid.Interface.Fragments;

namespace PCRDroid.Util
{
    /// <summary>
    /// Whole-screen navigation back to the main or register screen, done on InstanciaAtualActivity.
    /// </summary>
    public static class Navegacao
    {
        /// <summary>
        /// Must be set to the current AppCompatActivity before these methods are called; the
        /// activity parameters below are ignored.
        /// </summary>
        public static Activity InstanciaAtualActivity;

        public static void VoltarParaTelaPrincipal(Activity activity)
        {
            // The stack is emptied first so the main screen ends up as its only entry.
            Fragments.EsvaziaPilhaDeFragments((AndroidX.AppCompat.App.AppCompatActivity)InstanciaAtualActivity);
            Fragments.EmpilharFragment((AndroidX.AppCompat.App.AppCompatActivity)InstanciaAtualActivity, 2131231001, new PrincipalFragment(), 2131755010, "PrincipalFragment");
        }

        public static void VoltarParaTelaRegistrar(Activity activity)
        {
            Fragments.EsvaziaPilhaDeFragments((AndroidX.AppCompat.App.AppCompatActivity)InstanciaAtualActivity);
            Fragments.EmpilharFragment((AndroidX.AppCompat.App.AppCompatActivity)InstanciaAtualActivity, 2131231001, new RegistrarFragment(), 2131755012, "RegistrarFragment");
        }

        public static void ResolverTelaInicio(Activity activity, bool existeCadastro)
        {
            if (existeCadastro)
                VoltarParaTelaPrincipal(activity);
            else
                VoltarParaTelaRegistrar(activity);
        }
    }
}
