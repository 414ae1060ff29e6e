// Stand-in for the Android platform: the AndroidX libraries the app uses (AppCompat, Core's
// NotificationCompat, JobIntentService and ContextCompat, LocalBroadcastManager, RecyclerView).
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : Activity { }
}

namespace AndroidX.AppCompat.Widget
{
    public class Toolbar : ViewGroup { public Toolbar(Context context) : base(context) { } }
}

namespace AndroidX.Core.App
{
    public static class NotificationCompat
    {
        public class Builder : Java.Lang.Object
        {
            readonly Notification n = new();
            /// <summary>
            /// Both constructors ignore their arguments in this stub, unlike AndroidX, whose
            /// channelId constructor sets the notification's channel.
            /// </summary>
            public Builder(Context context) { }
            public Builder(Context context, string channelId) { }
            public Builder SetContentTitle(string title) { n.Title = title; return this; }
            public Builder SetContentText(string text) { n.Text = text; return this; }
            /// <summary>
            /// SetSmallIcon, SetColor, SetPriority and SetWhen return the builder without storing
            /// anything in this stub; in AndroidX each sets that field on the built notification.
            /// </summary>
            public Builder SetSmallIcon(int icon) => this;
            public Builder SetColor(int argb) => this;
            public Builder SetContentIntent(PendingIntent intent) { n.ContentIntent = intent; return this; }
            public Builder SetOngoing(bool ongoing) { n.Ongoing = ongoing; return this; }
            public Builder AddAction(Action action) { n.Actions.Add((action.Title, action.Intent)); return this; }
            public Builder SetPriority(int priority) => this;
            public Builder SetWhen(long when) => this;
            public Notification Build() => n;
        }

        public class Action : Java.Lang.Object
        {
            internal string Title;
            internal PendingIntent Intent;

            public class Builder : Java.Lang.Object
            {
                readonly Action a;
                public Builder(int icon, string title, PendingIntent intent) => a = new Action { Title = title, Intent = intent };
                public Action Build() => a;
            }
        }
    }

    /// <summary>EnqueueWork runs OnHandleWork of the service's one instance on a worker thread.</summary>
    public abstract class JobIntentService : Service
    {
        public static void EnqueueWork(Context context, Java.Lang.Class cls, int jobId, Intent work) => Android.Device.Current.EnqueueWork(cls.Type, work);
        protected abstract void OnHandleWork(Intent intent);
        internal void HandleWork(Intent intent) => OnHandleWork(intent);
        public override IBinder OnBind(Intent intent) => null;
    }
}

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        public static Permission CheckSelfPermission(Context context, string permission) => context.CheckSelfPermission(permission);
        public static void StartForegroundService(Context context, Intent intent) => context.StartForegroundService(intent);
        public static int GetColor(Context context, int id) => Android.Device.Current.Res.Color(id);
    }
}

namespace AndroidX.LocalBroadcastManager.Content
{
    /// <summary>Broadcasts inside the app, delivered on the main thread.</summary>
    public sealed class LocalBroadcastManager : Java.Lang.Object
    {
        static Android.Device D => Android.Device.Current;
        /// <summary>
        /// This stub returns a new object on each call, where AndroidX returns one shared instance;
        /// receivers still meet because registrations live in
        /// Android.Device.Current.LocalReceivers.
        /// </summary>
        public static LocalBroadcastManager GetInstance(Context context) => new();
        public void RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) { lock (D.LocalReceivers) D.LocalReceivers.Add((receiver, filter, D.Application)); }
        public void UnregisterReceiver(BroadcastReceiver receiver) { lock (D.LocalReceivers) D.LocalReceivers.RemoveAll(r => r.R == receiver); }
        public bool SendBroadcast(Intent intent) { D.Broadcast(intent, D.LocalReceivers, false); return true; }
    }
}

namespace AndroidX.RecyclerView.Widget
{
    /// <summary>Shows one view holder per adapter item as its children.</summary>
    public class RecyclerView : ViewGroup
    {
        Adapter adapter;

        public RecyclerView(Context context) : base(context) { }

        /// <summary>
        /// The layout manager is ignored in this stub, while an AndroidX RecyclerView lays out
        /// nothing without one.
        /// </summary>
        public void SetLayoutManager(LayoutManager layout) { }
        public void SetAdapter(Adapter adapter) { this.adapter = adapter; adapter.Owner = this; Rebuild(); }

        /// <summary>
        /// Every item gets a new holder on each rebuild in this stub, unlike AndroidX, which
        /// creates holders only for visible items and recycles them.
        /// </summary>
        internal void Rebuild()
        {
            RemoveAllViews();
            for (int i = 0; i < adapter.ItemCount; i++)
            {
                var holder = adapter.OnCreateViewHolder(this, adapter.GetItemViewType(i));
                adapter.OnBindViewHolder(holder, i);
                AddView(holder.ItemView);
            }
        }

        public abstract class Adapter : Java.Lang.Object
        {
            internal RecyclerView Owner;
            public abstract int ItemCount { get; }
            public virtual int GetItemViewType(int position) => 0;
            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
            public abstract void OnBindViewHolder(ViewHolder holder, int position);
            public void NotifyDataSetChanged() => Owner?.Rebuild();
        }

        public abstract class ViewHolder(View itemView) : Java.Lang.Object
        {
            public View ItemView => itemView;
        }

        public abstract class LayoutManager : Java.Lang.Object { }
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager { public LinearLayoutManager(Context context) { } }
}
