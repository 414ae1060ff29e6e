/*
 * Resets navigation to a start screen. It clears the whole fragment stack of the stored current
 * activity, then pushes either the main or the registration fragment into the frame container.
 * Both reset methods act on InstanciaAtualActivity, which must hold an AppCompatActivity before
 * they are called.
 */
using Android.App;
using PCRDroid.Interface.Fragments;

namespace PCRDroid.Util
{
    public static class Navegacao
    {
        public static Activity InstanciaAtualActivity;

        public static void VoltarParaTelaPrincipal(Activity activity)
        {
            Fragments.EsvaziaPilhaDeFragments((AndroidX.AppCompat.App.AppCompatActivity)InstanciaAtualActivity);
            Fragments.EmpilharFragment((AndroidX.AppCompat.App.AppCompatActivity)InstanciaAtualActivity, Resource.Id.frame, new PrincipalFragment(), Resource.String.principalFragment, "PrincipalFragment");
        }

        public static void VoltarParaTelaRegistrar(Activity activity)
        {
            Fragments.EsvaziaPilhaDeFragments((AndroidX.AppCompat.App.AppCompatActivity)InstanciaAtualActivity);
            Fragments.EmpilharFragment((AndroidX.AppCompat.App.AppCompatActivity)InstanciaAtualActivity, Resource.Id.frame, new RegistrarFragment(), Resource.String.registrarFragment, "RegistrarFragment");
        }

        /// <summary>
        /// A true existeCadastro leads to the main screen; false leads to registration.
        /// </summary>
        public static void ResolverTelaInicio(Activity activity, bool existeCadastro)
        {
            if (existeCadastro)
                VoltarParaTelaPrincipal(activity);
            else
                VoltarParaTelaRegistrar(activity);
        }
    }
}
