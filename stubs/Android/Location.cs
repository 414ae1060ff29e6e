// Stand-in for the Android platform: Android.Locations (location manager with the device's position and
// GPS switch) and Android.Media (media player, ringtones; the device records whether sound is playing).
using Android.Content;
using Android.OS;

namespace Android.Locations
{
    public enum Accuracy { NoRequirement = 0, Fine = 1, Coarse = 2 }
    public enum Power { NoRequirement = 0, Low = 1, Medium = 2, High = 3 }
    public enum Availability { OutOfService = 0, TemporarilyUnavailable = 1, Available = 2 }

    public class Location(string provider) : Java.Lang.Object
    {
        public string Provider => provider;
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public long Time { get; set; }
    }

    public class Criteria : Java.Lang.Object
    {
        public Accuracy Accuracy { get; set; }
        public Power PowerRequirement { get; set; }
    }

    public interface ILocationListener
    {
        void OnLocationChanged(Location location);
        void OnProviderDisabled(string provider) { }
        void OnProviderEnabled(string provider) { }
        void OnStatusChanged(string provider, [Android.Runtime.GeneratedEnum] Availability status, Bundle extras) { }
    }

    /// <summary>Listeners hear the device's GPS switch and new positions on the main thread.</summary>
    public class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps", NetworkProvider = "network", PassiveProvider = "passive";
        static Device D => Device.Current;

        public bool IsProviderEnabled(string provider) => provider == PassiveProvider || D.GpsOn;
        /// <summary>
        /// Criteria is ignored here: the answer is always gps, or null when enabledOnly is set and
        /// the device's GPS switch is off, whereas Android chooses among its providers by the
        /// criteria.
        /// </summary>
        public string GetBestProvider(Criteria criteria, bool enabledOnly) => !enabledOnly || D.GpsOn ? GpsProvider : null;
        public Location GetLastKnownLocation(string provider) => D.LastLocation(provider);

        /// <summary>
        /// minTime and minDistance are ignored here, while Android uses them to space out updates.
        /// </summary>
        public void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener)
        {
            lock (D.LocationListeners) if (!D.LocationListeners.Contains(listener)) D.LocationListeners.Add(listener);
        }

        public void RemoveUpdates(ILocationListener listener) { lock (D.LocationListeners) D.LocationListeners.Remove(listener); }
    }
}

namespace Android.Media
{
    public class MediaPlayer : Java.Lang.Object
    {
        public bool Looping { get; set; }
        public bool IsPlaying => Device.Current.Playing(this, null);
        public void SetDataSource(Context context, Android.Net.Uri uri) { }
        public void Prepare() { }
        public void Start() => Device.Current.Playing(this, true);
        public void Stop() => Device.Current.Playing(this, false);
        public void Reset() => Device.Current.Playing(this, false);
        public void Release() => Device.Current.Playing(this, false);
    }

    public enum RingtoneType { Ringtone = 1, Notification = 2, Alarm = 4 }

    public static class RingtoneManager
    {
        public static Android.Net.Uri GetDefaultUri(RingtoneType type) =>
            Android.Net.Uri.Parse("content://settings/system/" + (type == RingtoneType.Alarm ? "alarm_alert" : type == RingtoneType.Notification ? "notification_sound" : "ringtone"));
    }
}
