// Stand-in for the Android platform: Android.App (application, activities and their lifecycle, services,
// framework fragments with a back stack, dialogs, notifications, pending intents, activity manager, and
// the manifest attributes).
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public class Application : Context
    {
        public Application() { }
        public Application(IntPtr javaReference, JniHandleOwnership transfer) { }
        /// <summary>The device's application context.</summary>
        public static Context Context => Device.Current?.Application;
        public virtual void OnCreate() { }
    }

    public class ActionBar : Java.Lang.Object { public void SetTitle(int resId) { } }

    /// <summary>A screen. The device drives its lifecycle; its views live under one root frame.</summary>
    public class Activity : Context
    {
        internal int State; // 0 new, 1 created/stopped, 2 started/paused, 3 resumed, -1 destroyed
        internal readonly FrameLayout Decor;
        internal readonly Binder Token = new();
        bool layoutPending;
        string lastLayout;

        public Activity()
        {
            Decor = new FrameLayout(this) { Window = this };
            FragmentManager = new FragmentManager(this, null);
        }

        public Intent Intent { get; set; }
        public FragmentManager FragmentManager { get; }
        /// <summary>
        /// This stub always gives null, whereas Android gives the activity's action bar when its
        /// theme has one.
        /// </summary>
        public ActionBar ActionBar => null;
        public View CurrentFocus { get; internal set; }
        public bool IsFinishing { get; internal set; }
        public bool IsDestroyed => State < 0;

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnRestart() { }
        protected virtual void OnStart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnNewIntent(Intent intent) { }
        protected virtual void OnSaveInstanceState(Bundle outState) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }

        /// <summary>Pops the fragment back stack, or finishes when it is empty.</summary>
        public virtual void OnBackPressed()
        {
            if (!FragmentManager.PopBackStackImmediate()) Finish();
        }

        public void Finish()
        {
            if (IsFinishing) return;
            IsFinishing = true;
            Device.Current.Looper.Post(() => Device.Current.FinishNow(this), 0);
        }

        public void SetContentView(int layoutResID)
        {
            Decor.RemoveAllViews();
            LayoutInflater.From(this).Inflate(layoutResID, Decor, true);
        }

        public View FindViewById(int id) => Decor.FindViewById(id);
        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);
        /// <summary>
        /// The title is ignored here; Android sets the activity's title.
        /// </summary>
        public void SetTitle(int titleId) { }

        public void RunOnUiThread(Action action)
        {
            var looper = Device.Current.Looper;
            if (looper.OnThread) action(); else looper.Post(action, 0);
        }

        /// <summary>Answers at once with the device's current grants.</summary>
        public void RequestPermissions(string[] permissions, int requestCode) =>
            Device.Current.Looper.Post(() => OnRequestPermissionsResult(requestCode, permissions, Device.Current.Grants(permissions)), 0);

        /// <summary>
        /// OnCreate always gets null here, even for a re-created activity, where Android passes the
        /// state saved earlier.
        /// </summary>
        internal void Create() { State = 1; OnCreate(null); }
        internal void Start(bool restart) { if (restart) OnRestart(); State = 2; OnStart(); FragmentManager.Dispatch(2); }
        internal void Resume() { State = 3; OnResume(); FragmentManager.Dispatch(3); }
        internal void Pause() { FragmentManager.Dispatch(2); State = 2; OnPause(); }
        /// <summary>
        /// The bundle filled by OnSaveInstanceState is dropped and never reaches a later OnCreate,
        /// unlike on Android.
        /// </summary>
        internal void Stop() { OnSaveInstanceState(new Bundle()); FragmentManager.Dispatch(1); State = 1; OnStop(); }
        internal void Destroy() { FragmentManager.Dispatch(0); State = -1; OnDestroy(); }
        internal void NewIntent(Intent intent) => OnNewIntent(intent);

        /// <summary>After a change of the view tree, one layout pass runs the global layout listeners,
        /// if the visible structure differs from the last pass.</summary>
        internal void ScheduleLayout()
        {
            if (layoutPending || State < 0) return;
            layoutPending = true;
            Device.Current.Looper.Post(() =>
            {
                layoutPending = false;
                var shape = Shape(Decor);
                if (shape == lastLayout) return;
                lastLayout = shape;
                Decor.ViewTreeObserver.Dispatch();
            }, 0);
        }

        static string Shape(View v) => $"{v.GetHashCode()}{v.Visibility}({string.Join(",", v.Children.Select(Shape))})";
    }

    public enum StartCommandResult { Sticky = 1, NotSticky = 2, RedeliverIntent = 3 }
    [Flags] public enum StartCommandFlags { Redelivery = 1, Retry = 2 }

    /// <summary>Started by intent: one instance per type, OnCreate once, OnStartCommand per start.</summary>
    public abstract class Service : Context
    {
        public virtual void OnCreate() { }
        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId) => StartCommandResult.Sticky;
        public abstract IBinder OnBind(Intent intent);
        public virtual void OnDestroy() { }
        public void StartForeground(int id, Notification notification) => Device.Current.Notify(id, notification, this);
        public void StopForeground(bool removeNotification) => Device.Current.StopForeground(this, removeNotification);
        public void StopSelf() => Device.Current.StopService(GetType());
    }

    /// <summary>A framework fragment; its view goes into the container with its id.</summary>
    public class Fragment : Java.Lang.Object
    {
        internal FragmentManager Manager;
        internal int State, ContainerId;
        internal bool InLayout;
        FragmentManager child;

        public Activity Activity => Manager?.Host;
        public Context Context => Activity;
        public Bundle Arguments { get; set; }
        public FragmentManager FragmentManager => Manager;
        public FragmentManager ChildFragmentManager => child ??= new FragmentManager(null, this);
        public int Id { get; internal set; }
        public string Tag { get; internal set; }
        public View View { get; private set; }
        public bool IsAdded => Manager != null;

        public virtual void OnAttach(Context context) { }
        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnViewCreated(View view, Bundle savedInstanceState) { }
        public virtual void OnActivityCreated(Bundle savedInstanceState) { }
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnStop() { }
        public virtual void OnDestroyView() { }
        public virtual void OnDestroy() { }
        public virtual void OnDetach() { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }
        public string GetString(int resId) => Activity.GetString(resId);

        public void RequestPermissions(string[] permissions, int requestCode) =>
            Device.Current.Looper.Post(() => OnRequestPermissionsResult(requestCode, permissions, Device.Current.Grants(permissions)), 0);

        /// <summary>Steps the lifecycle up or down to the state (1 created with its view, 2 started, 3 resumed).</summary>
        internal void MoveTo(int target)
        {
            var fm = Manager;
            while (State < target && Manager == fm)
            {
                switch (++State)
                {
                    case 1:
                        OnAttach(Activity);
                        OnCreate(null);
                        ViewGroup container = null;
                        if (!InLayout)
                            container = (fm.Parent?.View ?? fm.Host.Decor).FindViewById(ContainerId) as ViewGroup
                                ?? throw new Java.Lang.IllegalArgumentException($"No view found for id {ContainerId} for fragment {GetType().Name}");
                        // Fragments always get null saved state in OnCreate, OnCreateView,
                        // OnViewCreated and OnActivityCreated here, unlike Android after
                        // re-creation.
                        View = OnCreateView(new LayoutInflater(Activity, this), container, null);
                        if (View != null)
                        {
                            View.Fragment = this;
                            container?.AddView(View);
                            OnViewCreated(View, null);
                        }
                        OnActivityCreated(null);
                        break;
                    case 2: OnStart(); break;
                    case 3: OnResume(); break;
                }
                child?.Dispatch(State);
            }
            while (State > target)
            {
                child?.Dispatch(State - 1);
                switch (State--)
                {
                    case 3: OnPause(); break;
                    case 2: OnStop(); break;
                    case 1:
                        OnDestroyView();
                        View?.Parent?.RemoveView(View);
                        View = null;
                        OnDestroy();
                        child = null;
                        OnDetach();
                        break;
                }
            }
        }
    }

    /// <summary>Fragments of an activity (or of a parent fragment) and the back stack of committed transactions.</summary>
    public class FragmentManager : Java.Lang.Object
    {
        readonly Activity activity;
        internal readonly Fragment Parent;
        internal readonly List<Fragment> Added = new();
        readonly List<FragmentTransaction> stack = new();

        internal FragmentManager(Activity activity, Fragment parent) { this.activity = activity; Parent = parent; }

        public interface IBackStackEntry { string Name { get; } }

        internal Activity Host => activity ?? Parent.Activity;
        int Target => Math.Max(0, Parent?.State ?? activity.State);
        public int BackStackEntryCount => stack.Count;
        public FragmentTransaction BeginTransaction() => new(this);
        public IBackStackEntry GetBackStackEntryAt(int index) => stack[index];
        public Fragment FindFragmentById(int id) => Added.LastOrDefault(f => f.Id == id);
        public Fragment FindFragmentByTag(string tag) => Added.LastOrDefault(f => f.Tag == tag);

        /// <summary>Reverts the top transaction of the back stack.</summary>
        public bool PopBackStackImmediate()
        {
            if (stack.Count == 0) return false;
            var top = stack[^1];
            stack.RemoveAt(stack.Count - 1);
            top.Undo();
            return true;
        }

        internal void Push(FragmentTransaction transaction) => stack.Add(transaction);

        internal void Add(Fragment f, int containerId, string tag)
        {
            (f.Manager, f.ContainerId, f.Id, f.Tag) = (this, containerId, containerId, tag);
            Added.Add(f);
            f.MoveTo(Target);
        }

        /// <summary>A &lt;fragment&gt; element of a layout being inflated.</summary>
        internal void Inflated(Fragment f, int id)
        {
            (f.Manager, f.Id, f.InLayout) = (this, id, true);
            Added.Add(f);
            f.MoveTo(Math.Max(1, Target));
        }

        internal void Remove(Fragment f)
        {
            if (!Added.Remove(f)) return;
            f.MoveTo(0);
            f.Manager = null;
        }

        internal void Dispatch(int state)
        {
            foreach (var f in Added.ToList()) f.MoveTo(state);
        }
    }

    /// <summary>Operations run when committed; with AddToBackStack, popping reverts them.</summary>
    public class FragmentTransaction : Java.Lang.Object, FragmentManager.IBackStackEntry
    {
        sealed class Op
        {
            public int Kind, Container; // kind 0 add, 1 replace, 2 remove
            public Fragment F;
            public string Tag;
            public List<Fragment> Replaced;
            public bool Done;
        }

        readonly FragmentManager fm;
        readonly List<Op> ops = new();
        bool back;

        internal FragmentTransaction(FragmentManager fm) => this.fm = fm;

        public string Name { get; private set; }
        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) { ops.Add(new Op { Kind = 0, Container = containerViewId, F = fragment, Tag = tag }); return this; }
        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag) { ops.Add(new Op { Kind = 1, Container = containerViewId, F = fragment, Tag = tag }); return this; }
        public FragmentTransaction Remove(Fragment fragment) { ops.Add(new Op { Kind = 2, F = fragment }); return this; }
        public FragmentTransaction AddToBackStack(string name) { back = true; Name = name; return this; }
        /// <summary>
        /// This is the same as Commit here, and Commit runs its operations at once.
        /// </summary>
        public int CommitAllowingStateLoss() => Commit();

        /// <summary>
        /// The stub applies every operation at once and never throws once state is saved, whereas
        /// Android schedules a commit on the main thread and throws if it comes after the state is
        /// saved.
        /// </summary>
        public int Commit()
        {
            foreach (var o in ops)
            {
                if (o.Kind == 1)
                {
                    o.Replaced = fm.Added.Where(f => f.ContainerId == o.Container && !f.InLayout).ToList();
                    o.Replaced.ForEach(fm.Remove);
                }
                if (o.Kind < 2) fm.Add(o.F, o.Container, o.Tag);
                else if (o.F != null && fm.Added.Contains(o.F))
                {
                    (o.Container, o.Tag, o.Done) = (o.F.ContainerId, o.F.Tag, true);
                    fm.Remove(o.F);
                }
            }
            if (back) fm.Push(this);
            // This always gives 0, whereas Android gives the back stack entry's identifier, or a
            // negative number when the transaction is not added to the back stack.
            return 0;
        }

        internal void Undo()
        {
            foreach (var o in Enumerable.Reverse(ops))
            {
                if (o.Kind < 2) fm.Remove(o.F);
                if (o.Kind == 1) o.Replaced.ForEach(f => fm.Add(f, f.ContainerId, f.Tag));
                if (o.Kind == 2 && o.Done) fm.Add(o.F, o.Container, o.Tag);
            }
        }
    }

    /// <summary>A window over its activity; shown dialogs are listed by the device.</summary>
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        internal readonly Activity Owner;
        internal bool Cancelable = true;
        IDialogInterfaceOnDismissListener onDismiss;

        public Dialog(Context context) => Owner = context as Activity;
        public bool IsShowing { get; private set; }
        public void SetCancelable(bool flag) => Cancelable = flag;
        public void SetOnDismissListener(IDialogInterfaceOnDismissListener listener) => onDismiss = listener;

        public void Show()
        {
            // This throws InvalidOperationException where Android throws
            // WindowManager.BadTokenException.
            if (Owner == null || Owner.IsDestroyed) throw new InvalidOperationException("Unable to add window -- token is not valid; is your activity running?");
            if (IsShowing) return;
            IsShowing = true;
            lock (Device.Current.Dialogs) Device.Current.Dialogs.Add(this);
        }

        public void Dismiss()
        {
            if (!IsShowing) return;
            IsShowing = false;
            lock (Device.Current.Dialogs) Device.Current.Dialogs.Remove(this);
            onDismiss?.OnDismiss(this);
        }

        /// <summary>
        /// Cancel only dismisses here, because the stub has no cancel listener for it to call
        /// first.
        /// </summary>
        public void Cancel() => Dismiss();
    }

    public class AlertDialog : Dialog
    {
        internal string Title, Message;
        internal readonly List<(int Which, string Text, EventHandler<DialogClickEventArgs> Handler)> Buttons = new();

        AlertDialog(Context context) : base(context) { }

        /// <summary>A button press runs its handler, then dismisses.</summary>
        internal void Press(int index)
        {
            var b = Buttons[index];
            b.Handler?.Invoke(this, new DialogClickEventArgs(b.Which));
            Dismiss();
        }

        public class Builder : Java.Lang.Object
        {
            readonly AlertDialog d;
            public Builder(Context context) => d = new AlertDialog(context);
            public Builder SetTitle(string title) { d.Title = title; return this; }
            public Builder SetMessage(string message) { d.Message = message; return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(-1, text, handler);
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(-2, text, handler);
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(-3, text, handler);
            public Builder SetCancelable(bool cancelable) { d.Cancelable = cancelable; return this; }
            public Builder SetOnDismissListener(IDialogInterfaceOnDismissListener listener) { d.SetOnDismissListener(listener); return this; }
            /// <summary>
            /// Each Create or Show call gives the same dialog instance, whereas Android's builder
            /// makes a new dialog on each call.
            /// </summary>
            public AlertDialog Create() => d;
            public AlertDialog Show() { d.Show(); return d; }
            Builder Button(int which, string text, EventHandler<DialogClickEventArgs> handler) { d.Buttons.Add((which, text, handler)); return this; }
        }
    }

    public class Notification : Java.Lang.Object
    {
        internal string Title, Text;
        internal PendingIntent ContentIntent;
        internal bool Ongoing;
        internal readonly List<(string Title, PendingIntent Intent)> Actions = new();

        public class Builder : Java.Lang.Object
        {
            readonly Notification n = new();
            public Builder(Context context) { }
            /// <summary>
            /// The channel id is ignored, so a notification is not tied to any channel.
            /// </summary>
            public Builder(Context context, string channelId) { }
            public Builder SetContentTitle(string title) { n.Title = title; return this; }
            public Builder SetContentText(string text) { n.Text = text; return this; }
            /// <summary>
            /// The icon, the colour and, below, the time are ignored, so a notification carries
            /// only its title, text, content intent, ongoing flag and actions.
            /// </summary>
            public Builder SetSmallIcon(int icon) => this;
            public Builder SetColor(int argb) => this;
            public Builder SetContentIntent(PendingIntent intent) { n.ContentIntent = intent; return this; }
            public Builder SetOngoing(bool ongoing) { n.Ongoing = ongoing; return this; }
            public Builder SetWhen(long when) => this;
            /// <summary>
            /// Each Build call gives the same instance, so changes made after one Build also show
            /// in a notification built earlier.
            /// </summary>
            public Notification Build() => n;
        }
    }

    public enum NotificationImportance { None = 0, Min = 1, Low = 2, Default = 3, High = 4, Max = 5 }
    public enum NotificationPriority { Min = -2, Low = -1, Default = 0, High = 1, Max = 2 }

    public class NotificationChannel : Java.Lang.Object
    {
        /// <summary>
        /// The id, name and importance are all ignored, and creating a channel does nothing.
        /// </summary>
        public NotificationChannel(string id, string name, NotificationImportance importance) { }
    }

    /// <summary>The device's status bar. Cancel leaves the notification of a foreground service.</summary>
    public class NotificationManager : Java.Lang.Object
    {
        public void Notify(int id, Notification notification) => Device.Current.Notify(id, notification, null);
        public void Cancel(int id) => Device.Current.Cancel(p => p.Id == id);
        public void CancelAll() => Device.Current.Cancel(p => true);
        public void CreateNotificationChannel(NotificationChannel channel) { }
    }

    [Flags]
    public enum PendingIntentFlags { Mutable = 0x2000000, Immutable = 0x4000000, UpdateCurrent = 0x8000000, OneShot = 0x40000000 }

    /// <summary>An intent kept for later: Send starts the activity or service, or broadcasts it.</summary>
    public sealed class PendingIntent : Java.Lang.Object
    {
        readonly Intent intent;
        readonly int kind;

        /// <summary>
        /// The request code and flags are ignored, so each call makes a new pending intent from a
        /// copy of the intent, with no matching of existing ones and no UpdateCurrent or OneShot
        /// behaviour as Android has.
        /// </summary>
        PendingIntent(Intent intent, int kind) { this.intent = new Intent(intent); this.kind = kind; }

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new(intent, 0);
        public static PendingIntent GetService(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new(intent, 1);
        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new(intent, 2);

        public void Send()
        {
            var d = Device.Current;
            if (kind == 0) d.StartActivity(intent);
            else if (kind == 1) d.StartService(intent);
            else d.Broadcast(intent, d.Receivers, true);
        }
    }

    public enum Importance { Foreground = 100, Visible = 200, Service = 300, Background = 400 }

    /// <summary>Foreground while an activity of the app is in front.</summary>
    public class ActivityManager : Java.Lang.Object
    {
        public IList<RunningAppProcessInfo> RunningAppProcesses =>
            [new RunningAppProcessInfo { ProcessName = Device.Current.PackageName, Importance = Device.Current.Foreground ? Importance.Foreground : Importance.Background }];

        public class RunningAppProcessInfo : Java.Lang.Object
        {
            public Importance Importance { get; set; }
            public string ProcessName { get; set; }
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public ConfigChanges ConfigurationChanges { get; set; }
        public bool Exported { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public string Theme { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public bool DirectBootAware { get; set; }
        public bool Enabled { get; set; }
        public bool Exported { get; set; }
        public ForegroundService ForegroundServiceType { get; set; }
        public string Name { get; set; }
        public string Permission { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute(string[] actions) : Attribute
    {
        public string[] Actions => actions;
        public int Priority { get; set; }
    }
}
