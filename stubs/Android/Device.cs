// Stand-in for the Android platform: the device and its OS. It runs one app in this process as Android
// does (the [Application] class, then the MainLauncher activity) on its own main thread, and keeps the
// phone's state: activity task, services, receivers, status bar, dialogs, toasts, GPS, network,
// permissions, sound, FCM token and topics, and storage in a data folder. Run takes the shell's commands.
using System.Globalization;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Locations;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android;

/// <summary>
/// A stand-in phone running one app. Start(appAssembly, dataDir) boots it; Run(command) does what the
/// shell does (see Usage) and returns the text to print; Stop ends it, so that another device can be started in the same process.
/// </summary>
public sealed class Device
{
    public const string Usage = "commands: screen | tap ID | type ID TEXT | dialog BUTTON | notification [ACTION] | back | home | open | "
        + "push TOPIC JSON | token | gps on|off | gps LAT LON | net on|off | perm NAME on|off | boot | wait SECONDS | quit";
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    static Connection connection;
    static System.Net.IWebProxy proxy;

    public static Device Current { get; private set; }

    internal readonly Looper Looper = new();
    internal readonly Assembly AppAssembly;
    internal readonly AppResources Res;
    internal readonly Store Store;
    internal readonly string PackageName;
    internal Application Application;
    internal readonly List<Activity> Activities = new(); // the task, bottom to top
    internal readonly List<(BroadcastReceiver R, IntentFilter F, Context C)> Receivers = new(), LocalReceivers = new();
    internal readonly List<Posted> Notifications = new();
    internal readonly List<Dialog> Dialogs = new();
    internal readonly List<ILocationListener> LocationListeners = new();
    readonly Type[] appTypes;
    readonly bool verbose;
    readonly Dictionary<Type, Service> services = new();
    readonly List<(DateTime At, string Text)> toasts = new();
    readonly List<string> errors = new(), external = new();
    readonly HashSet<string> denied = new();
    readonly HashSet<Media.MediaPlayer> playing = new();
    readonly Dictionary<string, SharedPreferences> prefs = new();
    readonly NotificationManager notificationManager = new();
    readonly LocationManager locationManager = new();
    double[] position;
    bool front;
    volatile bool foreground;
    int startId;

    Device(Assembly app, string dataDir, bool verbose)
    {
        (AppAssembly, DataDir, this.verbose) = (app, dataDir, verbose);
        Directory.CreateDirectory(dataDir);
        appTypes = app.GetTypes();
        Res = new AppResources(app);
        PackageName = Res.Package ?? app.GetName().Name.ToLowerInvariant();
        var file = Path.Combine(dataDir, "device.json");
        Store = File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) : new Store();
        Store.AndroidId ??= Convert.ToHexString(RandomNumberGenerator.GetBytes(8)).ToLowerInvariant();
        Store.Fid ??= Random(16)[..22];
        Save();
    }

    public string DataDir { get; }
    public bool GpsOn { get; private set; } = true;
    public bool NetOn { get; private set; } = true;
    public bool Foreground => foreground;
    public bool AlarmOn { get { lock (playing) return playing.Count > 0; } }
    public IReadOnlyList<string> Errors { get { lock (errors) return errors.ToList(); } }
    public IReadOnlyList<string> External { get { lock (external) return external.ToList(); } }
    public IReadOnlyList<string> Topics { get { lock (Store) return Store.Topics.ToList(); } }
    public string Token { get { lock (Store) { if (Store.Token == null) { Store.Token = NewToken(); Save(); } return Store.Token; } } }

    /// <summary>Boots a device for the app: creates its [Application] class, then (with launch) opens its
    /// MainLauncher activity. Without dataDir the storage is a new temporary folder. A running device stops.
    /// sdk is the device's Android version (API level).</summary>
    public static Device Start(Assembly app, string dataDir = null, bool launch = true, bool verbose = false, BuildVersionCodes sdk = BuildVersionCodes.Tiramisu)
    {
        Current?.Stop();
        Build.VERSION.SdkInt = sdk;
        var d = Current = new Device(app, dataDir ?? Path.Combine(Path.GetTempPath(), "android-device-" + Guid.NewGuid().ToString("N")), verbose);
        if (connection == null)
        {
            connection = new Connection();
            typeof(Microsoft.Maui.Networking.Connectivity).GetMethod("SetCurrent", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, [connection]);
        }
        d.Looper.Invoke(() =>
        {
            var t = d.appTypes.FirstOrDefault(t => t.IsDefined(typeof(ApplicationAttribute)) && typeof(Application).IsAssignableFrom(t));
            d.Application = t == null ? new Application()
                : (Application)(t.GetConstructor([typeof(IntPtr), typeof(Runtime.JniHandleOwnership)])?.Invoke([IntPtr.Zero, Runtime.JniHandleOwnership.DoNotTransfer]) ?? New(t));
            d.Application.OnCreate();
            if (launch) d.OpenApp();
            return 0;
        });
        d.WaitIdle();
        return d;
    }

    public void Stop() => Looper.Quit();

    /// <summary>Runs one shell command and returns what the shell prints. Commands run on the main thread;
    /// the device then waits until that thread has no work due (pushes and token refreshes also wait for
    /// the app's handler on its worker thread).</summary>
    public string Run(string command)
    {
        var parts = command.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0) return "";
        string cmd = parts[0], arg = parts.Length > 1 ? parts[1].Trim() : "";
        try
        {
            switch (cmd)
            {
                case "wait": Thread.Sleep(TimeSpan.FromSeconds(double.Parse(arg, Inv))); WaitIdle(); return "ok";
                case "quit": Stop(); return "bye";
                case "screen": WaitIdle(); return Screen();
            }
            WaitIdle();
            var (result, worker) = Looper.Invoke(() => Execute(cmd, arg));
            worker?.Wait(TimeSpan.FromSeconds(30));
            WaitIdle();
            return result;
        }
        catch (Exception e) when (e is FormatException or JsonException or InvalidOperationException) { return "error: " + e.Message; }
        catch (Exception e) { Crash(e); return $"crash: {e.GetType().Name}: {e.Message}"; }
    }

    /// <summary>Waits until the main thread has had no work due for a moment.</summary>
    public void WaitIdle(double seconds = 30)
    {
        var end = DateTime.UtcNow.AddSeconds(seconds);
        for (int quiet = 0; quiet < 3 && DateTime.UtcNow < end; quiet = Looper.Idle ? quiet + 1 : 0) Thread.Sleep(15);
    }

    (string, Task) Execute(string cmd, string arg)
    {
        var p = arg.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        switch (cmd)
        {
            case "tap":
                var view = Target(arg);
                if (view == null) return ("no shown view " + arg, null);
                if (!view.Enabled) return (arg + " is disabled", null);
                view.PerformClick();
                return ("ok", null);
            case "type":
                if (p.Length == 0 || Target(p[0]) is not TextView field) return ("no shown text field " + arg, null);
                field.Text = p.Length > 1 ? arg[(p[0].Length + 1)..] : "";
                Top.CurrentFocus = field;
                return ("ok", null);
            case "dialog": return (PressDialog(arg), null);
            case "notification": return (TapNotification(arg), null);
            case "back": return (Back(), null);
            case "home": ToBackground(); return ("ok", null);
            case "open": OpenApp(); return ("ok", null);
            case "push": return Push(p);
            case "token": return RefreshToken();
            case "gps" when p.Length == 1 && p[0] is "on" or "off":
                GpsOn = p[0] == "on";
                foreach (var l in Listeners()) { if (GpsOn) l.OnProviderEnabled(LocationManager.GpsProvider); else l.OnProviderDisabled(LocationManager.GpsProvider); }
                return ("ok", null);
            case "gps" when p.Length == 2:
                var lat = p[1].Split(' ', StringSplitOptions.RemoveEmptyEntries);
                position = [double.Parse(p[0], Inv), double.Parse(lat[0], Inv)];
                if (GpsOn) foreach (var l in Listeners()) l.OnLocationChanged(LastLocation(LocationManager.GpsProvider));
                return ("ok", null);
            case "net" when arg is "on" or "off":
                // Without network every HTTP call of this process is refused: it goes to a proxy where nothing listens.
                if (NetOn && arg == "off") (proxy, System.Net.Http.HttpClient.DefaultProxy) = (System.Net.Http.HttpClient.DefaultProxy, new System.Net.WebProxy("http://127.0.0.1:9"));
                else if (!NetOn && arg == "on") System.Net.Http.HttpClient.DefaultProxy = proxy;
                NetOn = arg == "on";
                connection.Changed();
                return ("ok", null);
            // Denying a permission here only changes what later permission checks return, and the
            // app keeps running. On Android, revoking a runtime permission from a running app
            // kills its process.
            case "perm" when p.Length == 2 && p[1] is "on" or "off":
                var name = p[0].Contains('.') ? p[0] : "android.permission." + p[0];
                lock (denied) { if (p[1] == "on") denied.Remove(name); else denied.Add(name); }
                return ("ok", null);
            // The boot broadcast reaches the app while it is running, with its activities,
            // services and data left as they are. On Android, BOOT_COMPLETED arrives only after a
            // restart, in a fresh process.
            case "boot":
                Broadcast(new Intent(Intent.ActionBootCompleted), new(), true);
                return ("ok", null);
            default: return (Usage, null);
        }
    }

    /// <summary>The shown view with that id: in the top fragment first, then in the rest of the screen.</summary>
    View Target(string idName)
    {
        if (!foreground || Top is not { } a || !Res.Ids.TryGetValue(idName, out int id)) return null;
        var fm = a.FragmentManager;
        var top = fm.BackStackEntryCount == 0 ? null : fm.FindFragmentByTag(fm.GetBackStackEntryAt(fm.BackStackEntryCount - 1).Name);
        return new[] { top?.View, a.Decor }.Select(r => r?.Find(v => v.Id == id && v.Shown)).FirstOrDefault(v => v != null);
    }

    List<Dialog> OpenDialogs(Activity a) { lock (Dialogs) return Dialogs.Where(d => d.Owner == a && d.IsShowing).ToList(); }
    static string Kind(int which) => which switch { -1 => "positive", -2 => "negative", _ => "neutral" };

    string PressDialog(string button)
    {
        if (!foreground || Top is not { } a || OpenDialogs(a).LastOrDefault() is not AlertDialog d) return "no dialog";
        int i = d.Buttons.FindIndex(b => string.Equals(b.Text, button, StringComparison.OrdinalIgnoreCase) || Kind(b.Which) == button.ToLowerInvariant());
        if (i < 0) return "no button " + button;
        d.Press(i);
        return "ok";
    }

    string Back()
    {
        if (!foreground || Top is not { } a) return "no activity in front";
        if (OpenDialogs(a).LastOrDefault() is { } d)
        {
            if (!d.Cancelable) return "dialog not cancelable";
            d.Cancel();
            return "dialog canceled";
        }
        a.OnBackPressed();
        return "ok";
    }

    string TapNotification(string action)
    {
        Posted p;
        lock (Notifications) p = Notifications.LastOrDefault();
        if (p == null) return "no notification";
        var intent = action == "" ? p.N.ContentIntent : p.N.Actions.FirstOrDefault(x => string.Equals(x.Title, action, StringComparison.OrdinalIgnoreCase)).Intent;
        if (intent == null) return action == "" ? "no content intent" : "no action " + action;
        intent.Send();
        return "ok";
    }

    /// <summary>An FCM data message to a topic reaches the app only while it is subscribed.</summary>
    (string, Task) Push(string[] p)
    {
        if (p.Length == 0) return ("usage: push TOPIC JSON", null);
        var data = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(p.Length > 1 ? p[1] : "{}")
            .ToDictionary(k => k.Key, k => k.Value.ValueKind == JsonValueKind.String ? k.Value.GetString() : k.Value.GetRawText());
        if (!Topics.Contains(p[0])) return ($"not subscribed to {p[0]}: dropped", null);
        if (ServiceFor("com.google.firebase.MESSAGING_EVENT") is not { } type) return ("no messaging service: dropped", null);
        var service = (Firebase.Messaging.FirebaseMessagingService)Ensure(type);
        var message = new Firebase.Messaging.RemoteMessage(data, "/topics/" + p[0]);
        return ("delivered", Worker(() => service.OnMessageReceived(message)));
    }

    (string, Task) RefreshToken()
    {
        string token;
        lock (Store) { token = Store.Token = NewToken(); Save(); }
        if (ServiceFor("com.google.firebase.INSTANCE_ID_EVENT") is not { } type) return ("token refreshed: " + token + "; no instance id service", null);
        var service = (Firebase.Iid.FirebaseInstanceIdService)Ensure(type);
        return ("token refreshed: " + token, Worker(service.OnTokenRefresh));
    }

    /// <summary>What the phone shows, one item per line (views indented under their parents).</summary>
    public string Screen() => Looper.Invoke(() =>
    {
        var s = new StringBuilder();
        var a = Top;
        s.AppendLine("app: " + (foreground ? "foreground" : "background"));
        s.AppendLine("activities: " + (Activities.Count == 0 ? "none" : string.Join(" > ", Activities.Select(x => $"{x.GetType().Name}({StateName(x)})"))));
        if (a != null)
        {
            var fm = a.FragmentManager;
            s.AppendLine("fragments: " + (fm.BackStackEntryCount == 0 ? "none" : string.Join(" > ", Enumerable.Range(0, fm.BackStackEntryCount).Select(i => fm.GetBackStackEntryAt(i).Name))));
        }
        if (foreground && a != null)
        {
            foreach (var d in OpenDialogs(a).OfType<AlertDialog>())
                s.AppendLine($"dialog: {Q(d.Title)} {Q(d.Message)} buttons: {string.Join(" ", d.Buttons.Select(b => $"[{Kind(b.Which)} {Q(b.Text)}]"))}");
            s.AppendLine("views:");
            Views(s, a.Decor, 1);
        }
        lock (Notifications)
            foreach (var p in Notifications)
                s.AppendLine($"notification {p.Id}: {Q(p.N.Title)} {Q(p.N.Text)}{(p.N.Ongoing ? " [ongoing]" : "")}"
                    + (p.N.Actions.Count == 0 ? "" : " actions: " + string.Join(", ", p.N.Actions.Select(x => x.Title))));
        // Toasts stay listed for ten seconds whatever duration the app chose. Android shows a
        // short toast for about two seconds and a long one for about three and a half.
        lock (toasts) foreach (var t in toasts.Where(t => t.At > DateTime.UtcNow.AddSeconds(-10))) s.AppendLine("toast: " + Q(t.Text));
        s.AppendLine("alarm: " + (AlarmOn ? "on" : "off"));
        foreach (var e in External) s.AppendLine("external: " + e);
        s.AppendLine($"gps: {(GpsOn ? "on" : "off")}{(position is { } pos ? FormattableString.Invariant($" at {pos[0]},{pos[1]}") : "")} | net: {(NetOn ? "on" : "off")}");
        s.AppendLine("topics: " + string.Join(", ", Topics));
        lock (denied) if (denied.Count > 0) s.AppendLine("denied: " + string.Join(", ", denied));
        foreach (var e in Errors.TakeLast(3)) s.AppendLine("crash: " + e.Split('\n')[0].Trim());
        return s.ToString().TrimEnd();
    });

    static string StateName(Activity a) => (a.State switch { 3 => "resumed", 2 => "paused", 1 => "stopped", 0 => "new", _ => "destroyed" }) + (a.IsFinishing ? ", finishing" : "");
    static string Q(string text) => "\"" + text?.Replace("\n", "\\n") + "\"";

    void Views(StringBuilder s, View v, int depth)
    {
        if (v.Visibility != ViewStates.Visible) return;
        var id = Res.IdName(v.Id);
        var parts = new List<string> { v is Gms.Maps.MapHost ? "Map" : v.GetType().Name };
        if (id != null) parts.Add(id);
        if (v.Fragment != null) parts.Add("{" + (v.Fragment.Tag ?? v.Fragment.GetType().Name) + "}");
        if (v is TextView t) parts.Add(t.Text == "" && t.Hint != null ? "hint " + Q(t.Hint) : Q(t.Text));
        if (v is CheckBox c) parts.Add(c.Checked ? "[checked]" : "[unchecked]");
        if (!v.Enabled) parts.Add("[disabled]");
        if (v is Gms.Maps.MapHost m) parts.Add(m.Map.Describe());
        bool shown = parts.Count > 1;
        if (shown) s.Append(' ', depth * 2).AppendLine(string.Join(" ", parts));
        foreach (var child in v.Children) Views(s, child, shown ? depth + 1 : depth);
    }

    // ---- activities ----

    internal Activity Top => Activities.LastOrDefault(a => !a.IsFinishing && a.State >= 0);
    void Update() => foreground = front && Top != null;
    static object New(Type t) => Activator.CreateInstance(t, nonPublic: true);

    internal void StartActivity(Intent intent)
    {
        var i = new Intent(intent);
        Looper.Post(() =>
        {
            if (i.Component != null && typeof(Activity).IsAssignableFrom(i.Component)) { Launch(i.Component, i); return; }
            // Any intent whose component is not one of the app's activities counts as opened by
            // another app, and the app goes to the background. On Android, an intent that nothing
            // can handle throws ActivityNotFoundException instead.
            lock (external) external.Add(i.ToString());
            ToBackground();
        }, 0);
    }

    /// <summary>Brings a new activity to the front; ClearTask finishes the others, SingleTop reuses the top
    /// one of the same type (OnNewIntent), and the one left behind stops (or finishes, with NoHistory).</summary>
    void Launch(Type type, Intent intent)
    {
        front = true;
        var top = Top;
        // ClearTask takes effect here on its own. Android applies FLAG_ACTIVITY_CLEAR_TASK only
        // together with FLAG_ACTIVITY_NEW_TASK.
        bool clear = intent.Flags.HasFlag(ActivityFlags.ClearTask);
        if (!clear && intent.Flags.HasFlag(ActivityFlags.SingleTop) && top?.GetType() == type)
        {
            if (top.State == 3) top.Pause();
            top.NewIntent(intent);
            Update();
            Bring(top);
            return;
        }
        var old = clear ? Activities.ToList() : top == null ? new List<Activity>() : [top];
        old.Where(a => a.State == 3).ToList().ForEach(a => a.Pause());
        var next = (Activity)New(type);
        next.Intent = intent;
        Activities.Add(next);
        Update();
        next.Create();
        if (!next.IsFinishing) { next.Start(false); next.Resume(); }
        foreach (var a in old)
        {
            if (a.State == 2) a.Stop();
            if (clear || a.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true) { a.IsFinishing = true; Kill(a); }
        }
        Update();
    }

    static void Bring(Activity a)
    {
        if (a.State == 1) a.Start(true);
        if (a.State == 2) a.Resume();
    }

    internal void FinishNow(Activity a)
    {
        if (!Activities.Contains(a)) return;
        if (a.State == 3) a.Pause();
        var below = Top;
        if (below != null && front && Activities.IndexOf(below) < Activities.IndexOf(a)) Bring(below);
        if (a.State == 2) a.Stop();
        Kill(a);
    }

    void Kill(Activity a)
    {
        if (a.State >= 0) a.Destroy();
        Activities.Remove(a);
        lock (Dialogs) Dialogs.RemoveAll(d => d.Owner == a);
        Update();
    }

    void ToBackground()
    {
        front = false;
        Update();
        if (Top is not { } a) return;
        if (a.State == 3) a.Pause();
        if (a.State == 2) a.Stop();
    }

    void OpenApp()
    {
        if (Top is { } a) { front = true; Update(); Bring(a); return; }
        var type = appTypes.FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)
            ?? throw new InvalidOperationException("no [Activity(MainLauncher = true)] in " + AppAssembly.GetName().Name);
        Launch(type, new Intent(Application, type).SetAction(Intent.ActionMain).AddCategory(Intent.CategoryLauncher).AddFlags(ActivityFlags.NewTask));
    }

    // ---- services and broadcasts ----

    static IEnumerable<string> Actions(Type t) => t.GetCustomAttributes<IntentFilterAttribute>().SelectMany(f => f.Actions);
    Type ServiceFor(string action) => appTypes.FirstOrDefault(t => typeof(Service).IsAssignableFrom(t) && Actions(t).Contains(action));
    Task Worker(Action work) => Task.Run(() => { try { work(); } catch (Exception e) { Crash(e); } });

    internal ComponentName StartService(Intent intent)
    {
        var i = new Intent(intent);
        if (i.Component == null) return null;
        // The service starts whether or not the app is in the foreground. On Android 8 and later,
        // starting a service while the app is in the background throws IllegalStateException.
        Looper.Post(() => Ensure(i.Component).OnStartCommand(i, 0, ++startId), 0);
        return new ComponentName(PackageName, i.Component.FullName);
    }

    /// <summary>The running instance of the service type, created (OnCreate) on first use.</summary>
    internal Service Ensure(Type type)
    {
        lock (services) if (services.TryGetValue(type, out var running)) return running;
        var s = (Service)New(type);
        lock (services) services[type] = s;
        s.OnCreate();
        return s;
    }

    internal bool StopService(Type type)
    {
        lock (services) if (type == null || !services.ContainsKey(type)) return false;
        Looper.Post(() =>
        {
            Service s;
            lock (services) if (!services.Remove(type, out s)) return;
            StopForeground(s, true);
            s.OnDestroy();
        }, 0);
        return true;
    }

    internal void EnqueueWork(Type type, Intent work)
    {
        var i = new Intent(work);
        // Each enqueued item runs on its own thread pool task, so items can overlap. A real
        // JobIntentService handles its work items one after another.
        Looper.Post(() => { var s = (AndroidX.Core.App.JobIntentService)Ensure(type); Worker(() => s.HandleWork(i)); }, 0);
    }

    /// <summary>Delivers on the main thread to the registered receivers whose filter has the action and,
    /// for global broadcasts, to new instances of the app's manifest receivers ([BroadcastReceiver] with
    /// an [IntentFilter] for it, or the intent's own receiver class).</summary>
    internal void Broadcast(Intent intent, List<(BroadcastReceiver R, IntentFilter F, Context C)> receivers, bool manifest)
    {
        var i = new Intent(intent);
        Looper.Post(() =>
        {
            List<(BroadcastReceiver R, IntentFilter F, Context C)> matched;
            lock (receivers) matched = receivers.Where(r => r.F.Actions.Contains(i.Action)).ToList();
            foreach (var r in matched) r.R.OnReceive(r.C, i);
            if (!manifest) return;
            // Every matching manifest receiver gets the broadcast. On Android 8 and later, most
            // implicit broadcasts no longer reach receivers declared only in the manifest, though
            // BOOT_COMPLETED is one of the exceptions.
            IEnumerable<Type> types = i.Component != null ? [i.Component]
                : appTypes.Where(t => t.IsDefined(typeof(BroadcastReceiverAttribute)) && Actions(t).Contains(i.Action));
            foreach (var t in types.Where(typeof(BroadcastReceiver).IsAssignableFrom)) ((BroadcastReceiver)New(t)).OnReceive(Application, i);
        }, 0);
    }

    // ---- status bar, toasts, system services ----

    internal sealed class Posted
    {
        public int Id;
        public Notification N;
        public Service Fg; // the foreground service that posted it, while it is in the foreground
    }

    internal void Notify(int id, Notification n, Service fg)
    {
        lock (Notifications)
        {
            var old = Notifications.Find(p => p.Id == id);
            Notifications.Remove(old);
            Notifications.Add(new Posted { Id = id, N = n, Fg = fg ?? old?.Fg });
        }
    }

    internal void Cancel(Predicate<Posted> match) { lock (Notifications) Notifications.RemoveAll(p => p.Fg == null && match(p)); }

    internal void StopForeground(Service s, bool remove)
    {
        lock (Notifications)
        {
            var mine = Notifications.Where(p => p.Fg == s).ToList();
            mine.ForEach(p => p.Fg = null);
            if (remove) Notifications.RemoveAll(mine.Contains);
        }
    }

    internal void AddToast(string text) { lock (toasts) toasts.Add((DateTime.UtcNow, text)); AddLog("toast: " + text); }

    internal Java.Lang.Object SystemService(string name) => name switch
    {
        Context.NotificationService => notificationManager,
        Context.LocationService => locationManager,
        Context.ActivityService => new ActivityManager(),
        Context.InputMethodService => new Views.InputMethods.InputMethodManager(),
        _ => null
    };

    /// <summary>
    /// Every permission counts as granted until the perm command denies it. On Android, dangerous
    /// permissions start out denied until the user grants them at runtime.
    /// </summary>
    internal Permission Granted(string permission) { lock (denied) return denied.Contains(permission) ? Permission.Denied : Permission.Granted; }
    internal Permission[] Grants(string[] permissions) => permissions.Select(Granted).ToArray();

    internal ISharedPreferences Preferences(string name)
    {
        lock (prefs)
        {
            if (!prefs.TryGetValue(name, out var p)) prefs[name] = p = new SharedPreferences(Path.Combine(DataDir, "shared_prefs", name + ".json"));
            return p;
        }
    }

    List<ILocationListener> Listeners() { lock (LocationListeners) return LocationListeners.ToList(); }

    internal Location LastLocation(string provider) => position is { } p
        ? new Location(provider) { Latitude = p[0], Longitude = p[1], Time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() } : null;

    internal bool Playing(Media.MediaPlayer player, bool? on)
    {
        lock (playing)
        {
            if (on == true) playing.Add(player);
            if (on == false) playing.Remove(player);
            return playing.Contains(player);
        }
    }

    // ---- log, crashes, storage ----

    internal void AddLog(string line)
    {
        if (verbose) Console.Error.WriteLine(line);
    }

    /// <summary>An exception the app did not catch: recorded, logged, and the device goes on.</summary>
    internal void Crash(Exception e)
    {
        lock (errors) errors.Add(e.ToString());
        AddLog("E/AndroidRuntime: " + e);
        Console.Error.WriteLine("crash: " + e);
    }

    internal void Subscribe(string topic, bool on)
    {
        lock (Store)
        {
            Store.Topics.Remove(topic);
            if (on) Store.Topics.Add(topic);
            Save();
        }
        AddLog($"I/FirebaseMessaging: {(on ? "subscribed to" : "unsubscribed from")} {topic}");
    }

    string NewToken() => Store.Fid + ":APA91b" + Random(96);
    static string Random(int bytes) => Convert.ToBase64String(RandomNumberGenerator.GetBytes(bytes)).Replace('+', '-').Replace('/', '_').TrimEnd('=');
    void Save() { lock (Store) File.WriteAllText(Path.Combine(DataDir, "device.json"), JsonSerializer.Serialize(Store)); }
}

/// <summary>What the device keeps in its data folder besides shared preferences.</summary>
internal sealed class Store
{
    public string AndroidId { get; set; }
    public string Fid { get; set; }
    public string Token { get; set; }
    public List<string> Topics { get; set; } = new();
}

/// <summary>The app's resources: ids from its generated ResourceConstant class, XML from its manifest
/// resources res/layout/NAME.xml and res/values/*.xml.</summary>
internal sealed class AppResources
{
    readonly Assembly app;
    internal readonly Dictionary<string, int> Ids;
    readonly Dictionary<int, string> idNames, layouts, stringNames, colorNames;
    readonly Dictionary<string, string> strings = new(), colors = new();
    internal readonly string Package;

    internal AppResources(Assembly app)
    {
        this.app = app;
        var constants = app.GetType("_Microsoft.Android.Resource.Designer.ResourceConstant");
        Dictionary<string, int> Of(string kind) => constants?.GetNestedType(kind)?.GetFields()
            .Where(f => f.IsLiteral).ToDictionary(f => f.Name, f => (int)f.GetRawConstantValue()) ?? new();
        Ids = Of("Id");
        idNames = Ids.ToDictionary(k => k.Value, k => k.Key);
        layouts = Of("Layout").ToDictionary(k => k.Value, k => k.Key);
        stringNames = Of("String").ToDictionary(k => k.Value, k => k.Key);
        colorNames = Of("Color").ToDictionary(k => k.Value, k => k.Key);
        foreach (var name in app.GetManifestResourceNames())
        {
            if (name.StartsWith("res/values/"))
            {
                foreach (var e in Load(name).Elements("string"))
                    strings[(string)e.Attribute("name")] = e.Value.Replace("\\'", "'").Replace("\\\"", "\"").Replace("\\n", "\n");
                foreach (var e in Load(name).Elements("color")) colors[(string)e.Attribute("name")] = e.Value.Trim();
            }
            else if (name.EndsWith("AndroidManifest.xml")) Package = (string)Load(name).Attribute("package");
        }
    }

    XElement Load(string name)
    {
        using var stream = app.GetManifestResourceStream(name);
        return XDocument.Load(stream).Root;
    }

    internal XElement Layout(int id) => Load($"res/layout/{layouts[id]}.xml");
    internal string String(int id) => strings[stringNames[id]];
    /// <summary>
    /// #RRGGBB gains an opaque FF alpha, and #AARRGGBB is read as it stands, as on Android. The
    /// short forms #RGB and #ARGB are padded with F on the left here, whereas Android doubles each
    /// digit.
    /// </summary>
    internal int Color(int id) => (int)Convert.ToUInt32(colors[colorNames[id]].TrimStart('#').PadLeft(8, 'F'), 16);
    internal string IdName(int id) => idNames.GetValueOrDefault(id);
    internal int Id(string attr) => attr == null ? -1 : Ids.GetValueOrDefault(attr[(attr.IndexOf('/') + 1)..], -1);
    internal string Value(string attr) => attr?.StartsWith("@string/") == true ? strings[attr[8..]] : attr;
}
