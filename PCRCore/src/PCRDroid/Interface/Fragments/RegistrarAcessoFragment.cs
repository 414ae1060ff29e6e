/*
 * Registration screen where the user types a key that PresenterRegistrar uses to register the
 * device. The presenter is created in OnViewCreated together with the device-id and UI-thread
 * helpers. DesabilitaRegistra and HabilitaRegistra switch the button between a loading state, with
 * its click handler removed, and the normal state. Success goes through NavegarParaTelaPrincipal,
 * and failures go through MostrarErroCadastro or the error callbacks.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Microsoft.Maui.Networking;
using PCRCore.BLL.Settings;
using PCRCore.Presenters;
using PCRCore.Views;
using PCRDroid.Enumeradores;
using PCRDroid.Implementacoes.Task;
using PCRDroid.Util;
using LanlaRo.Platforms.Android.Analitycs;
using static PCRCore.Views.IContractRegistrarView;

namespace PCRDroid.Interface.Fragments {
    public class RegistrarAcessoFragment : global::Android.App.Fragment , IView {
        public const string TAG = "RegistrarAcessoFragment";

        private EditText etChave;
        private Button btnRegistrar;
        private Button btnRegistrarLoader;
        private ProgressBar pbLoader;
        private PresenterRegistrar presenterRegistrar;
        public override void OnCreate(Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);
            GAService.GetGASInstance().Track_App_Page(this.Context, "Registro");
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
           
            return inflater.Inflate(Resource.Layout.fragment_registrar_acesso, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState) {

            base.OnViewCreated(view, savedInstanceState);

            var equipId       = new Implementacoes.Storage.EquipamentoIdImpl(); 
            var uiThread      = new UiThread(this.Activity);
            presenterRegistrar = new PresenterRegistrar(this, equipId, uiThread);

            etChave           = view.FindViewById<EditText>(Resource.Id.etChave);
            btnRegistrar      = view.FindViewById<Button>(Resource.Id.btnRegistrar);
            btnRegistrarLoader = view.FindViewById<Button>(Resource.Id.btnRegistrarLoader);
            // The loader button and progress bar start hidden, and DesabilitaRegistra shows them.
            btnRegistrarLoader.Visibility = ViewStates.Gone;

            pbLoader           = view.FindViewById<ProgressBar>(Resource.Id.pbLoader);
            pbLoader.Visibility = ViewStates.Gone;
            
            btnRegistrar.Click += BtnRegistrar_Click;
        }

        public void HabilitaRegistra() {
            pbLoader.Visibility = ViewStates.Gone;
            btnRegistrarLoader.Visibility = ViewStates.Gone;
            btnRegistrar.Click += BtnRegistrar_Click;
            btnRegistrar.Text = GetString(Resource.String.registrar);
        }

        public void DesabilitaRegistra() {
            pbLoader.Visibility = ViewStates.Visible;
            btnRegistrarLoader.Visibility = ViewStates.Visible;
            // With the handler removed, taps during loading cannot send further registrations.
            btnRegistrar.Click -= BtnRegistrar_Click;
            btnRegistrar.Text = string.Empty;
        }

        private void BtnRegistrar_Click(object sender, EventArgs e) {
            // If Text is null, the null-conditional passes null on to the presenter.
            presenterRegistrar.RegistrarDispositivo(etChave.Text?.ToString());
        }

        public void NavegarParaTelaPrincipal()
        {
            // Resets the shared alert flag, hides the keyboard and confirms. It then replaces this
            // screen with a new PrincipalFragment and broadcasts ForegroundUp.
            PCRCore.Util.Contantes.Constantes.alertaJaFoiDisparado = false;
            Util.Teclado.EsconderTeclado(this.Activity);
            Dialogs.AlertaSimples(this.Activity, "Registro efetuado com sucesso!");
            Util.Fragments.ResolveChamadaFragment(this.Activity, Resource.Id.container_fragment, new PrincipalFragment(), Resource.String.principalFragment, PrincipalFragment.TAG);
            Ferramentas.EnviaBroadcast((int)EnumBroadcasts.ForegroundUp);
        }

        public void MostrarErroCadastro(string mensagem) {
            // An empty or whitespace message falls back to the generic invalid-code text.
            if (string.IsNullOrWhiteSpace(mensagem))
                mensagem = "Código inválido.";

            Dialogs.AlertaSimples(this.Activity, mensagem);
        }

        #region Erros
        public void OnCredencialException(string msg) {
        }

        public void OnValidationException(string msg) {
            Dialogs.AlertaSimples(this.Activity, msg);
        }

        public void OnPCRException(string msg) {
            
        }

        public void OnServidorException(string msg) {
            // With no internet access the host activity handles the error; otherwise the message
            // is shown as a registration error.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                (this.Activity as IContractMain.IView).OnServidorException("");
                return;
            }

            MostrarErroCadastro(msg);
        }

        public void OnError(string msg) {
            OnServidorException("");
        }

        public void OnCancel() {
            // Shows the cancellation text taken from the settings.
            Mensagem.Aviso(SettingsManager.Settings.CancelException);
        }
        #endregion
    }
}
