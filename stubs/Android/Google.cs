// Stand-in for the Android platform: Google Play services (Tasks, Maps, fused location), Firebase
// (messaging, instance id, installations) and Material's Snackbar. Tokens, ids and topic subscriptions
// are kept by the device; pushes reach the app's [Service] with the MESSAGING_EVENT filter.
using Android;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.Gms.Tasks
{
    /// <summary>A platform task; awaiting it (Android.Gms.Extensions) gives its result.</summary>
    public class Task : Java.Lang.Object
    {
        internal readonly System.Threading.Tasks.Task<Java.Lang.Object> Inner;
        Task(System.Threading.Tasks.Task<Java.Lang.Object> inner) => Inner = inner;
        internal static Task Done(string value) => new(System.Threading.Tasks.Task.FromResult<Java.Lang.Object>(new Text(value)));
        public bool IsComplete => Inner.IsCompleted;
        public Java.Lang.Object Result => Inner.Result;

        sealed class Text(string value) : Java.Lang.Object { public override string ToString() => value; }
    }
}

namespace Android.Gms.Extensions
{
    public static class TasksExtensions
    {
        public static System.Runtime.CompilerServices.TaskAwaiter<Java.Lang.Object> GetAwaiter(this Android.Gms.Tasks.Task task) => task.Inner.GetAwaiter();
    }
}

namespace Android.Gms.Common.Apis { public class ApiException : Exception { } }

namespace Android.Gms.Location
{
    /// <summary>The device has no fused provider: requests are accepted and no result follows.</summary>
    public class FusedLocationProviderClient : Java.Lang.Object
    {
        public System.Threading.Tasks.Task RequestLocationUpdatesAsync(LocationRequest request, LocationCallback callback) => System.Threading.Tasks.Task.CompletedTask;
        public System.Threading.Tasks.Task RemoveLocationUpdatesAsync(LocationCallback callback) => System.Threading.Tasks.Task.CompletedTask;
    }

    public static class LocationServices
    {
        public static FusedLocationProviderClient GetFusedLocationProviderClient(Context context) => new();
    }
    public class LocationAvailability : Java.Lang.Object { }
    public class LocationResult : Java.Lang.Object { public IList<Android.Locations.Location> Locations { get; } = new List<Android.Locations.Location>(); }

    public class LocationCallback : Java.Lang.Object
    {
        public virtual void OnLocationAvailability(LocationAvailability locationAvailability) { }
        public virtual void OnLocationResult(LocationResult result) { }
    }

    public class LocationRequest : Java.Lang.Object
    {
        public LocationRequest SetPriority(int priority) => this;
        public LocationRequest SetInterval(long millis) => this;
        public LocationRequest SetFastestInterval(long millis) => this;
    }
}

namespace Android.Gms.Maps
{
    using Android.Gms.Maps.Model;

    public interface IOnMapReadyCallback { void OnMapReady(GoogleMap googleMap); }

    public class UiSettings : Java.Lang.Object
    {
        public bool MapToolbarEnabled { get; set; }
        public bool TiltGesturesEnabled { get; set; }
        public bool ZoomControlsEnabled { get; set; }
    }

    /// <summary>Records the camera and the markers.</summary>
    public class GoogleMap : Java.Lang.Object
    {
        public const int MapTypeNormal = 1;
        readonly List<LatLng> markers = new();
        LatLng target;
        float zoom;

        public UiSettings UiSettings { get; } = new();
        public int MapType { get; set; }
        public void MoveCamera(CameraUpdate update) => (target, zoom) = (update.Target, update.Zoom);
        public Marker AddMarker(MarkerOptions options) { markers.Add(options.Position); return new Marker(); }
        internal string Describe() => $"camera {target?.ToString() ?? "none"} zoom {zoom:0.##} markers [{string.Join("; ", markers)}]";
    }

    public class CameraUpdate : Java.Lang.Object
    {
        internal LatLng Target;
        internal float Zoom;
    }

    public static class CameraUpdateFactory
    {
        public static CameraUpdate NewLatLngZoom(LatLng latLng, float zoom) => new() { Target = latLng, Zoom = zoom };
    }

    /// <summary>Its view shows the map; GetMapAsync answers on the main thread.</summary>
    public class MapFragment : Fragment
    {
        readonly GoogleMap map = new();
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => new MapHost(Activity, map);
        public void GetMapAsync(IOnMapReadyCallback callback) => Device.Current.Looper.Post(() => callback.OnMapReady(map), 0);
    }

    internal sealed class MapHost(Context context, GoogleMap map) : View(context)
    {
        internal GoogleMap Map => map;
    }
}

namespace Android.Gms.Maps.Model
{
    public class LatLng(double latitude, double longitude) : Java.Lang.Object
    {
        public double Latitude => latitude;
        public double Longitude => longitude;
        public override string ToString() => FormattableString.Invariant($"{latitude},{longitude}");
    }

    public class MarkerOptions : Java.Lang.Object
    {
        internal LatLng Position;
        public MarkerOptions SetPosition(LatLng latlng) { Position = latlng; return this; }
    }

    public class Marker : Java.Lang.Object { }
}

namespace Firebase
{
    public sealed class FirebaseApp : Java.Lang.Object
    {
        static readonly FirebaseApp app = new();
        public static FirebaseApp InitializeApp(Context context) => app;
    }
}

namespace Firebase.Messaging
{
    public sealed class FirebaseMessaging : Java.Lang.Object
    {
        public static FirebaseMessaging Instance { get; } = new();
        /// <summary>
        /// The task completes at once with the device's token, even while the net command has
        /// turned the network off. The real call completes later and needs the network to obtain a
        /// token.
        /// </summary>
        public Android.Gms.Tasks.Task GetToken() => Android.Gms.Tasks.Task.Done(Device.Current.Token);
        /// <summary>
        /// Any topic string is stored at once. The real call rejects names outside its allowed
        /// pattern and completes only after the server answers.
        /// </summary>
        public Android.Gms.Tasks.Task SubscribeToTopic(string topic) { Device.Current.Subscribe(topic, true); return Android.Gms.Tasks.Task.Done(null); }
        public Android.Gms.Tasks.Task UnsubscribeFromTopic(string topic) { Device.Current.Subscribe(topic, false); return Android.Gms.Tasks.Task.Done(null); }
    }

    public class FirebaseMessagingService : Service
    {
        public override IBinder OnBind(Intent intent) => null;
        public virtual void OnMessageReceived(RemoteMessage message) { }
    }

    public sealed class RemoteMessage : Java.Lang.Object
    {
        internal RemoteMessage(IDictionary<string, string> data, string from) { Data = data; From = from; }
        public IDictionary<string, string> Data { get; }
        public string From { get; }
    }
}

namespace Firebase.Iid
{
    public sealed class FirebaseInstanceId : Java.Lang.Object
    {
        public static FirebaseInstanceId Instance { get; } = new();
        public string Token => Device.Current.Token;
    }

    public class FirebaseInstanceIdService : Service
    {
        public override IBinder OnBind(Intent intent) => null;
        public virtual void OnTokenRefresh() { }
    }
}

namespace Firebase.Installations
{
    public sealed class FirebaseInstallations : Java.Lang.Object
    {
        public static FirebaseInstallations Instance { get; } = new();
        public Android.Gms.Tasks.Task GetId() => Android.Gms.Tasks.Task.Done(Device.Current.Store.Fid);
    }
}

namespace Google.Android.Material.Snackbar
{
    /// <summary>
    /// Dismiss does nothing here, and nothing of a snackbar appears on the screen. A real Snackbar
    /// hides itself when dismissed.
    /// </summary>
    public class Snackbar : Java.Lang.Object { public void Dismiss() { } }
}
