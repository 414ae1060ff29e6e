// Stand-in for the Android platform: Android.Views (views, view groups, the layout inflater that builds
// views from the app's layout XML, the view tree observer), Android.Views.InputMethods and Android.Widget.
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }
    public enum Keycode { Back = 4 }
    public class KeyEvent : Java.Lang.Object { }

    public class View : Java.Lang.Object
    {
        ViewStates visibility;
        ViewTreeObserver observer;
        internal ViewGroup Parent;
        internal Fragment Fragment;
        internal Activity Window; // set on an activity's root

        public View(Context context) => Context = context;

        public Context Context { get; }
        public int Id { get; set; } = -1;
        public bool Enabled { get; set; } = true;
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public ViewStates Visibility { get => visibility; set { if (visibility == value) return; visibility = value; Changed(); } }

        /// <summary>A shown view fills the device's 1080x1920 screen; a detached one has no size.</summary>
        public int Width => Host == null ? 0 : 1080;
        public int Height => Host == null ? 0 : 1920;
        public IBinder WindowToken => Host?.Token;
        public ViewTreeObserver ViewTreeObserver => Root.observer ??= new ViewTreeObserver();

        public event EventHandler Click;
        public virtual bool PerformClick() { Click?.Invoke(this, EventArgs.Empty); return Click != null; }
        public View FindViewById(int id) => Find(v => v.Id == id);
        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);
        public void SetBackgroundColor(Color color) { }
        public void SetBackgroundResource(int resid) { }

        internal View Root => Parent?.Root ?? this;
        internal Activity Host => Root.Window;
        internal bool Shown => visibility == ViewStates.Visible && (Parent?.Shown ?? Window != null);
        internal virtual IEnumerable<View> Children => [];
        internal virtual View Find(Func<View, bool> match) => match(this) ? this : null;
        internal void Changed() => Host?.ScheduleLayout();
    }

    public class ViewGroup : View
    {
        readonly List<View> children = new();

        public ViewGroup(Context context) : base(context) { }

        public int ChildCount => children.Count;
        public View GetChildAt(int index) => children[index];
        /// <summary>
        /// A child that already has a parent is moved here without complaint and stays in its old
        /// group's list too, while Android throws IllegalStateException for it.
        /// </summary>
        public void AddView(View child) { children.Add(child); child.Parent = this; Changed(); }
        public void RemoveView(View view) { if (children.Remove(view)) { view.Parent = null; Changed(); } }

        public void RemoveAllViews()
        {
            children.ForEach(c => c.Parent = null);
            children.Clear();
            Changed();
        }

        internal override IEnumerable<View> Children => children;
        internal override View Find(Func<View, bool> match) => base.Find(match) ?? children.Select(c => c.Find(match)).FirstOrDefault(v => v != null);

        public class LayoutParams : Java.Lang.Object
        {
            public LayoutParams(int width, int height) { Width = width; Height = height; }
            public int Width { get; set; }
            public int Height { get; set; }
        }
    }

    public sealed class ViewTreeObserver : Java.Lang.Object
    {
        readonly List<IOnGlobalLayoutListener> listeners = new();
        public interface IOnGlobalLayoutListener { void OnGlobalLayout(); }
        public void AddOnGlobalLayoutListener(IOnGlobalLayoutListener listener) => listeners.Add(listener);
        public void RemoveOnGlobalLayoutListener(IOnGlobalLayoutListener victim) => listeners.Remove(victim);
        internal void Dispatch() { foreach (var l in listeners.ToList()) l.OnGlobalLayout(); }
    }

    /// <summary>Builds views from the app's res/layout XML; a &lt;fragment&gt; element adds its fragment to the
    /// owner's child fragment manager (the activity's when inflated outside a fragment).</summary>
    public class LayoutInflater : Java.Lang.Object
    {
        static readonly XNamespace A = "http://schemas.android.com/apk/res/android";
        readonly Context context;
        readonly Fragment owner;

        internal LayoutInflater(Context context, Fragment owner) { this.context = context; this.owner = owner; }

        public static LayoutInflater From(Context context) => new(context, null);
        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var view = Build(Device.Current.Res.Layout(resource));
            // When a root is given but not attached, Android still uses it to build the view's
            // layout parameters; here it is ignored and the view keeps none.
            if (root == null || !attachToRoot) return view;
            root.AddView(view);
            return root;
        }

        View Build(XElement e)
        {
            var res = Device.Current.Res;
            string Attr(string name) => (string)e.Attribute(A + name);
            int id = res.Id(Attr("id"));
            View v;
            // Only the fragment tag and the widget tags listed below get their own classes; any
            // other tag becomes a FrameLayout when it has child elements and a plain View
            // otherwise, where Android builds the named class or fails with an InflateException.
            if (e.Name.LocalName == "fragment")
            {
                var name = Attr("name");
                var f = (Fragment)Activator.CreateInstance(name == "com.google.android.gms.maps.MapFragment" ? typeof(Android.Gms.Maps.MapFragment) : Device.Current.AppAssembly.GetType(name, true));
                (owner?.ChildFragmentManager ?? ((Activity)context).FragmentManager).Inflated(f, id);
                v = f.View ?? new View(context);
            }
            else v = e.Name.LocalName switch
            {
                "TextView" => new TextView(context),
                "Button" => new Button(context),
                "EditText" => new EditText(context),
                "CheckBox" => new CheckBox(context),
                "ProgressBar" => new ProgressBar(context),
                "LinearLayout" => new LinearLayout(context),
                "RelativeLayout" => new RelativeLayout(context),
                "FrameLayout" => new FrameLayout(context),
                "androidx.recyclerview.widget.RecyclerView" => new RecyclerView(context),
                _ => e.HasElements ? new FrameLayout(context) : new View(context)
            };
            v.Id = id;
            v.Enabled = Attr("enabled") != "false";
            v.Visibility = Attr("visibility") switch { "gone" => ViewStates.Gone, "invisible" => ViewStates.Invisible, _ => ViewStates.Visible };
            if (v is TextView t) { t.Text = res.Value(Attr("text")); t.Hint = res.Value(Attr("hint")); }
            if (v is CheckBox c) c.Checked = Attr("checked") == "true";
            foreach (var child in e.Elements()) ((ViewGroup)v).AddView(Build(child));
            return v;
        }
    }
}

namespace Android.Views.InputMethods
{
    public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1, NotAlways = 2 }
    public class InputMethodManager : Java.Lang.Object
    {
        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags) => windowToken != null;
    }
}

namespace Android.Widget
{
    using Android.Views;

    public class TextView : View
    {
        string text = "";
        public TextView(Context context) : base(context) { }
        public string Text { get => text; set => text = value ?? ""; }
        public string Hint { get; set; }
        public void SetTextColor(Color color) { }
        public void SetCompoundDrawablesWithIntrinsicBounds(int left, int top, int right, int bottom) { }
    }

    public class Button : TextView { public Button(Context context) : base(context) { } }
    public class EditText : TextView { public EditText(Context context) : base(context) { } }
    public class ProgressBar : View { public ProgressBar(Context context) : base(context) { } }
    public class LinearLayout : ViewGroup { public LinearLayout(Context context) : base(context) { } }
    public class FrameLayout : ViewGroup { public FrameLayout(Context context) : base(context) { } }

    /// <summary>A click toggles Checked, then raises Click.</summary>
    public class CheckBox : Button
    {
        public CheckBox(Context context) : base(context) { }
        public bool Checked { get; set; }
        public override bool PerformClick() { Checked = !Checked; return base.PerformClick(); }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }
        public new class LayoutParams(int width, int height) : ViewGroup.LayoutParams(width, height)
        {
            /// <summary>
            /// Margins are ignored here, while Android keeps them and uses them in layout.
            /// </summary>
            public void SetMargins(int left, int top, int right, int bottom) { }
        }
    }

    public enum ToastLength { Short = 0, Long = 1 }

    /// <summary>Shown toasts are listed by the device. A text toast has no View (as on Android 11+).</summary>
    public class Toast : Java.Lang.Object
    {
        string text;
        public View View { get; set; }
        /// <summary>
        /// The duration is ignored here, and the context is never read.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new() { text = text };
        public void Show() => Device.Current.AddToast(text);
    }
}
