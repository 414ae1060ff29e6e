// Stand-in for the Android platform: Android.Content (contexts, intents, broadcast receivers, shared
// preferences, dialog interfaces) and Android.Content.PM (permissions and manifest enums).
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace Android.Content
{
    /// <summary>What every context can do; the work is done by the device.</summary>
    public abstract class Context : Java.Lang.Object
    {
        public const string ActivityService = "activity", InputMethodService = "input_method",
            LocationService = "location", NotificationService = "notification";
        static Device D => Device.Current;

        public string PackageName => D.PackageName;
        public ContentResolver ContentResolver { get; } = new();
        public Context ApplicationContext => D.Application;
        public Java.Lang.Object GetSystemService(string name) => D.SystemService(name);
        public ComponentName StartService(Intent service) => D.StartService(service);
        /// <summary>
        /// This is the same as StartService here, so the stub never requires the service to call
        /// StartForeground within a time limit, as Android does.
        /// </summary>
        public ComponentName StartForegroundService(Intent service) => D.StartService(service);
        public bool StopService(Intent name) => D.StopService(name.Component);
        public void StartActivity(Intent intent) => D.StartActivity(intent);
        public void SendBroadcast(Intent intent) => D.Broadcast(intent, D.Receivers, true);
        /// <summary>
        /// This always gives null, whereas Android gives a matching sticky broadcast when there is
        /// one.
        /// </summary>
        public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) { lock (D.Receivers) D.Receivers.Add((receiver, filter, this)); return null; }
        public void UnregisterReceiver(BroadcastReceiver receiver) { lock (D.Receivers) D.Receivers.RemoveAll(r => r.R == receiver); }
        public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => D.Preferences(name);
        public Permission CheckSelfPermission(string permission) => D.Granted(permission);
        public string GetString(int resId) => D.Res.String(resId);
        public string GetText(int resId) => D.Res.String(resId);
    }

    public sealed class ContentResolver : Java.Lang.Object { }

    public sealed class ComponentName(string pkg, string cls) : Java.Lang.Object
    {
        public string PackageName => pkg;
        public string ClassName => cls;
    }

    [Flags]
    public enum ActivityFlags
    {
        ClearTask = 0x8000, ExcludeFromRecents = 0x800000, ClearTop = 0x4000000,
        NewTask = 0x10000000, SingleTop = 0x20000000, NoHistory = 0x40000000
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionBootCompleted = "android.intent.action.BOOT_COMPLETED";
        public const string ActionCall = "android.intent.action.CALL";
        public const string ActionMain = "android.intent.action.MAIN";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";
        readonly Dictionary<string, object> extras = new();
        readonly List<string> categories = new();

        public Intent() { }
        public Intent(string action) => Action = action;
        public Intent(Context packageContext, Type type) => Component = type;
        public Intent(Intent o)
        {
            (Action, Component, Data, Flags) = (o.Action, o.Component, o.Data, o.Flags);
            // Package is not copied, whereas Android's copy constructor keeps it.
            extras = new(o.extras);
            categories = new(o.categories);
        }

        public string Action { get; private set; }
        internal Type Component { get; private set; }
        public Android.Net.Uri Data { get; private set; }
        public ActivityFlags Flags { get; private set; }
        public string Package { get; private set; }
        public IList<string> Categories => categories;
        public Bundle Extras => extras.Count == 0 ? null : new Bundle(extras);

        public Intent SetAction(string action) { Action = action; return this; }
        public Intent SetPackage(string packageName) { Package = packageName; return this; }
        public Intent SetData(Android.Net.Uri data) { Data = data; return this; }
        public Intent AddCategory(string category) { categories.Add(category); return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent PutExtra(string name, bool value) { extras[name] = value; return this; }
        public Intent PutExtra(string name, int value) { extras[name] = value; return this; }
        public Intent PutExtra(string name, double value) { extras[name] = value; return this; }
        public Intent PutExtra(string name, string value) { extras[name] = value; return this; }
        public bool GetBooleanExtra(string name, bool defaultValue) => extras.TryGetValue(name, out var v) && v is bool b ? b : defaultValue;
        public int GetIntExtra(string name, int defaultValue) => extras.TryGetValue(name, out var v) && v is int i ? i : defaultValue;
        public double GetDoubleExtra(string name, double defaultValue) => extras.TryGetValue(name, out var v) && v is double d ? d : defaultValue;
        public string GetStringExtra(string name) => extras.TryGetValue(name, out var v) ? v as string : null;
        public override string ToString() => (Action ?? Component?.Name) + (Data == null ? "" : " " + Data);
    }

    public class IntentFilter : Java.Lang.Object
    {
        public IntentFilter() { }
        public IntentFilter(string action) => Actions.Add(action);
        internal List<string> Actions { get; } = new();
        public void AddAction(string action) => Actions.Add(action);
        public int Priority { get; set; }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool DirectBootAware { get; set; }
        public bool Enabled { get; set; }
        public bool Exported { get; set; }
        public string Label { get; set; }
        public string Name { get; set; }
    }

    public enum FileCreationMode { Private = 0 }

    public interface ISharedPreferences
    {
        bool Contains(string key);
        string GetString(string key, string defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor Remove(string key);
        bool Commit();
        void Apply();
    }

    /// <summary>String preferences kept as a JSON file in the device's data folder.</summary>
    internal sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        readonly string file;
        readonly Dictionary<string, string> map;

        public SharedPreferences(string file)
        {
            this.file = file;
            map = File.Exists(file) ? System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new();
        }

        public bool Contains(string key) { lock (map) return map.ContainsKey(key); }
        public string GetString(string key, string defValue) { lock (map) return map.TryGetValue(key, out var v) ? v : defValue; }
        public ISharedPreferencesEditor Edit() => new Editor(this);

        sealed class Editor(SharedPreferences prefs) : Java.Lang.Object, ISharedPreferencesEditor
        {
            readonly List<(string Key, string Value)> changes = new();
            public ISharedPreferencesEditor PutString(string key, string value) { changes.Add((key, value)); return this; }
            public ISharedPreferencesEditor Remove(string key) { changes.Add((key, null)); return this; }
            /// <summary>
            /// Apply writes the file at once on the calling thread, whereas Android updates memory
            /// at once and writes to disk in the background.
            /// </summary>
            public void Apply() => Commit();
            public bool Commit()
            {
                lock (prefs.map)
                {
                    foreach (var (k, v) in changes) { if (v == null) prefs.map.Remove(k); else prefs.map[k] = v; }
                    Directory.CreateDirectory(Path.GetDirectoryName(prefs.file));
                    File.WriteAllText(prefs.file, System.Text.Json.JsonSerializer.Serialize(prefs.map));
                }
                return true;
            }
        }
    }

    public interface IDialogInterface { void Dismiss(); }
    public interface IDialogInterfaceOnDismissListener { void OnDismiss(IDialogInterface dialog); }
    public interface IDialogInterfaceOnKeyListener { bool OnKey(IDialogInterface dialog, [Android.Runtime.GeneratedEnum] Android.Views.Keycode keyCode, Android.Views.KeyEvent e); }

    public class DialogClickEventArgs(int which) : EventArgs
    {
        public int Which => which;
    }
}

namespace Android.Content.PM
{
    public enum Permission { Denied = -1, Granted = 0 }
    [Flags] public enum ConfigChanges { Orientation = 0x80, ScreenSize = 0x400 }
    public enum ScreenOrientation { Portrait = 1 }
    [Flags] public enum ForegroundService { MediaPlayback = 2, Location = 8 }
}
