/*
 * Hosts the main screen. It starts analytics and crash reporting, builds the main presenter, and
 * picks which fragment fills the frame from presenter queries and static notification flags: the
 * walkthrough, registration, main or attendance screen. It starts the PCRService foreground
 * service, checks notification and location permissions, and shows a bottom bar of server, GPS and
 * internet error strips through SnackBarException. A local broadcast receiver lets other
 * components ask the activity to restart the service or swap fragments. OnResume repeats the
 * screen choice and re-registers the GPS handler and boot receiver, and OnPause removes them
 * again.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.AppCompat.App;
using AndroidX.LocalBroadcastManager.Content;
using System.Diagnostics;
using Microsoft.Maui.Networking;
using Microsoft.AppCenter;
using PCRDroid.Enumeradores;
using PCRDroid.Implementacoes.GPS;
using PCRDroid.Implementacoes.MediaPlayers;
using PCRDroid.Implementacoes.Storage;
using PCRDroid.Implementacoes.Task;
using PCRDroid.Interface.Fragments;
using PCRDroid.Services;
using PCRDroid.Stubs;
using PCRDroid.Util;
using LanlaRo.Platforms.Android.Analitycs;
using Android.Gms.Extensions;
using Firebase.Installations;
using static PCRCore.Views.IContractMain;
using PCRCore.Facades;
using Microsoft.AppCenter.Crashes;
using PCRDroid.Implementacoes;
using Android.Widget;
using static PCRDroid.Services.GPSServico;

namespace PCRDroid
{
    [Activity(Theme = "@style/AppTheme", ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation, Exported = false)]
    public class MainActivity : AppCompatActivity, IView
    {

        public static bool IsActive = true;
        static readonly string TAG = typeof(MainActivity).FullName;
        internal static readonly string CHANNEL_ID = "my_notification_channel_PCR";
        private Intent startServiceIntent;
        private Intent stopServiceIntent;
        private MainActivityReceiver receiver;
        /// <summary>
        /// Kept so the receiver's ForegroundUp case can pass the bundle OnCreate received to
        /// StartForeground; it is null on a fresh start.
        /// </summary>
        private Bundle saveBundle;
        /// <summary>
        /// Set true once a service start was requested or an intent carried SERVICE_STARTED_KEY;
        /// saved in OnSaveInstanceState and read back in StartForeground.
        /// </summary>
        private bool isStarted;
        /// <summary>
        /// Armed by the first back press on the attendance screen and cleared 2000 ms later, so
        /// only a second press inside that window finishes the activity.
        /// </summary>
        private bool segundoClickVoltar;
        private IUserActionsListener presentMain;
        private RelativeLayout relException;
        /// <summary>
        /// Each error strip is a layout, its text and its OK button, all found in
        /// CarregaLayoutExcecoes; they stay null until that method runs.
        /// </summary>
        private LinearLayout llServidor; TextView txtServidor; Button btnOk_Servidor;
        private LinearLayout llGPS; TextView txtGPS; Button btnOk_GPS;
        private LinearLayout llInternet; TextView txtInternet; Button btnOk_Internet;
        private FrameLayout frame;
        /// <summary>
        /// True only when both coarse and fine location permissions are granted; VerificaGPS
        /// recomputes it on each resume and GPSServico_SituacaoGPS reads it.
        /// </summary>
        private bool gpsPermitido;
        /// <summary>
        /// Created and registered in OnResume, unregistered in OnPause.
        /// </summary>
        private CompletBootReceiver bootReceiver;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Firebase.FirebaseApp.InitializeApp(this);
            GAService.GetGASInstance().Initialize(this);
            GAService.GetGASInstance().Track_App_Page(this, "MainPage");           
            // Starts the Analytics and Crashes services; the Crashes.TrackError calls in this
            // class report through this start.
            AppCenter.Start("YOUR_APPCENTER_SECRET", typeof(Microsoft.AppCenter.Analytics.Analytics), typeof(Crashes));
            new PCRMauiApp.Platforms.Android.GlobalExceptionHandler().WireUpHandler();
            SetContentView(Resource.Layout.activity_main);
            // Publishes this instance to Navegacao before any of the fragment navigation below
            // runs.
            Navegacao.InstanciaAtualActivity = this;
            // True only when the launching intent carries the ACTION_SIM_TIMER extra set to true;
            // an absent extra gives false.
            Boolean atenderPeloAlarme = Intent.GetBooleanExtra(ConstantsAndroid.ACTION_SIM_TIMER, false);
            saveBundle = savedInstanceState;           
            StubUtilidades.SetCultureInfo();
            MediaPlayers.DesligaAlarmeAtendePCR();
            // Empties the fragment stack so the single fragment chosen below starts on a clean
            // stack.
            Fragments.EsvaziaPilhaDeFragments(this);
            // Every later presentMain call in this class depends on this instance, so it is built
            // before the receiver and before the checks below.
            presentMain = new PCRCore.Presenters.PresenterMain(this,
                new UiThread(this),
                new StorageProviderImpl(),
                new EquipamentoIdImpl(),
                new NetworkConnectionImpl(),
                false);
            InicializaReceiver();
            StubPushNotifications.ServicoDisponivel(this);            
            GravaInstanceID();
            FacadeStorageProvider.Carrega(new StorageProviderImpl());

            // If the walkthrough hasn't been shown, only the opening fragment is stacked and
            // OnCreate returns before GPS, the service or the error layout are set up;
            // relException then stays null until SnackBarException loads it.
            if (!presentMain.VerificarMostrouWalktrue())
            {
                Fragments.EmpilharFragment(this, Resource.Id.frame, new Abertura1Fragment(), Resource.Id.fragment_layout_fundo, "Abertura1Fragment", null);
                return;
            }
            StubGPS.Carrega(this);
            // OnResume unsubscribes this handler before subscribing it again, so it stays attached
            // once.
            GPSServico.SituacaoGPS += GPSServico_SituacaoGPS;
                       
            // After the alarm branch, control falls through to the block below, which runs only
            // while the notification flag is false.
            if (atenderPeloAlarme) //alarme - toque no botão atender.
            {
                StubPushNotifications.origemActionSimAceitaPCR = false; //workaround para mostrar 1 tela ipcecionar elevador
                presentMain.VerificaPCRVindoNotificacao(); //Aqui do Sim, para mostrar a tela de inspecionar o elevador
            }
            else if (StubPushNotifications.estouEmPCRNotificacao) //dentro da notificacao depois do novo. Eu estava em outra tela e a nova solicitação chegou, acionei o alarme 
            {
                // The flag is cleared right after the main fragment is shown, so OnRestart and
                // isDeviceRegistred don't take the notification path again. OnCreate then returns
                // without starting the service or loading the error layout.
                Fragments.ResolveChamadaFragment(this, Resource.Id.frame, new PrincipalFragment(), Resource.Id.fragment_layout_fundo, "PrincipalFragment", "OnCreate");
                StubPushNotifications.estouEmPCRNotificacao = false;
                presentMain.VerificaPCRVindoNotificaoAsync();
                return;
            }

            if (!StubPushNotifications.estouEmPCRNotificacao)
            {
                // When the presenter's storage status check passes, the service is started, the
                // servers are checked in the background, and the attendance or main screen is
                // shown; otherwise the registration screen is shown.
                if (presentMain.ConsultaStatusStorageDispositivo())
                {
                    StartForeground(savedInstanceState);
                    // Runs on a thread-pool task so the presenter's web service status query
                    // doesn't block OnCreate.
                    Task.Factory.StartNew(ExecuteConferenciaServidores);
                    StubStorageProvider.Carrega();
                    StubPushNotifications.ServicoDisponivel(this);
                    if (presentMain.ExistePCREmAtendimento())
                    {                       
                        NavegarParaTelaAtendimento();
                    }
                    else
                    {
                        Fragments.ResolveChamadaFragment(this, Resource.Id.frame, new PrincipalFragment(), Resource.Id.fragment_layout_fundo, "PrincipalFragment", "OnCreate");
                    }
                }
                else
                {
                    
                    Fragments.ResolveChamadaFragment(this, Resource.Id.frame, new RegistrarFragment(), Resource.Id.fragment_layout_registrar, "RegistrarFragment", "OnCreate");
                }
                CarregaLayoutExcecoes();
                // On each global layout of the frame, SnackBarGlobal re-runs SnackBarException
                // with Default. That matches no strip, so the call only re-fits the bar to the
                // frame and hides it when all three strips are hidden.
                frame.ViewTreeObserver.AddOnGlobalLayoutListener(new GlobalLayoutFrame(this.SnackBarGlobal));
            }

        }

        /// <summary>
        /// async void, so OnCreate continues without waiting for it. It fetches a Firebase
        /// installation id only when no id is stored yet.
        /// </summary>
        private async void GravaInstanceID()
        {
            if (String.IsNullOrEmpty(StubUtilidades.RecuperaInstanceID()))
            {
                var idInstalacao = await FirebaseInstallations.Instance.GetId();
                string valor = idInstalacao.ToString();
                // Ids longer than 20 characters first lose the character at index 7, then the one
                // at index 14 of the shortened string (original index 15). A 22-character id
                // therefore becomes 20 characters.
                if (valor.Length > 20)
                {
                    valor = valor.Remove(7, 1);
                    valor = valor.Remove(14, 1);
                }
                StubUtilidades.SalvaInstanceID(valor);
            }
        }

        private void SnackBarGlobal()
        {
            RunOnUiThread(() =>
            {
                SnackBarException(EnumSnackBar.Default, false, string.Empty);
            });
        }

        /// <summary>
        /// Looks up the frame and the error strips and hides all of them. SnackBarException calls
        /// this whenever relException is null, so the views exist before it touches them. Each call
        /// adds another Click handler to each button.
        /// </summary>
        private void CarregaLayoutExcecoes()
        {
            frame = FindViewById<FrameLayout>(Resource.Id.frame);
            relException = FindViewById<RelativeLayout>(Resource.Id.rlMensagem);
            btnOk_Servidor = FindViewById<Button>(Resource.Id.btnOk_servidor);
            txtServidor = FindViewById<TextView>(Resource.Id.txt_servidor);
            llServidor = FindViewById<LinearLayout>(Resource.Id.ll_exception);
            btnOk_GPS = FindViewById<Button>(Resource.Id.btnOk_gps);
            txtGPS = FindViewById<TextView>(Resource.Id.txt_gps);
            llGPS = FindViewById<LinearLayout>(Resource.Id.ll_gps);
            btnOk_Internet = FindViewById<Button>(Resource.Id.btnOk_internet);
            txtInternet = FindViewById<TextView>(Resource.Id.txt_internet);
            llInternet = FindViewById<LinearLayout>(Resource.Id.ll_internet);

            relException.Visibility = ViewStates.Invisible;
            llServidor.Visibility = ViewStates.Invisible;
            llGPS.Visibility = ViewStates.Invisible;
            llInternet.Visibility = ViewStates.Invisible;
            // OK on the server and internet strips hides only that strip; the bar itself stays
            // visible until the next SnackBarException call runs its all-hidden check.
            btnOk_Servidor.Click += (s, e) =>
            {
                llServidor.Visibility = ViewStates.Invisible;

            };
            btnOk_GPS.Click += (s, e) =>
            {
                PermissaoGps();
            };
            btnOk_Internet.Click += (s, e) =>
            {
                llInternet.Visibility = ViewStates.Invisible;
            };
        }

        /// <summary>
        /// Opens the system app-details settings page for this package, where location permission
        /// can be granted. The flags start it as a new task and keep it out of history and recents.
        /// The GPS strip is hidden at once, and VerificaGPS on the next resume shows it again if
        /// permission is still denied.
        /// </summary>
        public void PermissaoGps()
        {
            var intent = new Intent();
            intent.SetAction("android.settings.APPLICATION_DETAILS_SETTINGS");
            intent.AddCategory("android.intent.category.DEFAULT");
            intent.SetData(Android.Net.Uri.Parse("package:" + Android.App.Application.Context.PackageName));
            intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.NoHistory | ActivityFlags.ExcludeFromRecents);
            StartActivity(intent);
            llGPS.Visibility = ViewStates.Invisible;
        }

        /// <summary>
        /// Clears the notification flag so OnRestart and isDeviceRegistred stop treating the visit
        /// as notification-driven.
        /// </summary>
        public void NavegarParaTelaAtendimento()
        {
            StubPushNotifications.estouEmPCRNotificacao = false;
            Fragments.ResolveChamadaFragment(this, Resource.Id.frame, new DadosAtendimentoFragment(), Resource.Id.fragment_layout_atendimento, "DadosAtendimentoFragment", "NavegarParaTelaAtendimento");
        }
        /// <summary>
        /// The null check keeps repeated calls from registering a second receiver. Only local
        /// broadcasts whose action is Ferramentas.Atualizacao reach it.
        /// </summary>
        private void InicializaReceiver()
        {
            if (receiver == null)
            {
                receiver = new MainActivityReceiver(this);
                IntentFilter filter = new IntentFilter(Ferramentas.Atualizacao);
                filter.Priority = 1000;
                LocalBroadcastManager.GetInstance(this).RegisterReceiver(receiver, filter);
            }
        }

        /// <summary>
        /// Counterpart of InicializaReceiver, called from OnDestroy. Nulling the field lets
        /// InicializaReceiver register a fresh receiver later.
        /// </summary>
        private void EncerraReceiver()
        {
            if (receiver != null)
            {
                LocalBroadcastManager.GetInstance(this).UnregisterReceiver(receiver);
                receiver.Dispose();
                receiver = null;
            }
        }
        /// <summary>
        /// Unsubscribes the GPS handler, unloads StubGPS and drops the local receiver before the
        /// base teardown.
        /// </summary>
        protected override void OnDestroy()
        {
            Android.Util.Log.Info("PCR", "OnDestroy");
            GPSServico.SituacaoGPS -= GPSServico_SituacaoGPS;
            StubGPS.Descarrega();
            EncerraReceiver();
            base.OnDestroy();
        }
        /// <summary>
        /// Chooses by the top fragment's tag. The main screen finishes at once. The attendance
        /// screen needs two presses within 2000 ms: a press at 0 s shows the toast, a press at 1.5
        /// s finishes, but a press at 2.5 s would show the toast again. Any other screen finishes
        /// when the stack holds one fragment or fewer, and otherwise pops through the base handler.
        /// </summary>
        public override void OnBackPressed()
        {
            string ultimoFragmentoTag = Fragments.FragmentTopoTag(this);
            Android.Util.Log.Info("PCR", "Fragmento do topo = " + ultimoFragmentoTag);
            switch (ultimoFragmentoTag)
            {

                case "PrincipalFragment":
                    this.Finish();
                    break;
                case "DadosAtendimentoFragment":
                    Android.Util.Log.Info("PCR", "Fragmento do topo = " + ultimoFragmentoTag);
                    if (segundoClickVoltar)
                    {
                        this.Finish();
                    }
                    else
                    {
                        Toast.MakeText(this, "Aperta em voltar novamente para fechar o aplicativo.", ToastLength.Short).Show();
                    }
                    // Set after the check, so the first press only arms the flag.
                    segundoClickVoltar = true;
                    // Without an explicit looper, the Handler posts the reset to the current (UI)
                    // thread's looper.
                    new Handler().PostDelayed(() =>
                    {
                        segundoClickVoltar = false;
                    }, 2000);
                    break;
                default:
                    if (Fragments.TamanhoPilhaFragment(this) <= 1)
                    {
                        this.Finish();
                    }
                    else
                    {
                        Android.Util.Log.Info("PCR", "Fragmento do topo = " + ultimoFragmentoTag);
                        base.OnBackPressed();
                    }
                    break;
            }
        }
        /// <summary>
        /// Only extras containing SERVICE_STARTED_KEY have an effect, marking the service as
        /// started; any other new intent is ignored. StartForeground also calls this with the
        /// activity's current Intent.
        /// </summary>
        protected override void OnNewIntent(Intent intent)//tratando o click da notificação com app fechado
        {
            if (intent == null) return;
            Bundle extras = intent.Extras;
            if (extras != null && extras.ContainsKey(ConstantsAndroid.SERVICE_STARTED_KEY))
            {
                isStarted = true;
            }
        }

        /// <summary>
        /// Awaits a yes/no dialog that expires after tempoExpiraDialogo and stops the alarm sound
        /// whatever the answer. Task.FromResult only wraps the bool already obtained.
        /// </summary>
        public async Task<bool> DesejaAtenderPCRDialogo(int tempoExpiraDialogo)
        {
            bool aceitou = await Dialogs.AlertaSimNaoComTempoExpiracao(this, "True PCR", GetString(Resource.String.Deseja_Atender_pcr), "Sim", "Não", tempoExpiraDialogo, "DesejaAtenderPCRDialogo");
            MediaPlayers.DesligaAlarmeAtendePCR();
            return await Task.FromResult(aceitou);
        }

        /// <summary>
        /// Persists isStarted under SERVICE_STARTED_KEY so StartForeground can read it back from
        /// the restored bundle.
        /// </summary>
        protected override void OnSaveInstanceState(Bundle outState)
        {
            outState.PutBoolean(ConstantsAndroid.SERVICE_STARTED_KEY, isStarted);
            base.OnSaveInstanceState(outState);
        }
        /// <summary>
        /// Reads the started flag from the current intent and the saved bundle, then starts
        /// PCRService with ACTION_START_SERVICE. From Android 8.0 (API 26), a background start must
        /// go through StartForegroundService, and the service then has to promote itself to the
        /// foreground promptly. isStarted is set true at the end in every case.
        /// </summary>
        public void StartForeground(Android.OS.Bundle savedInstanceState)
        {
            OnNewIntent(Intent);
            if (savedInstanceState != null)
            {
                isStarted = savedInstanceState.GetBoolean(ConstantsAndroid.SERVICE_STARTED_KEY, false);
            }
            startServiceIntent = new Intent(this, typeof(PCRService));
            startServiceIntent.SetAction(ConstantsAndroid.ACTION_START_SERVICE);

            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                this.StartForegroundService(startServiceIntent);
            }
            else
            {
                this.StartService(startServiceIntent);
            }
            isStarted = true;
        }

        /// <summary>
        /// Performs the same service start as StartForeground but reads no bundle and leaves
        /// isStarted unchanged, then asks GPSServico to check the GPS.
        /// </summary>
        public void RestartForeground()
        {
            startServiceIntent = new Intent(this, typeof(PCRService));
            startServiceIntent.SetAction(ConstantsAndroid.ACTION_START_SERVICE);

            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                this.StartForegroundService(startServiceIntent);
            }
            else
            {
                this.StartService(startServiceIntent);
            }
            GPSServico.VerificarGPSEDispararEvento();


        }

        /// <summary>
        /// Shows the message in an alert, then routes to the start screen that Navegacao picks from
        /// the presenter's storage status.
        /// </summary>
        public void OnCredencialException(string msg)
        {
            Dialogs.AlertaSimples(this, GetString(Resource.String.diagnostico_conclusivo), msg, GetString(Resource.String.ok), null, "OnCredencialException");
            bool temElevador = presentMain.ConsultaStatusStorageDispositivo();
            Navegacao.ResolverTelaInicio(this, temElevador);
        }
        public void OnPermissaoException(string msg)
        {
        }
		public void OnValidationException(string msg)
		{
		}

		/// <summary>
		/// Ignores msg and reuses the server-error path, which shows something only when there is
		/// no internet access.
		/// </summary>
		public void OnError(string msg)
        {
            OnServidorException("");
        }

        public void OnCancel()
        {

        }

        /// <summary>
        /// Unless the attendance fragment is on top, reloads volunteer data through
        /// PrincipalFragment's static userActions field.
        /// </summary>
        public void PosExecuteConferenciaServidores()
        {
            if (!Fragments.FragmentEstaNoTopo(this, "DadosAtendimentoFragment")) //se estiver parado na tela de atendimento, nao carrega
            {
                PrincipalFragment.userActions.CarregarDadosVoluntario();
            }
        }

        
        /// <summary>
        /// Called on a background task from OnCreate, so whatever it reaches must not touch views
        /// directly off the UI thread.
        /// </summary>
        public void ExecuteConferenciaServidores()
        {
            presentMain.ConsultaStatusWebServiceDispositivo();

        }

        /// <summary>
        /// Shows a closing thank-you alert and returns to the main screen. An exception from either
        /// step is reported to Crashes and not rethrown.
        /// </summary>
        public void OnPCRException(string msg)
        {
            try
            {
                Dialogs.AlertaSimples(this, "PCR Encerrada", "Obrigado pela sua colaboração", GetString(Resource.String.ok), null, "OnPCRException");
                Navegacao.VoltarParaTelaPrincipal(this);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }

        }
        /// <summary>
        /// Shows the internet strip only when Connectivity reports no internet access; with
        /// internet available this method changes nothing.
        /// </summary>
        public void OnServidorException(string msg)
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                SnackBarException(EnumSnackBar.Internet, true, "Sem Conexão!");
                return;
            }
            
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnumAttribute] Android.Content.PM.Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        protected override void OnStart()
        {
            base.OnStart();
        }

        /// <summary>
        /// When the activity comes back while the notification flag is still set, asks the
        /// presenter to handle the notification-sourced PCR again.
        /// </summary>
        protected override void OnRestart()
        {
            base.OnRestart();
            if ((StubPushNotifications.estouEmPCRNotificacao))
            {
                presentMain.VerificaPCRVindoNotificaoAsync();
            }
        }
        /// <summary>
        /// Undoes what OnResume set up: the GPS handler, StubGPS and the boot receiver.
        /// UnregisterReceiver needs the receiver registered in OnResume, because Android throws for
        /// a receiver that isn't registered. The presenter's notification event is dropped last,
        /// matching the subscription made on resume.
        /// </summary>
        protected override void OnPause()
        {
            GPSServico.SituacaoGPS -= GPSServico_SituacaoGPS;
            StubGPS.Dispose(this);
            UnregisterReceiver(bootReceiver);
            base.OnPause();
            presentMain.DesinscreverEventoNotificacao();
        }

        /// <summary>
        /// Order: notification permission and the presenter subscription, then the screen choice,
        /// then StubGPS and the handler, the GPS check, clearing notifications and the boot
        /// receiver. OnResume also runs right after OnCreate, so isDeviceRegistred repeats the
        /// screen choice OnCreate just made.
        /// </summary>
        protected override void OnResume()
        {            
            base.OnResume();
            VerificaPermissoesNotificacao();
            isDeviceRegistred();
            StubGPS.Carrega(this);
            GPSServico.SituacaoGPS -= GPSServico_SituacaoGPS;
            GPSServico.SituacaoGPS += GPSServico_SituacaoGPS;
            VerificaGPS();
            RemoverContadorIcone();
            bootReceiver = new CompletBootReceiver();
            // Registered on each resume and unregistered in OnPause.
            RegisterReceiver(bootReceiver, new IntentFilter(Intent.ActionBootCompleted));

        }
        /// <summary>
        /// Follows the same screen choice as OnCreate. The walkthrough comes first if it hasn't
        /// been shown. Otherwise, while the notification flag is clear, a passing storage check
        /// leads to the attendance screen if a PCR is in progress or to the main screen, and a
        /// failing one leads to registration. With the flag set, the current fragment is left in
        /// place.
        /// </summary>
        private void isDeviceRegistred()
        {
            if (!presentMain.VerificarMostrouWalktrue())
            {
                Fragments.EmpilharFragment(this, Resource.Id.frame, new Abertura1Fragment(), Resource.Id.fragment_layout_fundo, "Abertura1Fragment", null);
                return;
            } 
            if (!StubPushNotifications.estouEmPCRNotificacao)
            {
                if (presentMain.ConsultaStatusStorageDispositivo())
                {
                    if (presentMain.ExistePCREmAtendimento())
                    {
                        NavegarParaTelaAtendimento();
                        return;
                    }
                    else
                    {
                        Fragments.ResolveChamadaFragment(this, Resource.Id.frame, new PrincipalFragment(), Resource.Id.fragment_layout_fundo, "PrincipalFragment", "isDeviceRegistred");
                    }
                }
                else
                {
                    Fragments.ResolveChamadaFragment(this, Resource.Id.frame, new RegistrarFragment(), Resource.Id.fragment_layout_registrar, "RegistrarFragment", "isDeviceRegistred");
                    
                }
            }

        }

        private void VerificaPermissoesNotificacao()
        {
            // Notifications permission
            string[] permissions = { Android.Manifest.Permission.PostNotifications };
            // if less than android 13 then no need to ask for notifications permission.
            if (Build.VERSION.SdkInt < BuildVersionCodes.Tiramisu)
            {
                // Below Android 13 only the notification event is subscribed to.
                presentMain.InscreverEventoNotificacao();
                return;
            }

            // On Android 13 (API 33) and later, the permission is requested if it isn't granted.
            // The result isn't awaited, so the presenter subscribes either way.
            if (CheckSelfPermission(Android.Manifest.Permission.PostNotifications) != Android.Content.PM.Permission.Granted)
            {
                RequestPermissions(permissions, 0);
            }
            presentMain.InscreverEventoNotificacao();
        }

        /// <summary>
        /// gpsPermitido starts true and is ANDed with each permission check, so a single denied
        /// permission makes it false. Each failing combination shows the GPS strip with its own
        /// message: permission denied with GPS off gives "Ative a permissão e o GPS". When both are
        /// fine, nothing is changed here.
        /// </summary>
        private void VerificaGPS()
        {
            gpsPermitido = true;
            string[] locationpermissions = { Android.Manifest.Permission.AccessCoarseLocation, //ACCESS_COARSE_LOCATION,
                                                  Android.Manifest.Permission.AccessFineLocation,//ACCESS_FINE_LOCATION,
                                            };

            foreach (string permissao in locationpermissions)
            {
                gpsPermitido &= CheckSelfPermission(permissao) == Android.Content.PM.Permission.Granted;
            }

            if (!gpsPermitido && !GPSServico.GPSEstaAtivo())
            {
                SnackBarException(EnumSnackBar.GPS, true, "Ative a permissão e o GPS");
                return;
            }
            if (gpsPermitido && !GPSServico.GPSEstaAtivo())
            {
                SnackBarException(EnumSnackBar.GPS, true, "Ative o GPS.");
                return;
            }
            if (!gpsPermitido && GPSServico.GPSEstaAtivo())
            {
                SnackBarException(EnumSnackBar.GPS, true, "Ative a permissão do GPS");
                return;
            }
        }

        /// <summary>
        /// Cancels all notifications this app has posted.
        /// </summary>
        private void RemoverContadorIcone()
        {
            NotificationManager notificationManager = (NotificationManager)GetSystemService(NotificationService);
            notificationManager.CancelAll();
        }

        public void PCRNegadaPeloUsuario(string msg)
        {
            if (!Fragments.FragmentEstaNoTopo(this, "DadosAtendimentoFragment")) //Só dou mensagem se estiver no PrincipalFragment, 
                                                                                    //Se estiver no dadosatendimento, não tem mensagem, aí ele vai voltar pro principal fragment e irá carregar os dados do servidor 
            {
                Dialogs.AlertaSimples(this, msg, "PCRNegadaPeloUsuario");
            }
        }
        /// <summary>
        /// Always resets the GPS strip first. It shows the strip again when permission is denied,
        /// using gpsPermitido as last computed in VerificaGPS, or when GPS is off by the service
        /// check or the event status. A permitted, active GPS leaves the strip hidden.
        /// </summary>
        private void GPSServico_SituacaoGPS(object sender, SituacaoGPSEventArgs e)
        {
            SnackBarException(EnumSnackBar.GPS, false, " "); //reseta o snackbar do gps
            if (!gpsPermitido)
            {
                SnackBarException(EnumSnackBar.GPS, true, "Ative a permissão e o GPS");
                return;
            }
            if (!GPSServico.GPSEstaAtivo() || e.StatusGPS == StatusGPS.Desligado)
            {
                SnackBarException(EnumSnackBar.GPS, true, "Ative o GPS.");
                return;
            }
            
        }

        /// <summary>
        /// Posts its work to the UI thread, so callers on background threads can use it. It loads
        /// the layout on first use and pins the bar as an 80-pixel strip at the frame's bottom: the
        /// top margin is frame height minus 80, so a 1000 px frame gives 920. It shows the bar,
        /// updates one strip, then hides the bar again if all three strips are hidden. Exceptions
        /// go to Crashes.
        /// </summary>
        public void SnackBarException(EnumSnackBar tipoSnackBar, bool status, string texto = "")
        {
            RunOnUiThread(() =>
            {
                try
                {
                    if (relException == null)
                    {
                        CarregaLayoutExcecoes();
                    }
                    RelativeLayout.LayoutParams layoutParms = new RelativeLayout.LayoutParams(frame.Width, 80);
                    layoutParms.SetMargins(0, frame.Height - 80, 0, 0);
                    relException.LayoutParameters = layoutParms;
                    relException.Visibility = ViewStates.Visible;

                    // EnumSnackBar.Default matches no case, so that call only refreshes the
                    // position and runs the all-hidden check.
                    switch (tipoSnackBar)
                    {
                        case EnumSnackBar.GPS:
                            llGPS.Visibility = status ? ViewStates.Visible : ViewStates.Invisible;
                            txtGPS.Text = texto;
                            break;
                        case EnumSnackBar.Internet:
                            llInternet.Visibility = status ? ViewStates.Visible : ViewStates.Invisible;
                            txtInternet.Text = texto;
                            break;
                        case EnumSnackBar.ServidorException:
                            llServidor.Visibility = status ? ViewStates.Visible : ViewStates.Invisible;
                            txtServidor.Text = texto;
                            break;
                    }
                    if (llServidor.Visibility == ViewStates.Invisible &&
                        llGPS.Visibility == ViewStates.Invisible &&
                        llInternet.Visibility == ViewStates.Invisible)
                    {
                        relException.Visibility = ViewStates.Invisible;
                    }
                }
                catch (Exception ex)
                {
                    Crashes.TrackError(ex);
                }
            });
        }

        /// <summary>
        /// Classe MainActivityReceiver - Interage com a notificação - Background - Chama o Fragment PrincipalFragment
        /// </summary>
        private class MainActivityReceiver : Android.Content.BroadcastReceiver
        {
            /// <summary>
            /// Set by casting the constructor argument, so passing any Activity other than a
            /// MainActivity throws InvalidCastException.
            /// </summary>
            private MainActivity ma;

            public MainActivityReceiver(Android.App.Activity context)
            {
                ma = (MainActivity)context;
            }

            /// <summary>
            /// Reads the int extra "tipo" as EnumBroadcasts, with 0 when it is absent. ForegroundUp
            /// restarts the service with the bundle kept from OnCreate. ReiniciaFluxo shows
            /// registration. PCRException shows a fresh PrincipalFragment(true) only when
            /// Ferramentas says the app isn't minimized. Other values are ignored.
            /// </summary>
            public override void OnReceive(Context context, Intent intent)
            {
                switch ((EnumBroadcasts)intent.GetIntExtra("tipo", 0))
                {
                    case EnumBroadcasts.ForegroundUp:
                        ma.StartForeground(ma.saveBundle);
                        break;
                    case EnumBroadcasts.ReiniciaFluxo:
                        if (ma != null)
                        {
                            Fragments.ResolveChamadaFragment(ma, Resource.Id.frame, new RegistrarFragment(), Resource.Id.fragment_layout_registrar, "RegistrarFragment", "OnReceive");
                        }
                        break;
                    case EnumBroadcasts.PCRException:
                        if (!Ferramentas.AppIsMinimized(context))
                        {
                            Android.Util.Log.Info("PCR", "Broadcast MainActivity após finalizar PCR");
                            Fragments.ResolveChamadaFragment(ma, Resource.Id.frame, new PrincipalFragment(true), Resource.Id.fragment_layout_fundo, "PrincipalFragment", "OnReceive");

                        }
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
