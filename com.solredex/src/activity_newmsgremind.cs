/*
 * Shows and edits the current user's message-notification preferences and recommendation push
 * settings. The three local switches are read from and written to per-user boolean preferences
 * keyed by XmUserId, and each is stored as the opposite of the switch state. The two push switches
 * and the sex and real-name filter buttons are driven by a TaskRecSetting. That setting is fetched
 * from the user service on a background thread and applied on the UI thread. Each tap on a push
 * switch or filter button sends one request, and the screen changes only after success or is
 * rolled back on failure. OnCreate binds the views first, then loads data, and attaches the change
 * handlers last.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;

using Obvono.Shared;
using Obvono.Core;
using Obvono.Enums;
using System.Threading.Tasks;
using Obvono.AndroidDriver;
using com.solredex.controls;
namespace com.solredex
{
	[Activity(Label = "activity_newmsgremind", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, Theme = "@style/Theme.MyHoloLight")]
	public class activity_newmsgremind : ActivityBaseRegClose
	{
		/// <summary>
		/// Server-side recommendation settings. They are assigned on a pool thread in BindData and
		/// read only inside the UI-thread callback that follows, so the field is null until that
		/// fetch returns.
		/// </summary>
		TaskRecSetting setting;
		Switch switchMsg;
		Switch switchVoice;
		Switch switchShake;
		Switch switchpush1;
		Switch switchpush2;
		/// <summary>
		/// Filter area for nearby recommendations. switchpush2_CheckedChange shows or hides it
		/// together with linebottom as that switch changes.
		/// </summary>
		LinearLayout layoutsearch;
		Button btnrealnameall;
		Button btnrealnametrue;
		Button btnsexall;
		Button btnsexmale;
		Button btnsexfemale;
		TextView linebottom;

		public activity_newmsgremind()
		{
		}

		/// <summary>
		/// Runtime constructor used by Xamarin.Android when it wraps an existing Java-side instance
		/// of this activity.
		/// </summary>
		public activity_newmsgremind(IntPtr javaReference, JniHandleOwnership transfer)
			: base(javaReference, transfer)
		{
		}

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.activity_newmsgremind);
			// Views are looked up first because BindData and RegEvents both dereference these
			// fields without null checks.
			InitView();
			var btnback = FindViewById<ImageButton>(Resource.Id.btnBack);
			btnback.Click += activity_newmsgremind_Click;
			// BindData runs before RegEvents so that applying stored values to the three local
			// switches does not fire their CheckedChange handlers. Those handlers would write the
			// preferences back, and switchMsg's handler would also overwrite the other two
			// switches.
			BindData();
			RegEvents();
		}

		private void InitView()
		{
			switchMsg = FindViewById<Switch>(Resource.Id.switchMsg);
			switchVoice = FindViewById<Switch>(Resource.Id.switchVoice);
			switchShake = FindViewById<Switch>(Resource.Id.switchShake);
			switchpush1 = FindViewById<Switch>(Resource.Id.switchpush1);
			switchpush2 = FindViewById<Switch>(Resource.Id.switchpush2);
			btnrealnameall = FindViewById<Button>(Resource.Id.btnrealnameall);
			btnrealnametrue = FindViewById<Button>(Resource.Id.btnrealnametrue);
			btnsexall = FindViewById<Button>(Resource.Id.btnsexall);
			btnsexmale = FindViewById<Button>(Resource.Id.btnsexmale);
			btnsexfemale = FindViewById<Button>(Resource.Id.btnsexfemale);
			layoutsearch = FindViewById<LinearLayout>(Resource.Id.layoutsearch);
			linebottom = FindViewById<TextView>(Resource.Id.linebottom);
		}

		/// <summary>
		/// The push switches get both events: Click sends the server request, while CheckedChange
		/// only restyles the switch.
		/// </summary>
		private void RegEvents()
		{
			switchMsg.CheckedChange += switchMsg_CheckedChange;
			switchVoice.CheckedChange += switchVoice_CheckedChange;
			switchShake.CheckedChange += switchShake_CheckedChange;
			switchpush1.CheckedChange += switchpush1_CheckedChange;
			switchpush1.Click += switchpush1_Click;
			switchpush2.Click += switchpush2_Click;
			switchpush2.CheckedChange += switchpush2_CheckedChange;
			btnrealnameall.Click += btnrealnameall_Click;
			btnrealnametrue.Click += btnrealnametrue_Click;
			btnsexall.Click += btnsexall_Click;
			btnsexmale.Click += btnsexmale_Click;
			btnsexfemale.Click += btnsexfemale_Click;
		}

		void activity_newmsgremind_Click(object sender, EventArgs e)
		{
			XmFinish(false);
		}

		void BindData()
		{
			// Each key stores the opposite of its switch; for example, NotifyMsg = false yields
			// switchMsg.Checked = true.
			var msgnotify = ComponentManager.PreferenceProviderInstance().GetBool("NotifyMsg", XmUserId);
			var msgvoice = ComponentManager.PreferenceProviderInstance().GetBool("DontNotifyMsgWithVoice", XmUserId);
			var msgvoice1 = ComponentManager.PreferenceProviderInstance().GetBool("DontNotifyMsgWithShake", XmUserId);
			switchMsg.Checked = !msgnotify;
			switchVoice.Checked = !msgvoice;
			switchShake.Checked = !msgvoice1;
			Task.Run(() =>
				{
					// Blocks this pool thread, not the UI thread, until the service returns; views
					// are then touched only through XmRunOnUiThread.
					setting = BusinessManager.UserServiceInstance().GetTaskRecSetting().GetAwaiter().GetResult();
					XmRunOnUiThread(() =>
						{
							if (setting != null)
							{
								// If RegEvents has already run, setting Checked here raises
								// switchpush1/2_CheckedChange. Those handlers only change
								// drawables and visibility, and the server is called only from
								// Click, so loading sends nothing back.
								switchpush1.Checked = setting.AttensionRecConfig.Enabled;
								switchpush2.Checked = setting.NearByRecConfig.Enabled;

								// Sex and real-name buttons are styled only when the nearby filter
								// is on; otherwise they keep their layout defaults.
								if (setting.NearByRecConfig.Enabled)
								{
									layoutsearch.Visibility = ViewStates.Visible;
									SetSex(setting.NearByRecConfig.Sex);
									SetRealName(setting.NearByRecConfig.OnlyCert);
								}
								else
								{
									layoutsearch.Visibility = ViewStates.Gone;

								}

							}
							else
							{
								// With no setting, the filter area stays visible and both push
								// switches keep their layout state.
								layoutsearch.Visibility = ViewStates.Visible;
							}
						});
				});

		}

		/// <summary>
		/// Highlights the button matching sex, and resets the other two to r_01 with dark gray
		/// text; each position has its own highlight drawable. A value other than None, Male or
		/// Famale matches no case and leaves all three unchanged.
		/// </summary>
		private void SetSex(ESex sex)
		{
			switch (sex)
			{
				case ESex.None:
					btnsexall.SetBackgroundResource(Resource.Drawable.s_r_01);
					this.btnsexall.SetTextColor(Color.White);

					btnsexmale.SetBackgroundResource(Resource.Drawable.r_01);
					btnsexfemale.SetBackgroundResource(Resource.Drawable.r_01);
					this.btnsexmale.SetTextColor(Resources.GetColor(Resource.Color.drakgray));
					this.btnsexfemale.SetTextColor(Resources.GetColor(Resource.Color.drakgray));
					break;

				case ESex.Male:
					btnsexall.SetBackgroundResource(Resource.Drawable.r_01);
					this.btnsexall.SetTextColor(Resources.GetColor(Resource.Color.drakgray));
					btnsexmale.SetBackgroundResource(Resource.Drawable.r_02);
					btnsexfemale.SetBackgroundResource(Resource.Drawable.r_01);
					this.btnsexmale.SetTextColor(Color.White);
					this.btnsexfemale.SetTextColor(Resources.GetColor(Resource.Color.drakgray));
					break;

				case ESex.Famale:
					btnsexall.SetBackgroundResource(Resource.Drawable.r_01);
					this.btnsexall.SetTextColor(Resources.GetColor(Resource.Color.drakgray));
					btnsexmale.SetBackgroundResource(Resource.Drawable.r_01);
					btnsexfemale.SetBackgroundResource(Resource.Drawable.r_03);
					this.btnsexmale.SetTextColor(Resources.GetColor(Resource.Color.drakgray));
					this.btnsexfemale.SetTextColor(Color.White);
					break;


			}

		}

		/// <summary>
		/// Repaints the buttons only when the request succeeds, so a failed request leaves the
		/// previous selection shown. The tapped button is unclickable while waiting, which blocks a
		/// repeat tap; the other two sex handlers follow the same pattern.
		/// </summary>
		async private void btnsexfemale_Click(object sender, EventArgs e)
		{
			ShowLoading("提交中...");
			btnsexfemale.Clickable = false;
			var process = await BusinessManager.UserServiceInstance().SetNearRecSex(ESex.Famale);
			btnsexfemale.Clickable = true;
			HideLoading();

			if (process.Successed)
			{
				SetSex(ESex.Famale);
			}
		}

		async private void btnsexmale_Click(object sender, EventArgs e)
		{
			ShowLoading("提交中...");
			btnsexmale.Clickable = false;
			var process = await BusinessManager.UserServiceInstance().SetNearRecSex(ESex.Male);
			btnsexmale.Clickable = true;
			HideLoading();

			if (process.Successed)
			{
				SetSex(ESex.Male);
			}
		}

		async private void btnsexall_Click(object sender, EventArgs e)
		{
			ShowLoading("提交中...");
			btnsexall.Clickable = false;
			var process = await BusinessManager.UserServiceInstance().SetNearRecSex(ESex.None);
			btnsexall.Clickable = true;
			HideLoading();

			if (process.Successed)
			{
				SetSex(ESex.None);
			}
		}

		/// <summary>
		/// Two-way highlight: the chosen button gets s_r_01 with white text, and the other gets
		/// r_02 with dark gray text.
		/// </summary>
		private void SetRealName(Boolean forceRealName)
		{
			if (forceRealName)
			{
				btnrealnametrue.SetBackgroundResource(Resource.Drawable.s_r_01);
				this.btnrealnametrue.SetTextColor(Color.White);

				btnrealnameall.SetBackgroundResource(Resource.Drawable.r_02);
				this.btnrealnameall.SetTextColor(Resources.GetColor(Resource.Color.drakgray));

			}
			else
			{
				btnrealnameall.SetBackgroundResource(Resource.Drawable.s_r_01);
				this.btnrealnameall.SetTextColor(Color.White);

				btnrealnametrue.SetBackgroundResource(Resource.Drawable.r_02);
				this.btnrealnametrue.SetTextColor(Resources.GetColor(Resource.Color.drakgray));

			}

		}

		/// <summary>
		/// As with the sex handlers, only a successful request changes which real-name button is
		/// highlighted.
		/// </summary>
		async private void btnrealnametrue_Click(object sender, EventArgs e)
		{
			ShowLoading("提交中...");
			btnrealnametrue.Clickable = false;
			var process = await BusinessManager.UserServiceInstance().SetNearRecCert(true);
			btnrealnametrue.Clickable = true;
			HideLoading();

			if (process.Successed)
			{
				SetRealName(true);
			}

		}

		async private void btnrealnameall_Click(object sender, EventArgs e)
		{
			ShowLoading("提交中...");
			btnrealnameall.Clickable = false;
			var process = await BusinessManager.UserServiceInstance().SetNearRecCert(false);
			btnrealnameall.Clickable = true;
			HideLoading();

			if (process.Successed)
			{
				SetRealName(false);
			}

		}


		private void SetPush1(Boolean isChecked)
		{
			if (this.switchpush1.Checked)
			{
				switchpush1.SetTrackResource(Resource.Drawable.switchbtnc);
			}
			else
			{
				switchpush1.SetTrackResource(Resource.Drawable.switchbto);
			}
		}

		/// <summary>
		/// Click fires after the switch has toggled, so Checked already holds the state the user
		/// asked for. On failure the switch is set back, which raises CheckedChange to restore the
		/// track drawable. Setting it back raises no new Click, so no second request goes out.
		/// </summary>
		async private void switchpush1_Click(object sender, EventArgs e)
		{
			if (this.switchpush1.Checked)
			{
				ShowLoading("提交中...");
				switchpush1.Clickable = false;
				var process = await BusinessManager.UserServiceInstance().SetAttensionRecEnable(true);
				switchpush1.Clickable = true;
				HideLoading();
				if (!process.Successed)
				{
					switchpush1.Checked = false;
				}
			}
			else
			{
				ShowLoading("提交中...");
				switchpush1.Clickable = false;
				var process = await BusinessManager.UserServiceInstance().SetAttensionRecEnable(false);
				switchpush1.Clickable = true;
				HideLoading();
				if (!process.Successed)
				{
					switchpush1.Checked = true;
				}

			}
		}

		/// <summary>
		/// Same pattern as switchpush1_Click for the nearby recommendation. A rollback here also
		/// flips layoutsearch and linebottom back through switchpush2_CheckedChange.
		/// </summary>
		async private void switchpush2_Click(object sender, EventArgs e)
		{
			if (this.switchpush2.Checked)
			{
				ShowLoading("提交中...");
				switchpush2.Clickable = false;
				var process = await BusinessManager.UserServiceInstance().SetNearByRecEnable(true);
				switchpush2.Clickable = true;
				HideLoading();
				if (!process.Successed)
				{
					switchpush2.Checked = false;
				}

			}
			else
			{
				ShowLoading("提交中...");
				switchpush2.Clickable = false;
				var process = await BusinessManager.UserServiceInstance().SetNearByRecEnable(false);
				switchpush2.Clickable = true;
				HideLoading();
				if (!process.Successed)
				{
					switchpush2.Checked = true;

				}
			}
		}

		/// <summary>
		/// Runs for user taps and for programmatic changes from BindData or a rollback, keeping the
		/// filter area and linebottom in step with the switch.
		/// </summary>
		private void switchpush2_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
		{
			if (this.switchpush2.Checked)
			{
				switchpush2.SetTrackResource(Resource.Drawable.switchbtnc);
				layoutsearch.Visibility = ViewStates.Visible;
				linebottom.Visibility = ViewStates.Visible;

			}
			else
			{
				switchpush2.SetTrackResource(Resource.Drawable.switchbto);
				layoutsearch.Visibility = ViewStates.Gone;
				linebottom.Visibility = ViewStates.Gone;
			}
		}

		private void switchpush1_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
		{
			if (this.switchpush1.Checked)
			{
				switchpush1.SetTrackResource(Resource.Drawable.switchbtnc);
			}
			else
			{
				switchpush1.SetTrackResource(Resource.Drawable.switchbto);
			}
		}

		private void switchShake_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
		{
			// Saves the inverted state at once, with no server call; e.IsChecked = true stores
			// false.
			ComponentManager.PreferenceProviderInstance().SaveBool("DontNotifyMsgWithShake", !e.IsChecked, XmUserId);
			if (this.switchShake.Checked)
			{
				switchShake.SetTrackResource(Resource.Drawable.switchbtnc);
			}
			else
			{
				switchShake.SetTrackResource(Resource.Drawable.switchbto);
			}
		}

		private void switchVoice_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
		{
			// Saves the inverted state the same way as the shake switch.
			ComponentManager.PreferenceProviderInstance().SaveBool("DontNotifyMsgWithVoice", !e.IsChecked, XmUserId);
			if (this.switchVoice.Checked)
			{
				switchVoice.SetTrackResource(Resource.Drawable.switchbtnc);
			}
			else
			{
				switchVoice.SetTrackResource(Resource.Drawable.switchbto);
			}
		}

		/// <summary>
		/// Master switch. Setting the voice and shake switches raises their own handlers only when
		/// the value actually changes, and those handlers save their keys. The explicit saves below
		/// also cover the case where no event fired. For example, turning the master switch off
		/// stores true under all three keys.
		/// </summary>
		private void switchMsg_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
		{
			switchVoice.Checked = e.IsChecked;
			switchShake.Checked = e.IsChecked;
			ComponentManager.PreferenceProviderInstance().SaveBool("NotifyMsg", !e.IsChecked, XmUserId);
			ComponentManager.PreferenceProviderInstance().SaveBool("DontNotifyMsgWithVoice", !e.IsChecked, XmUserId);
			ComponentManager.PreferenceProviderInstance().SaveBool("DontNotifyMsgWithShake", !e.IsChecked, XmUserId);

			if (this.switchMsg.Checked)
			{
				switchMsg.SetTrackResource(Resource.Drawable.switchbtnc);
			}
			else
			{
				switchMsg.SetTrackResource(Resource.Drawable.switchbto);
			}
		}

	}
}
