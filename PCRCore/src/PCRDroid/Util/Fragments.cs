/*
 * Manages the activity's fragment back stack for screen navigation. Every push or replace names
 * its back stack entry with the same tag as the fragment. That lets the top entry's name both
 * identify the current screen and find the top fragment again. Most operations return without
 * changes while the app is in the background, commit allowing state loss, and report
 * IllegalStateException to crash tracking instead of throwing. ResolveChamadaFragment combines
 * them: it trims the stack, then pushes or replaces.
 */
using System;
using System.Runtime.CompilerServices;
using Android.App;
using Android.OS;
using AndroidX.AppCompat.App;
using Java.Lang;
using Microsoft.AppCenter.Crashes;
using PCRCore.Util;

namespace PCRDroid.Util
{
    internal static class Fragments
    {
        /// <summary>
        /// Starts a transaction on activity.FragmentManager, the same manager every other method
        /// here uses.
        /// </summary>
        private static FragmentTransaction GeraTransaction(AppCompatActivity activity)
        {
            FragmentManager fm = activity.FragmentManager;
            return fm.BeginTransaction();
        }

        /// <summary>
        /// Adds the fragment on top of the current one in the container without removing it, and
        /// records a back stack entry named tag. The bundle is assigned even when it is null.
        /// CommitAllowingStateLoss lets the commit go ahead after the activity has saved its state.
        /// </summary>
        internal static void EmpilharFragment(Activity activity, int resourceId, Fragment fragment, int resourceIdForTitle, string tag, Bundle bundle = null)
        {
            try
            {
                if (Ferramentas.AppIsMinimized(activity))
                    return;

                fragment.Arguments = bundle;
                FragmentManager fm = activity.FragmentManager;
                FragmentTransaction FT = fm.BeginTransaction();
                FT.Add(resourceId, fragment, tag);
                FT.AddToBackStack(tag);
                FT.CommitAllowingStateLoss();
                activity.ActionBar?.SetTitle(resourceIdForTitle);
            }
            catch (IllegalStateException aes)
            {
                Crashes.TrackError(aes);
                Android.Util.Log.Info("PCR", "EmpilharFragment: " + aes.Message);
                BaseAppCenter.AppCrash(aes, "Fragments", "");
            }
        }

        /// <summary>
        /// Same steps as the Activity overload. Callers holding an AppCompatActivity bind to this
        /// one as the more specific match.
        /// </summary>
        internal static void EmpilharFragment(AppCompatActivity activity, int resourceId, Fragment fragment, int resourceIdForTitle, string tag, Bundle bundle = null)
        {
            try
            {
                if (Ferramentas.AppIsMinimized(activity))
                    return;

                fragment.Arguments = bundle;
                FragmentManager fm = activity.FragmentManager;
                FragmentTransaction FT = fm.BeginTransaction();
                FT.Add(resourceId, fragment, tag);
                FT.AddToBackStack(tag);
                FT.CommitAllowingStateLoss();
                activity.ActionBar?.SetTitle(resourceIdForTitle);
            }
            catch (IllegalStateException aes)
            {
                Crashes.TrackError(aes);
                Android.Util.Log.Info("PCR", "EmpilharFragment: " + aes.Message);
                BaseAppCenter.AppCrash(aes, "Fragments", "");
            }
        }

        internal static void SubstituirFragment(
                Activity activity,
                int resourceId,
                Fragment fragment,
                int resourceIdForTitle,
                string tag,
                Bundle bundle = null
            )
        {
            try
            {
                if (activity != null)
                {
                    // Asking for the screen already on top does nothing, so repeated requests do
                    // not stack copies.
                    if (FragmentTopoTag(activity) == tag)
                        return;

                    fragment.Arguments = bundle;

                    FragmentManager fm = activity.FragmentManager;
                    FragmentTransaction FT = fm.BeginTransaction();
                    FT.Replace(resourceId, fragment, tag);

                    // Popping the current top entry first lets the replace's entry take its place,
                    // so the stack depth stays the same. For example, [A, B] with D requested
                    // becomes [A, D].
                    activity.FragmentManager.PopBackStackImmediate();
                    FT.AddToBackStack(tag);
                    FT.CommitAllowingStateLoss();

                    activity.ActionBar?.SetTitle(resourceIdForTitle);
                }
            }
            catch (IllegalStateException aes)
            {
                Crashes.TrackError(aes);
                Android.Util.Log.Info("PCR", "SubstituirFragment:" + aes.Message);
                BaseAppCenter.AppCrash(aes, "Fragments", "");
            }
        }


        /// <summary>
        /// Removes the fragment found by the top entry's tag and pops that entry at once. The new
        /// title is applied only when a resource id is given.
        /// </summary>
        internal static void RetirarFragment(Activity activity, int? resourceIdForNewTitle = null)
        {
            try
            {
                if (Ferramentas.AppIsMinimized(activity))
                    return;

                FragmentManager fm = activity.FragmentManager;
                FragmentTransaction FT = fm.BeginTransaction();
                FT.Remove(FragmentTopo(activity));

                activity.FragmentManager.PopBackStackImmediate();
                FT.CommitAllowingStateLoss();

                if (resourceIdForNewTitle != null)
                    activity.SetTitle(resourceIdForNewTitle.Value);
            }
            catch (IllegalStateException aes)
            {
                Crashes.TrackError(aes);
                BaseAppCenter.AppCrash(aes, "Fragments", "");
            }
        }

        /// <summary>
        /// Leaves the stack holding only the new screen: an empty stack gets it pushed, otherwise
        /// the one remaining entry is replaced. For [A, B, C] with D requested, trimming gives [A]
        /// and replacing gives [D]. If the remaining entry already has the requested tag, nothing
        /// changes.
        /// </summary>
        internal static void ResolveChamadaFragment(
                Activity activity,
                int resourceId,
                Fragment fragmnet,
                int resourceIdForTitle,
                string tag,
                [CallerMemberName] string chamante = null
            )
        {
            if (activity == null)
                return;

            if (Ferramentas.AppIsMinimized(activity))
                return;

            NormalizaPilhaDeFragments(activity, 1);

            if (PilhaFragmentVazia(activity))
                EmpilharFragment(activity, resourceId, fragmnet, resourceIdForTitle, tag);
            else
                SubstituirFragment(activity, resourceId, fragmnet, resourceIdForTitle, tag);
        }

        //nivel 1 - esvazia faz pop menos um que o tamanho da pilha
        //nivel 0 - esvazia faz pop de todos os itens da pilha
        internal static void NormalizaPilhaDeFragments(Activity activity, int nivel = 1)
        {
            // Exceptions raised during the trim are swallowed by the empty catch, leaving the
            // stack as far as it got.
            try
            {
                if (Ferramentas.AppIsMinimized(activity))
                    return;

                // With nivel 1 a stack of 4 is popped 3 times, down to 1 entry. A pass that removes
                // nothing (the app went to the background, or the pop failed) ends the loop.
                int tamanho;
                while ((tamanho = activity.FragmentManager.BackStackEntryCount) > nivel)
                {
                    RetirarFragment(activity);
                    if (activity.FragmentManager.BackStackEntryCount == tamanho)
                        break;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Level 0 pops until no entries remain, unless a pass fails to remove one.
        /// </summary>
        internal static void EsvaziaPilhaDeFragments(Activity activity)
        {
            NormalizaPilhaDeFragments(activity, 0);
        }

        internal static bool FragmentEstaNoTopo(Activity activity, string tag)
        {
            return FragmentTopoTag(activity) == tag;
        }

        /// <summary>
        /// Returns an empty string for an empty stack.
        /// </summary>
        internal static string FragmentTopoTag(Activity activity)
        {
            if (activity.FragmentManager.BackStackEntryCount > 0)
            {
                FragmentManager.IBackStackEntry entry = activity.FragmentManager.GetBackStackEntryAt(activity.FragmentManager.BackStackEntryCount - 1);
                if (entry != null)
                    return entry.Name;
            }

            return "";
        }

        /// <summary>
        /// Relies on entry names matching fragment tags, which the push and replace methods here
        /// ensure. Returns null for an empty stack or for a tag with no fragment.
        /// </summary>
        internal static Fragment FragmentTopo(Activity activity)
        {
            if (activity.FragmentManager.BackStackEntryCount > 0)
            {
                FragmentManager.IBackStackEntry entry = activity.FragmentManager.GetBackStackEntryAt(activity.FragmentManager.BackStackEntryCount - 1);
                if (entry != null)
                    return activity.FragmentManager.FindFragmentByTag(entry.Name);
            }

            return null;
        }

        internal static bool PilhaFragmentVazia(Activity activity)
        {
            return activity.FragmentManager.BackStackEntryCount <= 0;
        }

        internal static int TamanhoPilhaFragment(AppCompatActivity activity)
        {
            return activity.FragmentManager.BackStackEntryCount;
        }
    }
}
