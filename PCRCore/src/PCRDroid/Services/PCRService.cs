/*
 * Keeps a persistent foreground notification alive and turns incoming PCR push messages into an
 * alarm with Yes/No buttons. Commands arrive as intent actions in OnStartCommand. The start action
 * shows the status notification and, once per instance, starts a main-thread polling loop that
 * checks push flags every DELAY_BETWEEN_LOG_MESSAGES. A PCR push plays an alarm and starts two
 * timers: a 30-second one that silences it and an expiry timer that restores the idle
 * notification. Later actions (accepted, on the way, on site, finished, declined) replace the
 * notification text. Every notification uses one id, so each StartForeground call replaces the
 * previous one.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using Android.Util;
using Microsoft.AppCenter.Crashes;
using PCRCore.Facades;
using PCRDroid.Enumeradores;
using PCRDroid.Implementacoes.MediaPlayers;
using PCRDroid.Stubs;
using PCRDroid.Util;
using AndroidNotification = Android.App.Notification;

namespace PCRDroid.Services
{
    /// <summary>
    /// Declared with the media playback foreground type because the service plays the alarm; not
    /// exported, so only this app sends it commands.
    /// </summary>
    [Service(Exported = false, ForegroundServiceType = Android.Content.PM.ForegroundService.MediaPlayback, Enabled = true, DirectBootAware = true)]
    public class PCRService : Android.App.Service
    {
        private static readonly string TAG = typeof(PCRService).FullName;
        private Handler handler;
        private Action runnable;
        /// <summary>
        /// Guards the once-only setup in HandleStartService so repeated start commands don't post a
        /// second polling loop.
        /// </summary>
        private bool isStarted;
        /// <summary>
        /// Both timers are created lazily, reused across pushes and stopped in OnDestroy.
        /// </summary>
        System.Timers.Timer timerDesligaSom;
        System.Timers.Timer timerSimNao;

        public override void OnCreate()
        {
            try
            {
                base.OnCreate();
                Android.Util.Log.Info(TAG, "CREATE: Iniciando o serviço PCR.");

                // Bound to the main looper, so the polling loop and everything it triggers run on
                // the UI thread.
                handler = new Handler(Looper.MainLooper);
                runnable = new Action(() =>
                {
                    try
                    {
                        Android.Util.Log.Info(TAG, "Inicio Action: Verificando novas notificações de push.");
                        StubPushNotifications.DadosNotificacao();
                        // A PCR push is checked first, so a deactivation push flagged in the same
                        // tick waits for the next one. Each flag is reset only after its handler
                        // returns.
                        if (StubPushNotifications.NovaPushTipoPCR())
                        {
                            Android.Util.Log.Info(TAG, "ProcessaPushPCR: Nova notificação de tipo PCR recebida.");
                            ProcessaPushPCR();
                            StubPushNotifications.ResetNovaPushTipoPCR();
                        }
                        else if (StubPushNotifications.NovaPushTipoDesativa())
                        {
                            Android.Util.Log.Info(TAG, "ProcessaPushDesativa: Nova notificação para desativar recebida.");
                            ProcessaPushDesativa();
                            StubPushNotifications.ResetNovaPushTipoDesativa();
                        }

                        // Posting itself again at the end is what makes this a loop; without it
                        // the check would run once.
                        handler.PostDelayed(runnable, ConstantsAndroid.DELAY_BETWEEN_LOG_MESSAGES);
                        Android.Util.Log.Info(TAG, "Action finalizada: Aguardando próxima execução.");
                    }
                    catch(Exception ex)
                    {
                        Log.Error(TAG, "Erro ao processar ação: " + ex.Message);
                        Crashes.TrackError(ex);
                        // On failure both flags are cleared so a failing push isn't retried every
                        // tick, and the loop is rescheduled so one error doesn't end polling.
                        StubPushNotifications.ResetNovaPushTipoPCR();
                        StubPushNotifications.ResetNovaPushTipoDesativa();
                        handler.PostDelayed(runnable, ConstantsAndroid.DELAY_BETWEEN_LOG_MESSAGES);
                    }
                });

                    
                Android.Util.Log.Info(TAG, "OnCreate: Configuração do serviço PCR concluída com sucesso.");
            }
            catch (Exception ex)
            {
                Log.Error(TAG, "Erro ao iniciar o serviço PCR: " + ex.Message);
                Crashes.TrackError(ex);
            }
        }

        private void ProcessaPushPCR()
        {
            Android.Util.Log.Info(TAG, "Iniciando ProcessaPushPCR.");

            // PCR pushes are dropped while the stored notification setting is off.
            bool notificacaoAtiva = FacadeStorageProvider.Recuperar<bool>(PCRCore.BLL.Settings.SettingsManager.Settings.KeyNotificacaoAtiva);
            if (!notificacaoAtiva)
            {
                Android.Util.Log.Info(TAG, "Notificação inativa. ProcessaPushPCR encerrado.");
                return;
            }

            Android.Util.Log.Info(TAG, "Push PCR - Processando");
            var notificacao = StubPushNotifications.DadosNotificacao();

            if (notificacao == null)
            {
                Android.Util.Log.Info(TAG, "Nenhuma notificação para processar. ProcessaPushPCR encerrado.");
                return;
            }

            try
            {
                // In order: the Yes/No notification appears, the alarm starts, then the 30-second
                // silence timer and the expiry timer start.
                RegisterForegroundServiceAceitaPCR(notificacao.Notificacao.title, notificacao.Notificacao.body);
                MediaPlayers.LigaAlarmeAtendePCR(true);
                InicializaTimer();
                // TempoExpiraPCR is in seconds: 45 becomes 45000 ms. A value of 0 or less makes
                // the timer throw, and the catch below logs that.
                InicializaTimerSimNao(notificacao.TempoExpiraPCR * 1000);

                // Set only when every step above succeeded; the No action and expiry clear it
                // again.
                StubPushNotifications.estouEmPCRNotificacao = true;

                Android.Util.Log.Info(TAG, "Push PCR - Processado com sucesso.");
            }
            catch (Exception ex)
            {
                Android.Util.Log.Error(TAG, "Erro ao processar Push PCR: " + ex.Message);
                Crashes.TrackError(ex);
            }        
        }

        private void ProcessaPushDesativa()
        {
            // Reads the setting by the literal key "notificacaoativa", whereas ProcessaPushPCR
            // uses the configured settings key.
            bool notificacaoAtiva = FacadeStorageProvider.Recuperar<bool>("notificacaoativa");
            if (!notificacaoAtiva)
            {
                return;
            }

            // Acts only when the stored device list is now empty: the foreground notification is
            // removed and a ReiniciaFluxo broadcast goes out. While devices are stored, nothing
            // changes.
            if (!VerificaDipositivoExiste())
            {
                base.StopForeground(true);
                Ferramentas.EnviaBroadcast((int)EnumBroadcasts.ReiniciaFluxo);
            }
        }

        private Parametros RecuperaParametros()
        {
            try
            {
                var storageProviderImpl = new PCRDroid.Implementacoes.Storage.StorageProviderImpl();
                // The storage key is the class name, "Parametros"; any read error returns null.
                string chave = new Parametros().GetType().Name;
                return storageProviderImpl.Recuperar<Parametros>(chave);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                return null;
            }
        }

        public override IBinder OnBind(Intent intent)
        {
            return null;
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            try
            {
                // A sticky restart delivers a null intent, which is treated as a start; unknown
                // actions fall through and do nothing.
                switch (intent?.Action ?? ConstantsAndroid.ACTION_START_SERVICE)
                {
                    case ConstantsAndroid.ACTION_START_SERVICE:
                        HandleStartService();
                        break;

                    case ConstantsAndroid.ACTION_NAO_SERVICE:
                        HandleNaoService();
                        break;

                    case ConstantsAndroid.ACTION_SIM_TIMER:
                        HandleSimTimer();
                        break;

                    case ConstantsAndroid.ACTION_A_CAMINHO:
                        HandleACaminho();
                        break;

                    case ConstantsAndroid.ACTION_ESTOU_NO_LOCAL:
                        HandleEstouNoLocal();
                        break;

                    case ConstantsAndroid.ACTION_FINALIZADO:
                        HandleFinalizado();
                        break;
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
            // Sticky even after an error, so the system restarts the service if it is killed.
            return StartCommandResult.Sticky;
        }

        private void HandleStartService()
        {
            // Runs before VerificaDipositivo, which reads the device list through
            // FacadeStorageProvider.
            StubStorageProvider.Carrega();
            Android.Util.Log.Info(TAG, "HandleStartService: Iniciando o processo de inicialização do serviço.");
            // Calls StartForeground on every start, which a service started through
            // StartForegroundService must do promptly.
            VerificaDipositivo();

            if (!isStarted)
            {
                MediaPlayers.Carrega(new MediaPlayer(), this);
                StubPushNotifications.Carregar(false);

                StubUtilidades.SetCultureInfo();
                // A delay of 0 runs the first poll as soon as the main thread is free.
                handler.PostDelayed(runnable, 0);
                isStarted = true;
            }
        }

        private void HandleNaoService()
        {
            // On No: clears the pending push, goes back to the idle status notification and
            // silences the alarm.
            StubPushNotifications.LimparDadosNotificacao();
            VerificaDipositivo();
            MediaPlayers.DesligaAlarmeAtendePCR();

            StubPushNotifications.estouEmPCRNotificacao = false;
        }

        private void HandleSimTimer()
        {
            // Replaces the Yes/No notification with an in-progress one and stops both timers, so
            // expiry can no longer revert it to idle.
            RegisterForegroundService("PCR em andamento", "Você aceitou uma PCR");

            MediaPlayers.DesligaAlarmeAtendePCR();
            timerDesligaSom?.Stop();
            timerSimNao?.Stop();
        }

        private void HandleACaminho()
        {
            RegisterForegroundService("PCR em andamento", "Estou a caminho");
        }

        private void HandleEstouNoLocal()
        {
            RegisterForegroundService("PCR em andamento", "Estou no local");
        }

        private void HandleFinalizado()
        {
            RegisterForegroundService("PCR Finalizado", "Obrigado por sua colaboração");

            // After 10000 ms (10 s), the idle status notification returns. A Handler made without
            // a looper uses the calling thread's, and OnStartCommand runs on the main thread.
            new Android.OS.Handler().PostDelayed(() =>
            {
                VerificaDipositivo();
            }, 10000);
        }

        private void VerificaDipositivo()
        {
            // Same literal key as VerificaDipositivoExiste; a null or empty list shows the
            // volunteer as inactive.
            var lista = FacadeStorageProvider.Recuperar<System.Collections.Generic.List<PCRCore.DTO.DispositivoDTO>>("listadedispositivo");

            if (lista != null && lista.Count() > 0)
            {
                RegisterForegroundService("True PCR", "Voluntário Ativo");
                return;
            }

            RegisterForegroundService("Voluntário Inativo", "Entre em contato com a central");
        }

        private bool VerificaDipositivoExiste()
        {
            var lista = FacadeStorageProvider.Recuperar<System.Collections.Generic.List<PCRCore.DTO.DispositivoDTO>>("listadedispositivo");

            if (lista != null && lista.Count() > 0)
            {
                return true;
            }

            return false;
        }

        void RegisterForegroundService(string titulo, string subTitulo, bool foregroundGPS = false)
        {
            NotificationManager notificationManager = (NotificationManager)GetSystemService(NotificationService);

            // Channels exist only from Android 8; creating a channel whose id already exists
            // doesn't add a second one.
            if (Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.O)
            {
                CreateNotificationChannel(notificationManager);
            }

            AndroidNotification notification = BuildNotification(titulo, subTitulo, foregroundGPS);
            // The same notification id is used on every path, so this replaces whatever is shown,
            // including the Yes/No notification.
            StartForeground(ConstantsAndroid.SERVICE_RUNNING_NOTIFICATION_ID, notification);
            Android.Util.Log.Info(TAG, "Registro de notificação em primeiro plano iniciado");
        }

        void CreateNotificationChannel(NotificationManager notificationManager)
        {
            NotificationChannel channel = new NotificationChannel(ConstantsAndroid.CHANNEL_ID, ConstantsAndroid.CHANNELNAME, NotificationImportance.High);

            notificationManager.CreateNotificationChannel(channel);
        }

        AndroidNotification BuildNotification(string titulo, string subTitulo, bool foregroundGPS)
        {
            // The channel id is required from Android 8; older versions use the builder without a
            // channel.
            var builder = Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.O ?
                new AndroidNotification.Builder(this, ConstantsAndroid.CHANNEL_ID) : new AndroidNotification.Builder(this);

            // foregroundGPS decides where a tap leads: the location settings screen when true,
            // MainActivity otherwise.
            return builder
                        .SetContentTitle(titulo)
                        .SetContentText(subTitulo)
                        .SetSmallIcon(Resource.Mipmap.laranja)
                        .SetColor(AndroidX.Core.Content.ContextCompat.GetColor(this, Resource.Color.pcraccent500))
                        .SetContentIntent(foregroundGPS ? BuildIntentToGPSConfig() : BuildIntentToShowMainActivity())
                        .SetOngoing(true)
                        .SetWhen(0)
                        .Build();
        }

        /// <summary>
        /// Built with NotificationCompat so the Yes and No actions can be attached. Max priority
        /// applies before Android 8; from 8 on, the High-importance channel plays that role.
        /// </summary>
        void RegisterForegroundServiceAceitaPCR(string titulo, string subtitulo)
        {
            try
            {
                AndroidX.Core.App.NotificationCompat.Builder notificationBuilder;

                if (Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.O)
                {
                    NotificationManager notificationManager = (NotificationManager)this.GetSystemService(Context.NotificationService);

                    NotificationChannel channel = new NotificationChannel(ConstantsAndroid.CHANNEL_ID, ConstantsAndroid.CHANNELNAME, NotificationImportance.High);
                    notificationManager.CreateNotificationChannel(channel);

                    notificationBuilder = new AndroidX.Core.App.NotificationCompat.Builder(this, ConstantsAndroid.CHANNEL_ID);
                }
                else
                {
                    notificationBuilder = new AndroidX.Core.App.NotificationCompat.Builder(this);
                }

                var notification = notificationBuilder.SetContentTitle(titulo)
                    .SetContentText(subtitulo)
                    .SetSmallIcon(Resource.Mipmap.laranja)
                    .SetColor(AndroidX.Core.Content.ContextCompat.GetColor(this, Resource.Color.pcraccent500))
                    .SetContentIntent(BuildIntentToShowMainActivity())
                    .SetOngoing(true)
                    .AddAction(BuildSimAction())
                    .AddAction(BuildNaoAction())
                    .SetPriority((int)NotificationPriority.Max)
                    .SetWhen(0)
                    .Build();

                StartForeground(ConstantsAndroid.SERVICE_RUNNING_NOTIFICATION_ID, notification);

                Android.Util.Log.Info(TAG, "Inicio notificação Inicioa Foreground Aceita PCR");
            }
            catch (Exception ex)
            {
                // Errors are only tracked, so ProcessaPushPCR still starts the alarm and timers
                // even if this notification failed.
                Crashes.TrackError(ex);
            }
        }
        PendingIntent BuildIntentToShowMainActivity()
        {
            var notificationIntent = new Intent(this, typeof(MainActivity));
            notificationIntent.SetAction(ConstantsAndroid.ACTION_MAIN_ACTIVITY);
            notificationIntent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTask);
            notificationIntent.PutExtra(ConstantsAndroid.SERVICE_STARTED_KEY, true);

            // From Android 12 a mutability flag is mandatory, and OneShot lets each PendingIntent
            // fire once. All activity PendingIntents here use request code 0 and are told apart by
            // their intent action.
            return PendingIntent.GetActivity(this, 0, notificationIntent,
                Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.S ?
                PendingIntentFlags.Mutable | PendingIntentFlags.OneShot : PendingIntentFlags.OneShot);
        }

        PendingIntent BuildIntentToGPSConfig()
        {
            var notificationIntent = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
            return PendingIntent.GetActivity(this, 0, notificationIntent,
                Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.S ?
                PendingIntentFlags.Mutable | PendingIntentFlags.OneShot : PendingIntentFlags.OneShot);
        }

        AndroidX.Core.App.NotificationCompat.Action BuildSimAction()
        {
            // Yes opens MainActivity with ACTION_SIM_TIMER as a true extra, not as the action, so
            // reacting to it is left to the activity.
            var notificationIntent = new Intent(this, typeof(MainActivity));
            notificationIntent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTask);
            notificationIntent.PutExtra(ConstantsAndroid.ACTION_SIM_TIMER, true);


            var pendingIntent = PendingIntent.GetActivity(this, 0, notificationIntent,
                Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.S ?
                PendingIntentFlags.Mutable | PendingIntentFlags.OneShot : PendingIntentFlags.OneShot);

            return new AndroidX.Core.App.NotificationCompat.Action.Builder(Resource.Mipmap.success, GetText(Resource.String.action_yes), pendingIntent).Build();
        }

        AndroidX.Core.App.NotificationCompat.Action BuildNaoAction()
        {
            // No goes straight back to this service as ACTION_NAO_SERVICE and is handled by
            // HandleNaoService without opening any screen.
            var notificationIntent = new Intent(this, this.GetType());
            notificationIntent.SetAction(ConstantsAndroid.ACTION_NAO_SERVICE);

            var pendingIntent = PendingIntent.GetService(this, 0, notificationIntent,
                Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.S ?
                PendingIntentFlags.Mutable | PendingIntentFlags.OneShot : PendingIntentFlags.OneShot);

            return new AndroidX.Core.App.NotificationCompat.Action.Builder(Resource.Mipmap.close, GetText(Resource.String.action_no), pendingIntent).Build();
        }

        private void InicializaTimer()
        {
            if (timerDesligaSom == null)
            {
                // At 30000 ms, the alarm plays at most 30 seconds unless answered first. The timer
                // repeats by default, so its handler stops it after the first tick.
                timerDesligaSom = new System.Timers.Timer(30000);
                timerDesligaSom.Elapsed += TimerElapsed;
            }

            timerDesligaSom.Start();

        }

        private void InicializaTimerSimNao(int tempoExpiraPcr)
        {
            if (timerSimNao == null)
            {
                timerSimNao = new System.Timers.Timer(tempoExpiraPcr);
                timerSimNao.Elapsed += TimerElapsedSimNao;
            }

            // The interval is set again each time because the timer is reused and each push
            // carries its own expiry.
            timerSimNao.Interval = tempoExpiraPcr;
            timerSimNao.Start();

        }
        /// <summary>
        /// Elapsed runs on a thread-pool thread, not the main looper. Expiry with no answer clears
        /// the push, restores the active notification and ends the PCR state.
        /// </summary>
        private void TimerElapsedSimNao(Object sender, System.Timers.ElapsedEventArgs e)
        {
            StubPushNotifications.LimparDadosNotificacao();
            RegisterForegroundService("True PCR", "Voluntário Ativo");
            StubPushNotifications.estouEmPCRNotificacao = false;
            timerSimNao.Stop();
        }

        private void TimerElapsed(Object sender, System.Timers.ElapsedEventArgs e)
        {
            MediaPlayers.DesligaAlarmeAtendePCR();
            timerDesligaSom.Stop();
        }

        /// <summary>
        /// Removing the callbacks ends the polling loop, and stopping the timers keeps them from
        /// firing after the service is gone.
        /// </summary>
        public override void OnDestroy()
        {
            handler?.RemoveCallbacks(runnable);
            timerDesligaSom?.Stop();
            timerSimNao?.Stop();
            base.OnDestroy();
        }
    }
}
