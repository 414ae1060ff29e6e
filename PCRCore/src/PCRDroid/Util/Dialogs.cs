/*
 * Shows the app's alert dialogs and error toasts from any screen. Simple alerts and yes/no prompts
 * are skipped while the app is not in the foreground, as judged by Ferramentas.AppIsMinimized.
 * Failures are reported to crash tracking rather than thrown. A yes/no prompt returns a Task<bool>
 * that is completed by a button, a dismissal, an expiry timer or an error. The static flag allows
 * only one prompt open at a time, and the last prompt shown stays reachable through dialogSimNao.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Google.Android.Material.Snackbar;
using Microsoft.AppCenter.Crashes;
using PCRCore.Util;

namespace PCRDroid.Util
{
    internal static class Dialogs
    {
        /// <summary>
        /// True while a yes/no prompt is open. A second prompt asked for meanwhile is not shown and
        /// its task completes as false.
        /// </summary>
        private static bool flagAlerta = false;
        // Atributos
        public static AlertDialog dialogSimNao;

        private static Snackbar snackbar;
        private static Snackbar snackbarGPS;

        /// <summary>
        /// Alerta do tipo Dialog simples
        /// </summary>
        /// <param name="activity"></param>
        /// <param name="msg"></param>
        internal static Android.App.Dialog AlertaSimples(Activity activity, string msg,
        [System.Runtime.CompilerServices.CallerMemberName] string nomeMetodoChamou = null)
        {
            // The caller name, filled in through CallerMemberName, is only logged. This overload
            // then delegates with a fixed title and an Ok button.
            Android.Util.Log.Info("PCR", nomeMetodoChamou ?? "Não identificado");

            // Returns null without showing anything while the app is in the background, so callers
            // must allow for a null dialog.
            if (Ferramentas.AppIsMinimized(activity))
                return null;

            return AlertaSimples(
                activity,
                "Alerta",
                msg,
                "Ok",
                null,
                "AlertaSimples"
            );
        }

        /// <summary>
        /// Alerta do tipo Dialog simples
        /// </summary>
        /// <param name="title"></param>
        /// <param name="msg"></param>
        /// <param name="cmd"></param>
        internal static Android.App.Dialog AlertaSimples(Activity activity, string title, string msg, string cmd, Action action = null,
        [System.Runtime.CompilerServices.CallerMemberName] string nomeMetodoChamou = null)
        {
            try
            {
                Android.Util.Log.Info("PCR", nomeMetodoChamou ?? "Não identificado");

                if (Ferramentas.AppIsMinimized(activity))
                {
                    Android.Util.Log.Info("PCR", "AlertaSimples minimizado");
                    return null;
                }

                // A missing or destroyed activity cannot host a dialog. The thrown exception lands
                // in the general catch below, which reports it and returns null.
                if (activity == null || activity.IsDestroyed) throw new Exception();

                AlertDialog.Builder builder = new AlertDialog.Builder(activity);
                builder.SetTitle(title);
                builder.SetMessage(msg);

                // Without an action the neutral button only closes the dialog. With one, the
                // action runs when the button is clicked, and the dialog closes either way.
                if (action == null)
                    builder.SetNeutralButton(cmd, (s, e) =>
                    {
                    });
                else
                    builder.SetNeutralButton(cmd, (s, e) =>
                    {
                        action();
                    });

                AlertDialog dialog = builder.Create();

                dialog.Show();

                return dialog;
            }
            catch (Java.Lang.IllegalArgumentException ex)
            {
                // IllegalArgumentException is reported only through BaseAppCenter, while other
                // exceptions also go to Crashes.TrackError. Both paths return null.
                BaseAppCenter.AppCrash(ex, "Util Dialog Simples", "");
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                BaseAppCenter.AppCrash(ex, "Util Dialog Simples", "");
            }
            return null;
        }

        /// <summary>
        /// Alerta tipo Dialog sim - nao
        /// </summary>
        /// <param name="titulo"></param>
        /// <param name="mensagem"></param>
        /// <param name="botaoPositivo"></param>
        /// <param name="botaoNegativo"></param>
        public static Task<bool> AlertaSimNaoComTempoExpiracao(
            Activity activity,
            string titulo,
            string mensagem,
            string botaoPositivo,
            string botaoNegativo,
            int tempoExpiracao,
            [System.Runtime.CompilerServices.CallerMemberName] string nomeMetodoChamou = null
        )
        {
            Android.Util.Log.Info("PCR", $"AlertaSimNaoComTempoExpiracao chamdo por {nomeMetodoChamou}");

            // The task is returned at once, and the dialog is built later on the UI thread. Every
            // path uses TrySetResult, so only the first of button, dismissal, timer or error
            // decides the result.
            var tcs = new TaskCompletionSource<bool>();
            if (!flagAlerta)
            {
                // The flag is set before posting to the UI thread, so a second call that arrives
                // before the dialog exists is also refused.
                flagAlerta = true;
                activity.RunOnUiThread(() =>
                {
                    try
                    {
                        AlertDialog.Builder alert = new AlertDialog.Builder(activity);
                        alert.SetTitle(titulo);
                        alert.SetMessage(mensagem);
                        // Clicking either button also dismisses the dialog, which fires the
                        // dismiss listener. Its TrySetResult(false) is then ignored, because the
                        // button has already completed the task.
                        alert.SetPositiveButton(botaoPositivo, delegate (object sender, DialogClickEventArgs args)//ok
                        {
                            flagAlerta = false;
                            tcs.TrySetResult(true);
                        });
                        alert.SetNegativeButton(botaoNegativo, delegate (object sender, DialogClickEventArgs args)//cancel
                        {
                            flagAlerta = false;
                            tcs.TrySetResult(false);
                        });
                        // Not cancelable, so Back and outside taps cannot close it. Only the
                        // buttons, the timer or a dismissal in code end the prompt.
                        alert.SetCancelable(false);
                        alert.SetOnDismissListener(new OnDismissListener(() =>
                        {
                            flagAlerta = false;
                            tcs.TrySetResult(false);
                        }));
                        AlertDialog criaAlerta = alert.Show();
                        dialogSimNao = criaAlerta;

                        // tempoExpiracao is in seconds, so 10 gives a 10000 ms delay. Zero or a
                        // negative value, which AlertaSimNao passes, leaves the prompt open until
                        // it is answered.
                        if (tempoExpiracao > 0)
                        {
                            new Handler().PostDelayed(() =>
                            {
                                try
                                {
                                    // In the background the dialog stays on screen. The finally
                                    // block still clears the flag and completes the task as false,
                                    // so a later answer no longer counts.
                                    if (!Ferramentas.AppIsMinimized(activity))
                                    {
                                        if (criaAlerta?.IsShowing == true)
                                        {
                                            flagAlerta = false;
                                            criaAlerta?.Dismiss();
                                        }
                                    }
                                }
                                catch (Java.Lang.IllegalArgumentException exx)
                                {
                                    Android.Util.Log.Debug("PCR", "Alert tentou Dismiss e estava nulo ou não visivel");
                                    BaseAppCenter.AppCrash(exx, "Alerta SIM-NÂO", "");
                                    flagAlerta = false;
                                }
                                finally
                                {
                                    // Runs whether or not the dialog was dismissed, so an expired
                                    // prompt always reads as false.
                                    flagAlerta = false;
                                    tcs.TrySetResult(false);
                                }
                            }, (tempoExpiracao * 1000));
                        }
                    }
                    catch (Java.Lang.IllegalArgumentException ex)
                    {
                        // A failure while building or showing the dialog answers false and frees
                        // the flag, so later prompts are not blocked.
                        BaseAppCenter.AppCrash(ex, "Util Dialog Simples", "");
                        tcs.TrySetResult(false);
                        flagAlerta = false;
                    }
                    catch (Exception ex)
                    {
                        Crashes.TrackError(ex);
                        BaseAppCenter.AppCrash(ex, "Util Dialog Simples", "");
                        tcs.TrySetResult(false);
                        flagAlerta = false;
                    }
                });
            }
            else
                tcs.TrySetResult(false);
            return tcs.Task;
        }

        public static Task<bool> AlertaSimNao(
            Activity activity,
            string titulo,
            string mensagem,
            string botaoPositivo,
            string botaoNegativo,
            [System.Runtime.CompilerServices.CallerMemberName] string nomeMetodoChamou = null
        )
        {
            // Same prompt with an expiry of 0, so it waits for an answer with no timer.
            return AlertaSimNaoComTempoExpiracao(
                activity,
                titulo,
                mensagem,
                botaoPositivo,
                botaoNegativo,
                0,
                nomeMetodoChamou
            );
        }

        public static void Erro(string texto)
        {
            // Text longer than 180 characters is cut to its first 180; null text stays null. The
            // toast uses the application context, so it needs no activity.
            texto = texto?.Length > 180 ? texto.Substring(0, 180) : texto;
            Toast toast = Toast.MakeText(Application.Context, texto, ToastLength.Long);
            // The red background and white text are applied only when the toast exposes its view.
            // Otherwise the toast shows with its default look.
            if (toast.View != null)
            {
                //Mudando a cor de background da toast
                toast.View.FindViewById<TextView>(Android.Resource.Id.Message).SetBackgroundColor(Color.Red);
                //Mudando a cor do texto da toast
                toast.View.FindViewById<TextView>(Android.Resource.Id.Message).SetTextColor(Color.White);
                //Mudando a cor de background da toast
                toast.View.SetBackgroundColor(Color.Red);
            }
            toast.Show();
        }


        /// <summary>
        /// Consumes the Back key by returning true, so the dialog ignores it, and lets every other
        /// key through.
        /// </summary>
        class DialogInterfaceOnKeyListener : Java.Lang.Object, IDialogInterfaceOnKeyListener
        {
            bool IDialogInterfaceOnKeyListener.OnKey(IDialogInterface dialog, [GeneratedEnum] Keycode keyCode, KeyEvent e)
            {
                //bloqueia funcionamento do botão VOLTAR (backbutton)
                if (keyCode == Keycode.Back)
                    return true;
                return false;
            }
        }


        public static void MostrarSnackbar(Activity activity, string mensagem)
        {
        }

        public static void MostrarSnackbarGPS(Activity activity, string mensagem)
        {
        }

        public static void EscondeSnackBarGPS()
        {
            // Dismisses the GPS snackbar only if one is held. The reference is kept after
            // dismissing.
            if (snackbarGPS != null)
            {
                snackbarGPS.Dismiss();
            }
        }

        /// <summary>
        /// Adapts a C# Action to Android's dismiss listener interface, so the yes/no prompt can
        /// pass a lambda to SetOnDismissListener.
        /// </summary>
        sealed class OnDismissListener : Java.Lang.Object, IDialogInterfaceOnDismissListener
        {
            readonly Action action;

            public OnDismissListener(Action action)
            {
                this.action = action;
            }

            public void OnDismiss(IDialogInterface dialog)
            {
                action.Invoke();
            }
        }
    }
}
