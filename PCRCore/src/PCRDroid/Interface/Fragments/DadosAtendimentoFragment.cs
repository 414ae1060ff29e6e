/*
 * Screen for an active PCR. It shows the PCR data and a map, and passes button presses to a
 * PresenterAtendimento that updates the screen through the IAtendimentoView methods. The presenter
 * is built in OnStart, so the click handlers and NavegarParaTelaInicial depend on OnStart having
 * run. The map arrives later through OnMapReady, which raises OnLoadMapEvent; PosicionarMapa needs
 * mapa to be set by then. StartForeground starts PCRService with an action chosen from the PCR
 * situation, and most error callbacks show an alert and navigate away.
 */
using Android.App;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using PCRCore.Enumeradores;
using PCRCore.Presenters;
using PCRCore.Views;
using PCRDroid.Enumeradores;
using PCRDroid.Services;
using PCRDroid.Util;
using LanlaRo.Platforms.Android.Analitycs;
using static PCRCore.Views.IContractAtendimentoView;

namespace PCRDroid.Interface.Fragments {
    public class DadosAtendimentoFragment : Fragment, IAtendimentoView, IOnMapReadyCallback { 
        /// <summary>
        /// Raised at the end of OnMapReady, once mapa is set and configured, so handlers can safely
        /// call PosicionarMapa.
        /// </summary>
        public event EventHandler OnLoadMapEvent;
        public const string TAG = "DadosAtendimentoFragment";

        private Button btnLigarCentral, btnNoLocalACaminho, btnDesistir;
        private TextView tvHoraInicio, tvNomePaciente, tvInformacoesPaciente, tvSolicitante, tvEndereco;
        private GoogleMap mapa;
        /// <summary>
        /// Request code sent with the CALL_PHONE permission request and matched again in
        /// OnRequestPermissionsResult.
        /// </summary>
        private const int codigoAutorizacaoLigacao = 8000;
        /// <summary>
        /// Null until OnStart runs and replaced on every start.
        /// </summary>
        private IAtendimentoActionListener presenterAtendimento;

        public override void OnCreate(Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);

            GAService.GetGASInstance().Track_App_Page(this.Context, "DadosAtendimento");

        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
            return inflater.Inflate(Resource.Layout.fragment_dados_atendimento, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState) {
            // Buttons            
            btnLigarCentral   = view.FindViewById<Button>(Resource.Id.btnLigarCentral);
            btnNoLocalACaminho = view.FindViewById<Button>(Resource.Id.btnNoLocalACaminho);
            btnDesistir        = view.FindViewById<Button>(Resource.Id.btnDesistir);

            btnNoLocalACaminho.Click += BtnNoLocalACaminho_Click;
            btnDesistir.Click        += BtnDesistir_Click;
            btnLigarCentral.Click    += BtnLigarCentral_Click;

            // Labels
            tvHoraInicio          = view.FindViewById<TextView>(Resource.Id.tvHoraInicio);
            tvNomePaciente        = view.FindViewById<TextView>(Resource.Id.tvNomePaciente);
            tvInformacoesPaciente = view.FindViewById<TextView>(Resource.Id.tvInformacoesPaciente);
            tvSolicitante         = view.FindViewById<TextView>(Resource.Id.tvSolicitante);
            tvEndereco            = view.FindViewById<TextView>(Resource.Id.tvEndereco);

            // Obtem instância do mapa
            var mapFragment  = (MapFragment)ChildFragmentManager.FindFragmentById(Resource.Id.map);
            // OnMapReady is called later, and until then mapa is null.
            mapFragment.GetMapAsync(this);

            // Closes any yes/no dialog that Dialogs still holds open, so it does not stay over
            // this screen.
            if (Dialogs.dialogSimNao != null)
                Dialogs.dialogSimNao.Dismiss();

            base.OnViewCreated(view, savedInstanceState);
        }

        public override void OnStart() {
            base.OnStart();
            var equipId = new Implementacoes.Storage.EquipamentoIdImpl();
            var storageProvider = new PCRDroid.Implementacoes.Storage.StorageProviderImpl();
            var uiThread = new Implementacoes.Task.UiThread(this.Activity);
            // Each start builds a fresh presenter with this fragment as its view, along with new
            // device-id, storage and UI-thread helpers.
            presenterAtendimento = new PresenterAtendimento(this, uiThread, equipId, storageProvider);
        }

        /// <summary>
        /// Maps the situation to a PCRService action. For example, EnumSituacaoPCR.ACaminho sends
        /// ACTION_A_CAMINHO, and any value not listed falls to ACTION_START_SERVICE.
        /// </summary>
        public void StartForeground(EnumSituacaoPCR situacaoPCR) {

            Intent serviceIntent = new Intent(Android.App.Application.Context, typeof(PCRService));
            switch (situacaoPCR) {
                case EnumSituacaoPCR.EmAtendimento:
                    serviceIntent.SetAction(ConstantsAndroid.ACTION_SIM_TIMER);
                    break;
                case EnumSituacaoPCR.ACaminho:
                    serviceIntent.SetAction(ConstantsAndroid.ACTION_A_CAMINHO);
                    break;
                case EnumSituacaoPCR.EstouNoLocal:
                    serviceIntent.SetAction(ConstantsAndroid.ACTION_ESTOU_NO_LOCAL);
                    break;
                case EnumSituacaoPCR.Encerrado:
                    serviceIntent.SetAction(ConstantsAndroid.ACTION_FINALIZADO);
                    break;
                default:
                    serviceIntent.SetAction(ConstantsAndroid.ACTION_START_SERVICE);
                    break;
            }
            
              // From API 26 a service started from the background must use StartForegroundService
              // and then promote itself to the foreground. Older versions use StartService.
              if(OperatingSystem.IsAndroidVersionAtLeast(26))
                 Android.App.Application.Context.StartForegroundService(serviceIntent);
              else
                 Android.App.Application.Context.StartService(serviceIntent);
        } 

        public override void OnResume() {
            base.OnResume();
        }

        /// <summary>
        /// Places a direct call to the number the presenter returns. On API 23 and later this needs
        /// the CALL_PHONE permission, which BtnLigarCentral_Click checks first.
        /// </summary>
        private void EfetuarLigacao()
        {
            var callIntent = new Intent(Intent.ActionCall);
            var numCentral = presenterAtendimento.ObterNumeroCentral();
            callIntent.SetData(Android.Net.Uri.Parse("tel:" + numCentral));
            Activity.StartActivity(callIntent);
        }

        #region Eventos dos controles
        private void BtnLigarCentral_Click(object sender, EventArgs e)
        {
            
            // Before API 23 permissions are granted at install time, so the call can go ahead at
            // once.
            if (!OperatingSystem.IsAndroidVersionAtLeast(23))
            {
                EfetuarLigacao();
                return;
            }

            var permission = Android.Manifest.Permission.CallPhone;
            if (ContextCompat.CheckSelfPermission(Activity, permission) == Android.Content.PM.Permission.Granted)
            {
                EfetuarLigacao();
                return;
            }

            // The answer arrives in OnRequestPermissionsResult with codigoAutorizacaoLigacao.
            RequestPermissions(new String[] { permission }, codigoAutorizacaoLigacao);
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [Android.Runtime.GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            // Only the first result is checked because a single permission was requested. A
            // denial, an empty result or another request code goes to the base class, and no call
            // is made.
            if (requestCode == codigoAutorizacaoLigacao && grantResults.Length > 0 && grantResults[0] == Android.Content.PM.Permission.Granted)
                    EfetuarLigacao();
            else
                base.OnRequestPermissionsResult(requestCode, permissions, grantResults);            
        }

        private void BtnNoLocalACaminho_Click(object sender, EventArgs e)
        {
            presenterAtendimento.InformarSitucaoACaminhoNoLocal();
        }

        private void BtnDesistir_Click(object sender, EventArgs e) {    
            presenterAtendimento.DesistirPCR();
        }
        #endregion

        #region Tela
        /// <summary>
        /// Shows the presenter's question in an Atenção alert with Sim and Não buttons and returns
        /// the choice reported by Dialogs.AlertaSimNao.
        /// </summary>
        public async Task<bool> DesistirAtendimento(string pergunta) {
            return await Dialogs.AlertaSimNao(this.Activity, "Atenção", pergunta, "Sim", "Não", "DesistirAtendimento");
        }

        public void IrParaTelaFinalAtendimentoPCR() {
            NavegarParaTelaInicial((AppCompatActivity)this.Activity, "Obrigado por sua colaboração");
        }

        /// <summary>
        /// Example: a start at 14:05 shows "Início: 14:05", and idade "35" with sexo "M" shows "35,
        /// M".
        /// </summary>
        public void MostrarDadosPCR(DateTime dataHoraInicio, string nomePaciente, string idade, string sexo, string solicitante, string endereco, string telefoneCentral) {
            tvHoraInicio.Text          = "Início: " + dataHoraInicio.ToString("HH:mm");
            tvNomePaciente.Text        = nomePaciente;
            tvInformacoesPaciente.Text = idade + ", " + sexo;
            tvSolicitante.Text         = "Solicitado por " + solicitante;
            tvEndereco.Text            = endereco;
        }

        /// <summary>
        /// Travel step: the call button appears and the main button switches to the green "Estou no
        /// local" look for the next tap.
        /// </summary>
        public void MostrarTelaDeslocamento() {
            btnLigarCentral.Visibility      = ViewStates.Visible;
            btnNoLocalACaminho.Text         = "Estou no local";
            btnNoLocalACaminho.SetCompoundDrawablesWithIntrinsicBounds(Resource.Drawable.estouNoLocal_absortvo, 0, 0, 0);
            btnNoLocalACaminho.SetBackgroundResource(Resource.Drawable.button_round_rectangle_green_150dp);
        }

        /// <summary>
        /// On site, only the call button stays. Gone removes the other two buttons from the layout
        /// as well as hiding them.
        /// </summary>
        public void MostrarTelaEstouNoLocal() {
            btnLigarCentral.Visibility      = ViewStates.Visible;
            btnNoLocalACaminho.Visibility   = ViewStates.Gone;
            btnDesistir.Visibility          = ViewStates.Gone;
        }
        #endregion

        #region Erros

        public void OnCancel() {
        }

        /// <summary>
        /// The true flag lets NavegarParaTelaInicial send the user to registration instead of the
        /// main screen.
        /// </summary>
        public void OnCredencialException(string msg) {
            NavegarParaTelaInicial((AppCompatActivity)this.Activity, msg, true);
        }

        public void OnError(string msg) {
            OnServidorException("");
        }

        public void OnPermissaoException(string msg) {
            NavegarParaTelaInicial((AppCompatActivity)this.Activity, msg);
        }

        public void OnValidationException(string msg) {
            NavegarParaTelaInicial((AppCompatActivity)this.Activity, msg);
        }
        #endregion

        #region Mapa

        /// <summary>
        /// Called once GetMapAsync completes. It sets the controls and normal map type before
        /// signalling listeners.
        /// </summary>
        public void OnMapReady(GoogleMap googleMap) {
            mapa = googleMap;
            mapa.UiSettings.ZoomControlsEnabled = true;
            mapa.UiSettings.TiltGesturesEnabled = true;
            mapa.UiSettings.MapToolbarEnabled   = false;
            mapa.MapType                        = GoogleMap.MapTypeNormal;
            // Posiciona o mapa no final do carregamento
            OnLoadMapEvent?.Invoke(this, EventArgs.Empty);
        }

        public void PosicionarMapa(double latitude, double longitude)
        {
            // Posiciona o mapa no voluntario atual
            LatLng latLng = new LatLng(latitude, longitude);
            // Zoom 18 shows a close street-level view. Each call adds another marker and leaves
            // earlier ones in place.
            CameraUpdate cameraUpdate = CameraUpdateFactory.NewLatLngZoom(latLng, 18);
            mapa.MoveCamera(cameraUpdate);

            // Coloca um pino no voluntario atual
            var markerOptions = new MarkerOptions();
            markerOptions.SetPosition(latLng);
            mapa.AddMarker(markerOptions);
        }
        #endregion

        #region Navegação

        public void OnPCRException(string msg) {
            if ((this.Activity is null) || this.Activity.IsDestroyed) {
                Log.Info("PCR", "Entrou em PCR Exception e Activity estava destruida ou nula");
                // Não tem como ir para a tela principal, já que o backstack é zerado quando o activity principal e finalizado
            }

            // The PCRException code is broadcast as an int through Ferramentas.EnviaBroadcast, so
            // other parts of the app can react.
            Log.Info("PCR", "Entrou em PCR Exception ");
            // Envia notificação visual do close do menu
            Ferramentas.EnviaBroadcast((int)EnumBroadcasts.PCRException);
        }

        /// <summary>
        /// Forwards to the host activity only when it implements IContractMain.IView; otherwise the
        /// null-conditional call does nothing. The message is replaced with an empty string.
        /// </summary>
        public void OnServidorException(string msg) {
            (this.Activity as IContractMain.IView)?.OnServidorException("");
        }

        /// <summary>
        /// Does nothing unless the fragment's activity exists and is not destroyed. The activity
        /// argument is used only for the alert.
        /// </summary>
        private void NavegarParaTelaInicial(AppCompatActivity activity, string mensagem, bool ocorreuUmaCredencialException = false) {
            if (this.Activity is not null && !this.Activity.IsDestroyed) {
                Dialogs.AlertaSimples(activity, "Atenção", mensagem, GetString(Resource.String.decline), null, "NavegarParaTelaInicial");
                // For credential errors the user goes back to registration, unless the presenter
                // reports that the volunteer is registered in another domain; in that case the
                // flow falls through to the main screen.
                if (ocorreuUmaCredencialException && !presenterAtendimento.VoluntarioCadastradoEmOutroDominio()) {
                    Navegacao.VoltarParaTelaRegistrar(this.Activity);
                    return;
                }
                // Usando a rota de começos retorna possivelmente para o PrincipalFragment
                Navegacao.VoltarParaTelaPrincipal(this.Activity);
            }
        }
        #endregion
    }
}
