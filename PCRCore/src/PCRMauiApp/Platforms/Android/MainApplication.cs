using Android.App;
using Android.Runtime;
using Microsoft.Maui;

namespace PCRMauiApp.Platforms.Android
{
    /// <summary>
    /// The app's start on Android: builds the MAUI app before the launcher activity runs.
    /// </summary>
    [Application]
    public class MainApplication : MauiApplication
    {
        public MainApplication(IntPtr handle, JniHandleOwnership ownership) : base(handle, ownership)
        {
        }

        protected override MauiApp CreateMauiApp() => MauiProgram.CreateMauiApp();
    }
}
