/*
 * Home screen that lists the volunteer's phone and centre data, toggles notifications, and leads
 * to registration or the usage guide. OnViewCreated builds a PresenterPrincipal and stores it in
 * the static userActions. The parameterless constructor also uses userActions to reload volunteer
 * data when an earlier instance created it. Constructor flags pick a one-time action on view
 * creation: asking whether to take a PCR from a notification, or thanking the user after a PCR
 * ended. The presenter answers through the IView methods, such as SetInfomarcaoVoluntario and
 * SetNotificacaoAtiva.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using PCRCore.DTO;
using PCRCore.Presenters;
using PCRCore.Views;
using PCRDroid.Implementacoes.Task;
using PCRDroid.Interface.Fragments.Adapters;
using PCRDroid.Stubs;
using PCRDroid.Util;
using LanlaRo.Platforms.Android.Analitycs;
using static PCRCore.Views.IContractPrincipalView;

namespace PCRDroid.Interface.Fragments {
    public class PrincipalFragment : Fragment, IView {
        public const string TAG = "PrincipalFragment";

        /// <summary>
        /// Static, so it outlives instances and holds the presenter from the most recent
        /// OnViewCreated.
        /// </summary>
        public static IUserActionsListener userActions;
        private bool pcrFoiEncerrada;
        private Button btnRegistrar;
        private RecyclerView rvInformacoesVoluntario;
        private CheckBox chkAtivaNotificao;
        private Button btnComoUsar;

        public PrincipalFragment(bool pcrFoiEncerrada) {
            this.pcrFoiEncerrada = pcrFoiEncerrada;
            comDialogPrincipal = false;
        }

        /// <summary>
        /// On the first instance userActions is still null, so nothing is loaded here.
        /// </summary>
        public PrincipalFragment() {
            comDialogPrincipal = false;
            if (userActions != null)
                userActions.CarregarDadosVoluntario();
        }

        /// <summary>
        /// Used for a PCR notification. The two actions run after the user answers Sim or Não in
        /// PerguntaAtenderPCR.
        /// </summary>
        public PrincipalFragment(bool comDialogPrincipal, Action reescreveForegroundSim, Action reescreveForgroundNao) {
            this.comDialogPrincipal = comDialogPrincipal;
            this.reescreveForgroundSim = reescreveForegroundSim;
            this.reescreveForgroundNao = reescreveForgroundNao;
        }

        /// <summary>
        /// Cleared after the question is asked, so recreating the view does not ask again.
        /// </summary>
        private bool comDialogPrincipal;
        private Action reescreveForgroundSim;
        private Action reescreveForgroundNao;

        public override void OnCreate(Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);
            GAService.GetGASInstance().Track_App_Page(this.Context, "Principal");
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
            return inflater.Inflate(Resource.Layout.fragment_principal, container, false);
        }

        public override void OnResume()
        {
            base.OnResume();            
        }

        #region Erro
        public void OnCredencialException(string msg) {
            Dialogs.AlertaSimples(this.Activity, msg);
        }

        public void OnCancel() {

        }

        public void OnError(string msg) {
            OnServidorException("");
        }

        public void OnPermissaoException(string msg) {
            
        }

        public void OnValidationException(string msg) {
            Dialogs.AlertaSimples(this.Activity, msg);
        }
        #endregion

        public override void OnViewCreated(View view, Bundle savedInstanceState) {
            base.OnViewCreated(view, savedInstanceState);

            btnRegistrar = view.FindViewById<Button>(Resource.Id.btnRegistrar);
            btnRegistrar.Click += BtnRegistrar_Click;

            rvInformacoesVoluntario = view.FindViewById<RecyclerView>(Resource.Id.rvInformacoesVoluntario);
            rvInformacoesVoluntario.SetLayoutManager(new LinearLayoutManager(this.Activity));

            chkAtivaNotificao = view.FindViewById<CheckBox>(Resource.Id.chkMensagemRecebidas);
            chkAtivaNotificao.Click += ChkAtivaNotificao_Click;

            btnComoUsar = view.FindViewById<Button>(Resource.Id.btnComoUsar);
            btnComoUsar.Click += BtnComoUsar_Click;

            var storageProvider = new PCRDroid.Implementacoes.Storage.StorageProviderImpl(); 
            userActions = new PresenterPrincipal(this, new Implementacoes.Storage.EquipamentoIdImpl(), storageProvider, new UiThread(this.Activity));
            // The checkbox starts from the notification setting held by the presenter.
            chkAtivaNotificao.Checked = userActions.GetAtivaDesativaNotificacao();

            if (comDialogPrincipal) {
                // Not awaited: the dialog stays up while view creation finishes, and the flag is
                // cleared at once.
                PerguntaAtenderPCR();
                comDialogPrincipal = false;
            }

            // Shows the thank-you alert once and clears the flag, so a later view recreation does
            // not repeat it.
            if (pcrFoiEncerrada) {
                Android.Util.Log.Info("PCR", "Chamaria a dialog de 'Obrigado por sua colaboração no PrincipalFragment'");
                Dialogs.AlertaSimples(this.Activity, "PCR Encerrada", "Obrigado pela sua colaboração", this.Activity.GetString(Resource.String.decline));
                pcrFoiEncerrada = false;
            }
        }

        public override void OnActivityCreated(Bundle savedInstanceState) {
            base.OnActivityCreated(savedInstanceState);
        }

        private void BtnComoUsar_Click(object sender, EventArgs e) {
            Util.Fragments.EmpilharFragment(this.Activity, Resource.Id.container_fragment, new Abertura1Fragment(), Resource.String.AberturaFragment, Abertura1Fragment.TAG);
        }

        /// <summary>
        /// The dialog expires after StubPushNotifications.DadosNotificacao().TempoExpiraPCR. Any
        /// false result from the helper takes the FecharMapa path.
        /// </summary>
        public async Task PerguntaAtenderPCR() {
            if (await Dialogs.AlertaSimNaoComTempoExpiracao(this.Activity, "Vita PCR", GetString(Resource.String.desejaAtenderNotificacaoPCR), "Sim", "Não",
                StubPushNotifications.DadosNotificacao().TempoExpiraPCR, "PerguntaAtenderPCR")) {
                AbrirMapa();
            } else {
                FecharMapa();
            }
        }
        /// <summary>
        /// Both outcomes clear estouEmPCRNotificacao first. This path then runs only the "no"
        /// callback, if one was given.
        /// </summary>
        private void FecharMapa()
        {
            StubPushNotifications.estouEmPCRNotificacao = false;
            reescreveForgroundNao?.Invoke();
        }
       private void AbrirMapa()
       {
            StubPushNotifications.estouEmPCRNotificacao = false;
            // The presenter checks the PCR that came from the notification before the "yes"
            // callback runs.
            userActions.VerficaPCRVindoNotificacao();
            reescreveForgroundSim?.Invoke();
        }

        /// <summary>
        /// Replaces the current screen with a new DadosAtendimentoFragment rather than stacking it.
        /// </summary>
        public void NavegarParaTelaAtendimento() {
            StubPushNotifications.estouEmPCRNotificacao = false;
            Util.Fragments.ResolveChamadaFragment(this.Activity, Resource.Id.container_fragment, new DadosAtendimentoFragment(), Resource.String.atendimentoFragment, DadosAtendimentoFragment.TAG);
        }

        private void ChkAtivaNotificao_Click(object sender, EventArgs e) {
            // The checkbox's own toggle is not read here; the presenter decides the new state.
            userActions.AtivaDesativaNotificacao();            
        }

        /// <summary>
        /// Warns that PCR notices will stop and returns the user's Sim or Não choice.
        /// </summary>
        public async Task<bool> PerguntarDesejaDesabilitarNotificacoes() {
            return await Dialogs.AlertaSimNao(Activity, "Atenção", "Você não receberá mais avisos de PCRs. Deseja desativar as notificações mesmo assim?",
                                        "Sim", "Não");
        }

        private void BtnRegistrar_Click(object sender, EventArgs e)
        {         
            // EmpilharFragment stacks registration on top of this screen.
            Util.Fragments.EmpilharFragment(this.Activity, Resource.Id.container_fragment, new RegistrarAcessoFragment(), Resource.String.registrarFragment, RegistrarAcessoFragment.TAG);
        }

        public void OnPCRException(string msg)
        {
            
        }

        /// <summary>
        /// Sends an empty message to the host activity, which must implement IContractMain.IView.
        /// </summary>
        public void OnServidorException(string msg) {
            (this.Activity as IContractMain.IView).OnServidorException("");
        }

        /// <summary>
        /// A fresh adapter is set on each call, and it merges entries that share a phone into one
        /// row.
        /// </summary>
        public void SetInfomarcaoVoluntario(List<VoluntarioDTO> informacoesDispositivos) {
            var adapter = new AdapterPrincipal(informacoesDispositivos);            
            rvInformacoesVoluntario.SetAdapter(adapter);
        }

        public void SetNotificacaoAtiva(bool status) {
            chkAtivaNotificao.Checked = status;
        }
    }
}
