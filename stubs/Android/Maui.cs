// Stand-in for the Android platform: MAUI's Android-only MauiApplication, and the network state of the
// device given to MAUI Essentials' Connectivity (whose net10.0 build has none of its own).
using Microsoft.Maui.Networking;

namespace Microsoft.Maui
{
    /// <summary>The app's Android application: OnCreate builds the MAUI app.</summary>
    public abstract class MauiApplication : global::Android.App.Application
    {
        protected MauiApplication(IntPtr handle, global::Android.Runtime.JniHandleOwnership ownership) { }
        public static MauiApplication Current { get; private set; }
        public IServiceProvider Services { get; private set; }
        protected abstract Hosting.MauiApp CreateMauiApp();

        public override void OnCreate()
        {
            Current = this;
            Services = CreateMauiApp().Services;
            base.OnCreate();
        }
    }
}

namespace Android
{
    /// <summary>Reads the current device's network switch.</summary>
    internal sealed class Connection : IConnectivity
    {
        static bool On => Device.Current?.NetOn != false;
        public IEnumerable<ConnectionProfile> ConnectionProfiles => On ? [ConnectionProfile.WiFi] : [];
        public NetworkAccess NetworkAccess => On ? NetworkAccess.Internet : NetworkAccess.None;
        public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;
        internal void Changed() => ConnectivityChanged?.Invoke(this, new ConnectivityChangedEventArgs(NetworkAccess, ConnectionProfiles));
    }
}
