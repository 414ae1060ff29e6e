/*
 * Adapts a plain callback into an Android global-layout listener, so the callback runs each time
 * the view tree finishes a layout pass.
 */
namespace PCRDroid
{
    internal class GlobalLayoutFrame :Java.Lang.Object, Android.Views.ViewTreeObserver.IOnGlobalLayoutListener
    {
        private Action aSnackBar;

        public GlobalLayoutFrame(Action aSnackbar)
        {
            aSnackBar = aSnackbar;
        }

        public void Dispose()
        {
            base.Dispose();
        }

        public void OnGlobalLayout()
        {
            // With a null callback, each layout notification does nothing.
            if (aSnackBar != null)
                aSnackBar();
        }
    }
    
}
