/*
 * Lets shared code run an action on the UI thread.
 */
using System;

namespace PCRCore.Interfaces
{
    public interface IRunUiThread
    {
        void ExecuteOnUiThread(Action execute);
    }
}
