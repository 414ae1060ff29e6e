/*
 * Intro screen whose only action stacks RegistrarAcessoFragment on the container with
 * EmpilharFragment, leaving this screen beneath it. Creating the screen reports the page name
 * "Registrar" through GAService.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using LanlaRo.Platforms.Android.Analitycs;

namespace PCRDroid.Interface.Fragments {
    public class RegistrarFragment : global::Android.App.Fragment {
        public const string TAG = "RegistrarFragment";

        public override void OnCreate(Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);
            GAService.GetGASInstance().Track_App_Page(this.Context, "Registrar");
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {            
            return inflater.Inflate(Resource.Layout.fragment_registrar, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState) {
            base.OnViewCreated(view, savedInstanceState);

            Button botao = view.FindViewById<Button>(Resource.Id.btnRegistrar);
            // Each new view gets its own handler, attached to the freshly inflated button.
            botao.Click += BotaoRegistrar_Click;
        }

        private void BotaoRegistrar_Click(object sender, EventArgs e) {
            Util.Fragments.EmpilharFragment(this.Activity, Resource.Id.container_fragment, new RegistrarAcessoFragment(), Resource.String.registrarFragment, RegistrarAcessoFragment.TAG);
        }
    }
}
