/*
 * A service declared with the location foreground type that passes position fixes and provider
 * on/off changes to the rest of the app. On start it picks one of two backends by OS release
 * string: the Google Play fused client on release "7.1.1", and the platform LocationManager
 * everywhere else. OnDestroy repeats the same test so the matching teardown runs. Fixes leave as
 * "GPS_UPDATE" intents carrying tipo 1 plus latitude and longitude, and provider changes leave as
 * the same action carrying an ativo flag. IsStarted, the SituacaoGPS event and the GPS check are
 * static, so callers use them without binding; OnBind returns null.
 */
using Android.App;
using Android.Content;
using Android.Locations;
using Android.OS;
using Android.Runtime;
using AndroidX.LocalBroadcastManager.Content;
using Microsoft.AppCenter.Crashes;
using System;


namespace PCRDroid.Services
{

    /// <summary>
    /// Not exported, so only this app can start it; DirectBootAware lets it run before the user
    /// first unlocks the device after boot.
    /// </summary>
    [Service(DirectBootAware = true,  ForegroundServiceType = Android.Content.PM.ForegroundService.Location, Enabled = true, Exported = false)]
    public class GPSServico : Android.App.Service, ILocationListener
    {
        string locationProvider;
        LocationManager locMgr;
        Android.Gms.Location.FusedLocationProviderClient fusedLocationProviderClient;
        FusedLocationProviderCallback fusedLocationCallback;
        /// <summary>
        /// Set true only after a backend has finished registering and set false on teardown; being
        /// static, it reflects the last instance in the process.
        /// </summary>
        public static bool IsStarted = false;
        /// <summary>
        /// Static event: handlers stay referenced for the life of the process, so subscribers must
        /// detach themselves when they go away.
        /// </summary>
        public static event EventHandler<SituacaoGPSEventArgs> SituacaoGPS;

        public static bool Erro = false;
        public static string ErroMensagem = String.Empty;
        private static readonly string TAG = typeof(PCRService).FullName;

        // 100.....GPS_PROVIDER uses satellites to locate a device and is therefore considered the highest accuacy.
        const int MAXLOTE = 100, MAXLEITURAS = 3000;

        // 1000, è a média de tempo para coleta do GPSS (está aprementem setado)
        const long INTERVAL_GPS = 1000;

        public override void OnCreate()
        {
            base.OnCreate();
            Android.Util.Log.Info(TAG, "CREATE: Iniciando o serviço GPS.");
        }

        public override Android.App.StartCommandResult OnStartCommand(Android.Content.Intent intent, StartCommandFlags flags, int startId)
        {
            try
            {
                Android.Util.Log.Info(TAG, "LEVANTA SERVIÇO  GPS");

                if (Android.OS.Build.VERSION.Release == "7.1.1")
                {
                    // LigaFusedLocationProvider is async void, so this call returns before the
                    // fused requests are registered, and its errors are caught inside it rather
                    // than here.
                    LigaFusedLocationProvider();
                }
                else
                {
                    LigaDefaultLocationProvider();
                }

                Android.Util.Log.Info(TAG, "LEVANTA SERVIÇO  GPS FINAL");

                // Sticky in both paths, so the system recreates the service after killing it, even
                // when registration failed.
                return StartCommandResult.Sticky;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                Android.Util.Log.Error(TAG, ex.Message);
            }
            return StartCommandResult.Sticky;
        }

        public override void OnDestroy()
        {
            // Must mirror the test in OnStartCommand; otherwise the teardown for a backend that
            // was never started would run.
            if (Android.OS.Build.VERSION.Release == "7.1.1")
            {
                DesligaFusedLocationProvider();
            }
            else
            {
                DesligaDefaultLocationProvider();
            }

            base.OnDestroy();
        }

        public override IBinder OnBind(Android.Content.Intent intent)
        {
            return null;
        }

        public void OnLocationChanged(Android.Locations.Location location)
        {
        }

        /// <summary>
        /// Reports the current GPS state on demand without an instance, which is why the sender is
        /// the type object. With no subscribers, nothing happens.
        /// </summary>
        public static void VerificarGPSEDispararEvento()
        {
            // Ativo
            if (GPSEstaAtivo())
            {
                SituacaoGPS?.Invoke(typeof(GPSServico), new SituacaoGPSEventArgs { StatusGPS = StatusGPS.Ligado });
                return;
            }

            // Desligado
            SituacaoGPS?.Invoke(typeof(GPSServico), new SituacaoGPSEventArgs { StatusGPS = StatusGPS.Desligado });

        }

        public static bool GPSEstaAtivo()
        {
            // Uses the application context, so any caller can use it; it checks only the GPS
            // provider, not network location.
            var locationManager = (LocationManager)Android.App.Application.Context.GetSystemService(Context.LocationService);
            return locationManager.IsProviderEnabled(LocationManager.GpsProvider);
        }

        public void OnProviderDisabled(string provider)
        {
            // The platform names the satellite provider "gps", so after ToUpper the event fires
            // only for that provider, while the broadcast below goes out for every provider,
            // network included.
            if (provider.ToUpper() == "GPS")
            {
                SituacaoGPS?.Invoke(this, new SituacaoGPSEventArgs { StatusGPS = StatusGPS.Desligado });
            }

            this.SendBroadCastGPSStatus(false);
        }

        public void OnProviderEnabled(string provider)
        {
            if (provider.ToUpper() == "GPS")
            {
                SituacaoGPS?.Invoke(this, new SituacaoGPSEventArgs { StatusGPS = StatusGPS.Ligado });
            }

            this.SendBroadCastGPSStatus(true);
        }

        /// <summary>
        /// Only writes the shared flag in ConstantsAndroid; availability changes produce no event
        /// or broadcast.
        /// </summary>
        public void OnStatusChanged(string provider, [GeneratedEnum] Availability status, Bundle extras)
        {
            if (status == Availability.Available)
            {
                ConstantsAndroid.statusGPS = true;
            }
            else
            {
                ConstantsAndroid.statusGPS = false;
            }
        }


        public class SituacaoGPSEventArgs : EventArgs
        {
            public StatusGPS StatusGPS;
        }

        public enum StatusGPS
        {
            Ligado,
            Desligado
        }

        private void LigaDefaultLocationProvider()
        {
            Android.Util.Log.Info(TAG, "LigaDefaultLocationProvider");
            locMgr = this.GetSystemService(Context.LocationService) as LocationManager;

            // Coarse accuracy with no power limit lets GetBestProvider choose a network provider
            // when it is the best enabled one. With enabledOnly true, it yields null or empty when
            // nothing is enabled, and the check below skips that case.
            Criteria c = new Criteria();
            c.Accuracy = Accuracy.Coarse;
            c.PowerRequirement = Power.NoRequirement;

            locationProvider = locMgr.GetBestProvider(c, true);

            if (!string.IsNullOrEmpty(locationProvider))
            {
                locMgr.RequestLocationUpdates(locationProvider, INTERVAL_GPS, 0, this);
            }

            // GPS and network are also requested with zero time and zero distance, so they report
            // as often as they produce fixes, on top of the best provider's one-second schedule;
            // this same listener receives all of them.
            locMgr.RequestLocationUpdates(LocationManager.GpsProvider, 0, 0, this);
            locMgr.RequestLocationUpdates(LocationManager.NetworkProvider, 0, 0, this);


            // The passive provider's last known fix is broadcast at once so receivers have a
            // position before any new fix arrives; it is null when none is cached.
            Android.Locations.Location l = locMgr.GetLastKnownLocation(LocationManager.PassiveProvider);
            if (l != null)
            {
                SendBroadCastGPS(l);
            }
            IsStarted = true;
        }

        async void LigaFusedLocationProvider()
        {
            try
            {
                Android.Util.Log.Error(TAG, "LigaFusedLocationProvider inicio");

                var locationRequest = new Android.Gms.Location.LocationRequest();
                // The constant 100 is reused here as the request priority, which in the fused
                // location API is the high-accuracy level.
                locationRequest.SetPriority(MAXLOTE);
                // Interval and fastest interval are both 1000 ms, so fixes arrive about once a
                // second and never faster.
                locationRequest.SetInterval(INTERVAL_GPS);
                locationRequest.SetFastestInterval(INTERVAL_GPS);

                // The callback keeps this service so it can reach the private broadcast method,
                // and it stays in the field so teardown can remove the same callback.
                fusedLocationCallback = new FusedLocationProviderCallback(this);
                fusedLocationProviderClient = Android.Gms.Location.LocationServices.GetFusedLocationProviderClient(this);
                await fusedLocationProviderClient.RequestLocationUpdatesAsync(locationRequest, fusedLocationCallback);

                // A one-off MAUI geolocation request supplies an immediate position, broadcast
                // through the MAUI Location overload.
                var local = await Microsoft.Maui.Devices.Sensors.Geolocation.GetLocationAsync();

                if (local != null)
                {
                    SendBroadCastGPS(local);
                }

                // Reached only when both awaits succeeded; any failure leaves IsStarted false and
                // is only tracked and logged.
                IsStarted = true;

                Android.Util.Log.Error("PCR", "LigaFusedLocationProvider final");
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                Android.Util.Log.Error(TAG, "LigaFusedLocationProvider " + ex.Message);
            }
        }

        async void DesligaFusedLocationProvider()
        {
            fusedLocationProviderClient?.RemoveLocationUpdatesAsync(fusedLocationCallback);
            fusedLocationProviderClient?.Dispose();
            fusedLocationCallback.Dispose();
            IsStarted = false;
        }

        void DesligaDefaultLocationProvider()
        {
            locMgr.RemoveUpdates(this);
            locMgr.Dispose();
            IsStarted = false;
        }

        void SendBroadCastGPS(Microsoft.Maui.Devices.Sensors.Location myLocation)
        {
            // Same payload as the Android Location overload: tipo 1 marks a position message, and
            // latitude and longitude are doubles.
            var intent = new Intent("GPS_UPDATE");
            intent.PutExtra("tipo", 1);
            intent.PutExtra("latitude", myLocation.Latitude);
            intent.PutExtra("longitude", myLocation.Longitude);
            // SetPackage limits the global broadcast to this app's receivers. The same intent is
            // then also sent through LocalBroadcastManager, so receivers registered either way get
            // each fix.
            intent.SetPackage(PackageName);

            this.SendBroadcast(intent);

            LocalBroadcastManager.GetInstance(this).SendBroadcast(intent);
        }

        void SendBroadCastGPS(Android.Locations.Location myLocation)
        {

            // Runs from location callbacks; a failure here is tracked and logged instead of
            // propagating into the caller.
            try
            {
                Android.Util.Log.Info(TAG, "load SendBroadCastGPS");

                var intent = new Intent("GPS_UPDATE");
                intent.PutExtra("tipo", 1);
                intent.PutExtra("latitude", myLocation.Latitude);
                intent.PutExtra("longitude", myLocation.Longitude);
                intent.SetPackage(PackageName);

                this.SendBroadcast(intent);

                LocalBroadcastManager.GetInstance(this).SendBroadcast(intent);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                Android.Util.Log.Info(TAG, "SendBroadCastGPS " + ex.Message);
            }
        }
        /// <summary>
        /// Status messages go only through LocalBroadcastManager and carry ativo instead of
        /// coordinates, with tipo 1 in both cases, so "GPS_UPDATE" receivers have to check which
        /// extras are present.
        /// </summary>
        void SendBroadCastGPSStatus(bool ativo)
        {
            var intent = new Intent("GPS_UPDATE");
            intent.PutExtra("tipo", 1);
            intent.PutExtra("ativo", ativo);

            LocalBroadcastManager.GetInstance(this).SendBroadcast(intent);
        }

        public class FusedLocationProviderCallback : Android.Gms.Location.LocationCallback
        {
            private GPSServico gpsServico;
            public FusedLocationProviderCallback(GPSServico _gpsServico)
            {
                gpsServico = _gpsServico;
            }

            public override void OnLocationAvailability(Android.Gms.Location.LocationAvailability locationAvailability)
            {
            }

            public override void OnLocationResult(Android.Gms.Location.LocationResult result)
            {
                try
                {
                    // Only the first fix of a batch is broadcast; a null or empty batch sends
                    // nothing.
                    if (result.Locations != null && result.Locations.Count > 0)
                    {
                        gpsServico.SendBroadCastGPS(result.Locations[0]);
                    }
                }
                catch (Exception ex)
                {
                    Crashes.TrackError(ex);
                    // After tracking, the error is thrown again, wrapped with the full original
                    // text, so it reaches the callback's caller.
                    throw new Exception(string.Format("OnLocationResult {0}{1}", ex.ToString(), Environment.NewLine));
                }
            }
        }


    }
}
