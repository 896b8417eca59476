/*
 * Keeps a fragment's own UI state in its Arguments bundle under the subclass's SaveStateKey, so
 * the state survives both view teardown and instance-state saves. The state is written in
 * OnSaveInstanceState and OnDestroyView and read back in OnActivityCreated. A subclass fills and
 * reads the bundle through OnSaveState and OnRestoreState, and OnFirstTimeLaunched runs when
 * nothing was stored. The class also tracks resume/pause visibility and destruction, and reads the
 * logged-in user id and that user's database from ComponentManager.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Net;
using Android.Support.V4.App;
using Obvono.AndroidDriver;
using Obvono.Shared.LocalDb;

namespace com.solredex
{
	public abstract class FragmentBase : Android.Support.V4.App.Fragment
	{
		public abstract string SaveStateKey {get;}
		protected Bundle savedState;
		protected bool isCreated;
		protected bool needNotifyChanged;
		public bool _isDestroyed = false;
		public FragmentBase ()
		{
		}
		public FragmentBase (IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public override void OnSaveInstanceState (Bundle outState)
		{
			base.OnSaveInstanceState (outState);
			SaveStateToArguments ();
		}

		public override void OnDestroyView ()
		{
			base.OnDestroyView ();
			SaveStateToArguments ();
		}

		public override void OnActivityCreated (Bundle savedInstanceState)
		{
			base.OnActivityCreated (savedInstanceState);
			// RestoreStateFromArguments returns false when Arguments is null or holds no bundle
			// under the key, so such a fragment gets OnFirstTimeLaunched on every activity
			// creation.
			if (!RestoreStateFromArguments ()) {
				OnFirstTimeLaunched ();
			}
		}

		protected virtual void OnFirstTimeLaunched ()
		{
		}

		void SaveStateToArguments ()
		{ 
			if (Arguments == null)
				return;

			// After OnDestroyView the View is gone, so a later OnSaveInstanceState stores the
			// bundle captured earlier instead of an empty one.
			if (View != null)
				savedState = SaveState ();

			if (savedState != null) {
				var b = Arguments;
				b.PutBundle (SaveStateKey, savedState);
			}
		}

		Bundle SaveState ()
		{
			var state = new Bundle ();
			OnSaveState (state);
			return state;
		}

		protected virtual void OnSaveState (Bundle outState)       
		{
		}

		bool RestoreStateFromArguments ()
		{   
			if (Arguments == null)
				return false;

			var b = Arguments;
			savedState = b.GetBundle (SaveStateKey);

			if (savedState != null) {
				OnRestoreState (savedState);
				return true;
			}

			return false;
		}

		protected virtual void OnRestoreState (Bundle savedInstanceState)
		{
		} 
		protected bool  ActivityIsVisiable{ get; set; }
		protected long XmUserId{
			get{ 				
				// Read on every access, so it always follows whatever id is currently stored under
				// this preference key.
				return ComponentManager.PreferenceProviderInstance ().GetInt64 ("LoginXmUserId");
				}
		}
		protected ObvonoDb UserDb{
			get{
				return ComponentManager.ObvonoDbInstance (XmUserId);
			}
		}
		public void XmRunOnUiThread(Action action){
			// The action is dropped, with only a log line, once OnDestroy has run or the fragment
			// has no activity.
			if (!_isDestroyed && this.Activity!=null) {
				this.Activity.RunOnUiThread (action);
			} else {
				ComponentManager.Logger.Info ("XmRunOnUiThread","页面已销毁!!!!!!!");
			}
		}
		public override void OnDestroy ()
		{
			_isDestroyed = true; 
			base.OnDestroy ();
		}
		public override void OnResume ()
		{ 
			base.OnResume ();
			ActivityIsVisiable = true;
		}
		public override void OnPause ()
		{
			base.OnPause ();
			ActivityIsVisiable = false;
		}
	}
}
