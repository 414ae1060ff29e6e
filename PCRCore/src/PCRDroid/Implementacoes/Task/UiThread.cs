/*
 * Runs an action on the UI thread of the activity held in Navegacao.InstanciaAtualActivity at the
 * moment of the call. A null action is ignored. If that activity is null or finishing, the action
 * is dropped and only an analytics event naming the reason is sent, so callers get no sign that it
 * never ran.
 */
using Android.App;
using PCRCore.Interfaces;
using PCRCore.Util;
using PCRDroid.Util;
using System;

namespace PCRDroid.Implementacoes.Task {
    public class UiThread : IRunUiThread
    {
        readonly Activity activity;

        public UiThread(Activity activity)
        {
            this.activity = activity;
        }

        public void ExecuteOnUiThread(System.Action execute)
        {
            if (execute == null)
                return;

            if (Navegacao.InstanciaAtualActivity  != null && !Navegacao.InstanciaAtualActivity.IsFinishing) {
                Navegacao.InstanciaAtualActivity.RunOnUiThread(execute);
                return;
            }

            if (Navegacao.InstanciaAtualActivity == null) {
                BaseAppCenter.AppAnalytic("UiThreadAndroid", "Activity é nula null no metodo ExecuteOnUiThread", "");
                return;
            }
            BaseAppCenter.AppAnalytic("UiThreadAndroid", "Activity IsFinishing no metodo ExecuteOnUiThread", "");
        }
    }
}
