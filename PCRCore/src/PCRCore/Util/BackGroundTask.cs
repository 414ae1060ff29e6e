/*
 * Runs a caller-supplied work delegate with optional pre- and post-hooks and routes each exception
 * type to its own callback, while IsActive shows whether a run is in progress. Execute and
 * ExecuteDominio run on the thread pool, each creating a fresh CancellationTokenSource that
 * cancels itself after CancelAfterMiliseconds. ExecuteMulti runs synchronously with a caller-owned
 * token and also reports every error through Crashes.TrackError. Callbacks are invoked with ?. so
 * unset ones are skipped, but the work delegate is called directly. The first two constructors set
 * MyRunInBackGround, which only Execute uses, and the third sets MyRunInBackGroundWithDominio,
 * which the other two methods use. A mismatch raises NullReferenceException, which reaches
 * MyOnError as text.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AppCenter.Crashes;
using PCRCore.Exceptions;

namespace PCRCore.Util
{
    internal class BackGroundTask
    {
        public System.Action MyOnPreExecute { get; private set; }
        public System.Action<CancellationToken> MyRunInBackGround { get; private set; }
        public System.Action<CancellationToken, string> MyRunInBackGroundWithDominio { get; private set; }
        public System.Action MyOnPostExecute { get; private set; }
        public System.Action MyOnCancel { get; private set; }
        public System.Action<string> MyOnError { get; private set; }
        public System.Action<string> MyOnValidationException { get; private set; }
        public System.Action<string> MyOnCredencialException { get; private set; }
        public System.Action<string,string> MyOnCredencialExceptionWithDominio { get; private set; }
        public System.Action<string> MyOnPermissaoException { get; private set; }
        public System.Action<string> MyOnPCRException { get; private set; }
        public System.Action<string> MyOnServidorException { get; private set; }
        /// <summary>
        /// Defaults to 20000 in every constructor, which is 20 seconds before the token is
        /// cancelled.
        /// </summary>
        public int CancelAfterMiliseconds { get; private set; }
        /// <summary>
        /// Set true when a run starts and cleared in finally. For Execute and ExecuteDominio it
        /// goes true before the task starts and false only when the task ends.
        /// </summary>
        public bool IsActive { get; private set; }
        /// <summary>
        /// Set only by the third constructor. The Execute methods use their dominio parameter
        /// instead.
        /// </summary>
        public string Dominio { get; private set; }

        /// <summary>
        /// Replaced on each Execute or ExecuteDominio call. Cancelling it stops only the newest
        /// run, and only at a point where the token is observed.
        /// </summary>
        public CancellationTokenSource MyCancellationTokenSource;

        /// <summary>
        /// Sets no pre- or post-hook and no domain-aware credential callback, so after a successful
        /// run nothing further is called.
        /// </summary>
        public BackGroundTask(
            System.Action<CancellationToken> myRunInBackGround,
            System.Action myOnCancel,
            System.Action<string> myOnError,
            System.Action<string> myOnValidationException,
            System.Action<string> myOnCredencialException,
            System.Action<string> myOnPermissaoException,
            System.Action<string> myOnPCRException,
            System.Action<string> myOnServidorException,
        int cancelAfterMiliseconds = 20000)
        {
            this.MyRunInBackGround = myRunInBackGround;
            this.MyOnCancel = myOnCancel;
            this.MyOnError = myOnError;
            this.MyOnValidationException = myOnValidationException;
            this.MyOnCredencialException = myOnCredencialException;
            this.MyOnPermissaoException = myOnPermissaoException;
            this.CancelAfterMiliseconds = cancelAfterMiliseconds;
            this.MyOnPCRException = myOnPCRException;
            this.MyOnServidorException = myOnServidorException;
        }
        /// <summary>
        /// taskToExecute becomes the pre-execute hook. The permission callback is optional and is
        /// skipped when left null.
        /// </summary>
        public BackGroundTask(
            System.Action taskToExecute,
            System.Action<CancellationToken> myRunInBackGround,
            System.Action myOnPostExecute,
            System.Action myOnCancel,
            System.Action<string> myOnError,
            System.Action<string> myOnValidationException,
            System.Action<string> myOnPCRException,
            System.Action<string, string> myOnCredencialExceptionWithDominio,
            System.Action<string> myOnServidorException,
            System.Action<string> myOnPermissaoException = null,
        int cancelAfterMiliseconds = 20000)
        {
            this.MyOnPreExecute = taskToExecute;
            this.MyRunInBackGround = myRunInBackGround;
            this.MyOnPostExecute = myOnPostExecute;
            this.MyOnCancel = myOnCancel;
            this.MyOnError = myOnError;
            this.MyOnValidationException = myOnValidationException;
            this.MyOnCredencialExceptionWithDominio = myOnCredencialExceptionWithDominio;
            this.MyOnPermissaoException = myOnPermissaoException;
            this.CancelAfterMiliseconds = cancelAfterMiliseconds;
            this.MyOnPCRException = myOnPCRException;
            this.MyOnServidorException = myOnServidorException;
        }
        public BackGroundTask(
            System.Action myOnPreExecute,
            System.Action<CancellationToken, string> myRunInBackGroundWithDominio,
            System.Action myOnPostExecute,
            System.Action myOnCancel,
            System.Action<string> myOnError,
            System.Action<string> myOnValidationException,
            System.Action<string> myOnPCRException,
            System.Action<string, string> myOnCredencialExceptionWithDominio,
            System.Action<string> myOnServidorException,
            System.Action<string> myOnPermissaoException = null,
        int cancelAfterMiliseconds = 20000, string dominio = ""
)
        {
            this.MyOnPreExecute = myOnPreExecute;
            this.MyRunInBackGroundWithDominio = myRunInBackGroundWithDominio;
            this.MyOnPostExecute = myOnPostExecute;
            this.MyOnCancel = myOnCancel;
            this.MyOnError = myOnError;
            this.MyOnValidationException = myOnValidationException;
            this.MyOnCredencialExceptionWithDominio = myOnCredencialExceptionWithDominio;
            this.MyOnPermissaoException = myOnPermissaoException;
            this.CancelAfterMiliseconds = cancelAfterMiliseconds;
            this.MyOnPCRException = myOnPCRException;
            this.MyOnServidorException = myOnServidorException;
            this.Dominio = dominio;
        }

        /// <summary>
        /// Runs on the caller's thread without the pre-execute hook. The exception types are caught
        /// most specific first, since the final Exception clause would otherwise swallow them all.
        /// </summary>
        public void ExecuteMulti(CancellationToken ct, string dominio)
        {
            IsActive = true;

            try
            {
                MyRunInBackGroundWithDominio(ct, dominio);

                // A cancellation that arrives while the work runs, but which the work itself
                // ignores, is turned into OperationCanceledException here. That path goes to
                // MyOnCancel instead of MyOnPostExecute.
                ct.ThrowIfCancellationRequested();
                MyOnPostExecute?.Invoke();
            }
            catch (PcrException ex)
            {
                Crashes.TrackError(ex);
                MyOnPCRException?.Invoke(ex.Message);
            }
            catch (OperationCanceledException ex)
            {
                Crashes.TrackError(ex);
                MyOnCancel?.Invoke();
            }
            catch (ValidationException ex)
            {
                Crashes.TrackError(ex);
                MyOnValidationException?.Invoke(ex.Message);
            }
            catch (CredencialException ex)
            {
                Crashes.TrackError(ex);
                MyOnCredencialExceptionWithDominio?.Invoke(ex.Message, dominio);
            }
            catch (PermissaoException ex)
            {
                Crashes.TrackError(ex);
                BaseAppCenter.AppCrash(ex);
                MyOnPermissaoException?.Invoke(ex.Message);
            }
            catch (ServidorException ex)
            {
                Crashes.TrackError(ex);
                BaseAppCenter.AppCrash(ex);
                MyOnServidorException?.Invoke(ex.Message);
            }
            catch (ErroException ex)
            {
                Crashes.TrackError(ex);
                BaseAppCenter.AppCrash(ex);
                MyOnError?.Invoke(ex.Message);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                BaseAppCenter.AppCrash(ex);
                // Unexpected errors pass ToString, which includes the type and stack trace, while
                // known types pass only Message.
                MyOnError?.Invoke(ex.ToString());
            }
            finally
            {
                IsActive = false;
            }
        }

        public void ExecuteDominio(string dominio)
        {
            IsActive = true;

            MyCancellationTokenSource = new CancellationTokenSource(); 
            // Generic cancel exception
            CancellationToken ct = MyCancellationTokenSource.Token;

            // The token is not passed to Task.Run, so a cancellation that comes before the task
            // starts still runs the delegate, which ends in MyOnCancel and clears IsActive.
            Task.Run(() =>
            {
                try
                {
                    // Checked before the pre-hook and again before the work, so a run cancelled
                    // early never starts the work.
                    ct.ThrowIfCancellationRequested();

                    MyOnPreExecute?.Invoke();

                    ct.ThrowIfCancellationRequested();

                    MyRunInBackGroundWithDominio(ct, dominio);

                    // No token check follows the work, so a cancellation that comes after it
                    // returns still lets the post-hook run.
                    MyOnPostExecute?.Invoke();
                }
                catch (PcrException ex)
                {
                    MyOnPCRException?.Invoke(ex.Message);
                }
                catch (OperationCanceledException ex)
                {
                    MyOnCancel?.Invoke();
                }
                catch (ValidationException ex)
                {
                    MyOnValidationException?.Invoke(ex.Message);
                }
                catch (CredencialException ex)
                {
                    // Both credential callbacks are called, and whichever ones the constructor set
                    // receive the message.
                    BaseAppCenter.AppCrash(ex);
                    MyOnCredencialException?.Invoke(ex.Message);
                    MyOnCredencialExceptionWithDominio?.Invoke(ex.Message, dominio);
                }
                catch (PermissaoException ex)
                {
                    BaseAppCenter.AppCrash(ex);
                    MyOnPermissaoException?.Invoke(ex.Message);
                }
                catch (ErroException ex)
                {
                    BaseAppCenter.AppCrash(ex);
                    MyOnError?.Invoke(ex.Message);
                }
                catch (ServidorException ex)
                {
                    BaseAppCenter.AppCrash(ex);
                    MyOnServidorException?.Invoke(ex.Message);
                }
                catch (Exception ex)
                {
                    BaseAppCenter.AppCrash(ex);
                    MyOnError?.Invoke(ex.ToString());
                }
                finally
                {
                    IsActive = false;
                }
            });

            // Specific cancel exception on long timeout
            MyCancellationTokenSource.CancelAfter(CancelAfterMiliseconds);
        }
        /// <summary>
        /// Same flow as ExecuteDominio but runs MyRunInBackGround with no domain. Credential and
        /// permission errors here are not passed to BaseAppCenter.AppCrash.
        /// </summary>
        public void Execute()
        {
            IsActive = true;

            MyCancellationTokenSource = new CancellationTokenSource(); 

            // Generic cancel exception
            CancellationToken ct = MyCancellationTokenSource.Token;

            Task.Run(() =>
            {
                try
                {
                    ct.ThrowIfCancellationRequested();

                    MyOnPreExecute?.Invoke();

                    ct.ThrowIfCancellationRequested();

                    MyRunInBackGround(ct);

                    MyOnPostExecute?.Invoke();
                }
                catch (PcrException ex)
                {
                    MyOnPCRException?.Invoke(ex.Message);
                }
                catch (OperationCanceledException ex)
                {
                    MyOnCancel?.Invoke();
                }
                catch (ValidationException ex)
                {
                    MyOnValidationException?.Invoke(ex.Message);
                }
                catch (CredencialException ex)
                {
                    MyOnCredencialException?.Invoke(ex.Message);
                    // No domain is known in this path, so the domain-aware callback receives an
                    // empty string.
                    MyOnCredencialExceptionWithDominio?.Invoke(ex.Message,"");
                }
                catch (PermissaoException ex)
                {
                    MyOnPermissaoException?.Invoke(ex.Message);
                }
                catch (ErroException ex)
                {
                    BaseAppCenter.AppCrash(ex);
                    MyOnError?.Invoke(ex.Message);
                }
                catch (ServidorException ex)
                {
                    BaseAppCenter.AppCrash(ex);
                    MyOnServidorException?.Invoke(ex.Message);
                }
                catch (Exception ex)
                {
                    BaseAppCenter.AppCrash(ex);
                    MyOnError?.Invoke(ex.ToString());
                }
                finally
                {
                    IsActive = false;
                }
            });

            // Specific cancel exception on long timeout
            MyCancellationTokenSource.CancelAfter(CancelAfterMiliseconds);
        }
    }
}
