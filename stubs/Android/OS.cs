// Stand-in for the Android platform: the OS layer (Android.OS looper, handler, bundle and build values,
// Android.Util.Log, Android.Runtime, Android.Provider.Settings, Android.Net.Uri, Android.Graphics.Color,
// Android.Manifest, Android.Resource). Types the app only names in a using get one placeholder each.
namespace Android.OS
{
    public interface IBinder { }
    internal sealed class Binder : Java.Lang.Object, IBinder { }

    /// <summary>Key/value state; values are kept as given.</summary>
    public class Bundle : Java.Lang.Object
    {
        internal readonly Dictionary<string, object> Map;
        public Bundle() => Map = new();
        internal Bundle(Dictionary<string, object> map) => Map = new(map);
        public bool ContainsKey(string key) => Map.ContainsKey(key);
        public bool GetBoolean(string key, bool defaultValue = false) => Map.TryGetValue(key, out var v) && v is bool b ? b : defaultValue;
        public int GetInt(string key, int defaultValue = 0) => Map.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public string GetString(string key) => Map.TryGetValue(key, out var v) ? v as string : null;
        public void PutBoolean(string key, bool value) => Map[key] = value;
        public void PutInt(string key, int value) => Map[key] = value;
        public void PutString(string key, string value) => Map[key] = value;
    }

    /// <summary>The device's main thread: runs posted work in due order; Post and PostDelayed queue to it.</summary>
    public sealed class Looper
    {
        readonly List<(long Due, long Seq, Action Work)> queue = new();
        readonly Thread thread;
        long seq;
        bool busy, stopped;

        internal Looper()
        {
            thread = new Thread(Loop) { IsBackground = true, Name = "main" };
            thread.Start();
        }

        public static Looper MainLooper => Device.Current.Looper;
        public static Looper MyLooper() => Device.Current?.Looper is { OnThread: true } l ? l : null;
        internal bool OnThread => Thread.CurrentThread == thread;
        static long Now => Environment.TickCount64;

        internal void Post(Action work, long delayMillis)
        {
            lock (queue) { if (!stopped) queue.Add((Now + Math.Max(0, delayMillis), seq++, work)); Monitor.PulseAll(queue); }
        }

        internal void Remove(Action work) { lock (queue) queue.RemoveAll(q => q.Work == work); }

        internal void Quit() { lock (queue) { stopped = true; queue.Clear(); Monitor.PulseAll(queue); } }

        /// <summary>No work running and none due now.</summary>
        internal bool Idle { get { lock (queue) return stopped || !busy && !queue.Any(q => q.Due <= Now); } }

        void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(new LooperContext(this));
            while (true)
            {
                Action work;
                lock (queue)
                {
                    busy = false;
                    while (true)
                    {
                        if (stopped) return;
                        var next = queue.Count == 0 ? default : queue.MinBy(q => (q.Due, q.Seq));
                        if (queue.Count > 0 && next.Due <= Now) { queue.Remove(next); work = next.Work; busy = true; break; }
                        Monitor.Wait(queue, queue.Count == 0 ? -1 : (int)(next.Due - Now));
                    }
                }
                try { work(); } catch (Exception e) { Device.Current?.Crash(e); }
            }
        }

        /// <summary>Runs f on this thread and returns its result (at once when called on it).</summary>
        internal T Invoke<T>(Func<T> f)
        {
            if (OnThread) return f();
            lock (queue) if (stopped) throw new InvalidOperationException("the device is stopped");
            var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            Post(() => { try { done.SetResult(f()); } catch (Exception e) { done.SetException(e); } }, 0);
            return done.Task.GetAwaiter().GetResult();
        }

        /// <summary>Await continuations started on the main thread come back to it, as on Android.</summary>
        sealed class LooperContext(Looper looper) : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => looper.Post(() => d(state), 0);
            public override void Send(SendOrPostCallback d, object state) => looper.Invoke(() => { d(state); return 0; });
            public override SynchronizationContext CreateCopy() => this;
        }
    }

    public class Handler : Java.Lang.Object
    {
        readonly Looper looper;
        public Handler() : this(Looper.MyLooper() ?? Looper.MainLooper) { }
        public Handler(Looper looper) => this.looper = looper;
        /// <summary>
        /// Post and PostDelayed always return true here, even after the looper has quit and the
        /// work is dropped, whereas Android returns false when the looper is exiting.
        /// </summary>
        public bool Post(Action action) { looper.Post(action, 0); return true; }
        public bool PostDelayed(Action action, long delayMillis) { looper.Post(action, delayMillis); return true; }
        public void RemoveCallbacks(Action action) => looper.Remove(action);
    }

    public enum BuildVersionCodes { M = 23, O = 26, P = 28, Q = 29, R = 30, S = 31, Tiramisu = 33 }

    public static class Build
    {
        public const string Unknown = "unknown";
        /// <summary>
        /// This is always "unknown" here, even when SdkInt is set below O, where Android would
        /// report the hardware serial.
        /// </summary>
        public static string Serial => Unknown;
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt { get; internal set; } = BuildVersionCodes.Tiramisu;
            /// <summary>
            /// A level missing from the switch, such as 24, reports "13" here rather than its own
            /// release name.
            /// </summary>
            public static string Release => SdkInt switch
            {
                BuildVersionCodes.M => "6.0", BuildVersionCodes.O => "8.0", BuildVersionCodes.P => "9", BuildVersionCodes.Q => "10",
                BuildVersionCodes.R => "11", BuildVersionCodes.S => "12", _ => "13"
            };
        }
    }
}

namespace Android.Util
{
    /// <summary>Writes into the device's log (and standard error when the device is verbose).</summary>
    public static class Log
    {
        /// <summary>
        /// Each level always returns 0 here, while Android's Log methods return the number of bytes
        /// written.
        /// </summary>
        static int Write(string level, string tag, string msg) { Device.Current?.AddLog($"{level}/{tag}: {msg}"); return 0; }
        public static int Debug(string tag, string msg) => Write("D", tag, msg);
        public static int Info(string tag, string msg) => Write("I", tag, msg);
        public static int Warn(string tag, string msg) => Write("W", tag, msg);
        public static int Error(string tag, string msg) => Write("E", tag, msg);
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute { }
    public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }
}

namespace Android.Provider
{
    public static class Settings
    {
        public const string ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS";
        public static class Secure
        {
            public const string AndroidId = "android_id";
            /// <summary>The device's ANDROID_ID: a random id kept in its data folder.</summary>
            public static string GetString(Android.Content.ContentResolver resolver, string name) => name == AndroidId ? Device.Current.Store.AndroidId : null;
        }
    }
}

namespace Android.Net
{
    public sealed class Uri : Java.Lang.Object
    {
        readonly string text;
        Uri(string text) => this.text = text;
        public static Uri Parse(string uriString) => new(uriString);
        public override string ToString() => text;
    }
}

namespace Android.Graphics
{
    public readonly struct Color(int argb)
    {
        public int ToArgb() => argb;
        public static Color Red => new(unchecked((int)0xFFFF0000));
        public static Color White => new(-1);
    }
}

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
            public const string CallPhone = "android.permission.CALL_PHONE";
            public const string PostNotifications = "android.permission.POST_NOTIFICATIONS";
        }
    }

    /// <summary>The framework's own resources (android.R).</summary>
    public static class Resource
    {
        public static class Id { public const int Message = 16908299; }
    }
}

namespace Android.Telephony { public class TelephonyManager : Java.Lang.Object { } }
namespace Android.Nfc { public class NfcAdapter : Java.Lang.Object { } }
namespace Android.Webkit { public class CookieManager : Java.Lang.Object { } }
