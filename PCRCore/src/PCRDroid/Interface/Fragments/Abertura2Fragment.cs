/*
 * Second opening screen, written as the view side of a presenter contract. It records a page view,
 * builds its presenter with itself as the view plus a storage provider, and forwards the button
 * tap to that presenter. The presenter receives this fragment as its view, so the two navigation
 * methods are the callbacks it can use to send the host activity to the registration or main
 * screen.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using PCRCore.Presenters;
using PCRCore.Views;
using PCRDroid.Implementacoes.Storage;
using PCRDroid.Util;
using LanlaRo.Platforms.Android.Analitycs;

namespace PCRDroid.Interface.Fragments
{
    public class Abertura2Fragment : Android.App.Fragment, IContractAbertura2
    {
        public const string TAG = "Abertura2Fragment";

        private IContractAbertura2.IUserActionsListener presenterAbertura2;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            GAService.GetGASInstance().Track_App_Page(Context, "Abertura2");
            // Created in OnCreate, before the view exists, so the click handler wired later in
            // OnViewCreated always finds a presenter.
            presenterAbertura2 = new PresenterAbertura2(this, new StorageProviderImpl());
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_abertura_2, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var btnRegistrar = view.FindViewById<Button>(Resource.Id.btnShookFingerPrints);
            btnRegistrar.Click += BtnRegistrar_Click;
        }

        private void BtnRegistrar_Click(object sender, EventArgs e)
        {
            presenterAbertura2.ClickBotaoOk();
        }

        /// <summary>
        /// Both navigation callbacks pass Activity, so they only work while the fragment is
        /// attached.
        /// </summary>
        public void NavegarTelaRegistro()
        {
            Navegacao.VoltarParaTelaRegistrar(this.Activity);
        }

        public void NavegarTelaPrincipal()
        {
            Navegacao.VoltarParaTelaPrincipal(this.Activity);
        }
    }
}
