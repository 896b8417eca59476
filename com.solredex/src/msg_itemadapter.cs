/*
 * Feeds a message list whose first row is a fixed system-notice entry and whose other rows show
 * task records. Row 0 is built from a cached view and from the last system notice stored in
 * preferences for the logged-in user. The other rows use a recycled view tagged with a MsgHolder.
 * They show avatar, name, unread count, latest message, state icon, time and a single/multi-person
 * label. Unread counts come from per-task preference keys, so each redraw of a row shows the
 * current stored value.
 */
using System;

using Android.App;
using Android.Widget;
using Android.Views;
using Android.Runtime;
using Android.Util;
using Android.Graphics;
using Obvono.Shared.LocalDb;
using System.Collections.Generic; 
using Com.Nostra13.Universalimageloader.Core;
using com.solredex.controls;
using Obvono.Core;
using Obvono.AndroidDriver;
using Android.Text;

namespace com.solredex
{
	public  class msg_itemadapter: BaseAdapter<MyTaskRecord>{ 
		private Activity context;
		private System.Collections.Generic.List<MyTaskRecord> msglist; 
		private DisplayImageOptions options;
		private float scale;
		private int headimgwidth;
		/// <summary>
		/// Captured once at construction; system-notice lookups use it, while task rows read the id
		/// fresh on each call.
		/// </summary>
		private long loginXmUserId;
		private IPreferenceProvider preference;
		private View sysMsgView;
		public msg_itemadapter (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}  
		public msg_itemadapter (Activity context, List<MyTaskRecord> list)
		{
			preference = ComponentManager.PreferenceProviderInstance ();
			loginXmUserId = preference.GetInt64 ("LoginXmUserId");
			this.context = context;
			this.msglist = list; 

			DisplayMetrics dm = new DisplayMetrics(); 
			context.WindowManager.DefaultDisplay.GetMetrics(dm); 
			scale = dm.Density;

			headimgwidth = DisplayUtil.dip2px (104, scale);
			// Half the image width is passed to the loader option builder along with the fallback
			// drawable.
			options = XmImageLoader.XmInstance.CreateNearByTaskHeaderOption (Resource.Drawable.famous_nopic_mask,headimgwidth/2); 
		}
		public override int Count {
			get { 
				if (msglist == null) {
					return 0;
				}
				// One extra row for the system notice, while a null list gives zero rows. With 3
				// records Count is 4, and positions 1 to 3 map to records 0 to 2.
				return msglist.Count+1; 
			}
		} 
		public override long GetItemId (int position)
		{
			return position;
		}
		public override MyTaskRecord this [int index] {
			get { 
				// Position 0 is the system row and has no record, so it returns null, as a null
				// list does.
				if (msglist == null||index<=0) {
					return null;
				}
				return  msglist[index-1];
			}
		} 
		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			if (position == 0) {
				// One view instance is kept for row 0 and returned whatever convertView is, so its
				// texts are refreshed in place on each call.
				if (sysMsgView == null) {
					sysMsgView = context.LayoutInflater.Inflate (Resource.Layout.message_sysmsg_item, parent, false); 
				}
				var tvcounttime = sysMsgView.FindViewById<TextView> (Resource.Id.textview_LastTime); 


				var tvmsg = sysMsgView.FindViewById<TextView> (Resource.Id.textview_SysLastMsg); 

				var tvunreadnum = sysMsgView.FindViewById<TextView> (Resource.Id.textview_unreadnum);
				var lastmsg = preference.GetString ("LastSysMessage",loginXmUserId); 
				if (!string.IsNullOrEmpty (lastmsg)) {
					var syscache = lastmsg.ToObject<SysNoticeCache> ();
					syscache.LoadMsgObj ();
					// The system notice unread count is stored under the task-count key with
					// suffix -1, scoped to the user id.
					var sysnum = preference.GetInt32 ("TaskMsgCount-1", loginXmUserId);
					if (syscache.MsgObj != null) {
						// A null notice text is replaced with an empty string before it is passed
						// to Html.FromHtml.
						if (syscache.MsgObj.NotiMsg == null) {
							syscache.MsgObj.NotiMsg = "";

						}
						tvmsg.SetText (Android.Text.Html.FromHtml (syscache.MsgObj.NotiMsg), TextView.BufferType.Spannable);
					}
 
					if (sysnum > 0) {
						tvunreadnum.Visibility = ViewStates.Visible;
						tvunreadnum.Text = sysnum.ToString ();
					} else {
						tvunreadnum.Visibility = ViewStates.Gone;
					}

					tvcounttime.Text = DateTimeHelper.TimeStr(syscache.OnTime);
				} else {
					tvunreadnum.Visibility = ViewStates.Gone;
					tvcounttime.Text = "";
					tvmsg.Text = "欢迎回到小芒";
				}
				return sysMsgView;
			}
			MsgHolder vg = null;
			int j = 0;
			// Maps the list position to a record index one below it, because row 0 is the system
			// notice.
			if (position != msglist.Count + 1) {
				j = position - 1;
			}
			if (position == msglist.Count + 1) {
				j = msglist.Count - 1;
			}
			MyTaskRecord mymsg = msglist [j];
			View view = convertView;
			// Row 0's view carries no tag, so if it comes back as convertView the check fails and
			// a fresh message_item layout is inflated instead of a bad cast.
			if (convertView == null || view.Tag == null || !(view.Tag is MsgHolder)) {
				vg = new MsgHolder ();
				view = context.LayoutInflater.Inflate (Resource.Layout.message_item, parent, false);
				vg.headimg = view.FindViewById<ImageView> (Resource.Id.imgview_portrait);
				vg.nickname = view.FindViewById<TextView> (Resource.Id.textview_Name);
				vg.latesttime = view.FindViewById<TextView> (Resource.Id.textview_LastTime);
				vg.roomstate = view.FindViewById<ImageView> (Resource.Id.imagev_roomstate);

				vg.classfystr = view.FindViewById<TextView> (Resource.Id.textview_classify); 

				vg.latestmsg = view.FindViewById<TextView> (Resource.Id.textview_LastMsg);  
				vg.msgnum = view.FindViewById<TextView>(Resource.Id.textview_unreadnum);
				vg.tvpeo = view.FindViewById<TextView>(Resource.Id.tvpeo);
				view.Tag = vg;
			} else {
				vg = (MsgHolder)view.Tag;
			}   
			// The avatar is reloaded only when the URL differs from the one the holder last
			// requested, so redrawing a row with the same record does not restart the load.
			if(vg.headimgurl!=mymsg.HeadImg){
				vg.headimgurl = mymsg.HeadImg; 

				XmImageLoader.XmInstance.DisplayHeader(mymsg.HeadImg,vg.headimg,options,headimgwidth,headimgwidth);
			}


			vg.nickname.Text = mymsg.NickName;
			var currentXmUserId = preference.GetInt64 ("LoginXmUserId");

			var msgnum =preference.GetInt32 ("TaskMsgCount"+mymsg.TaskId,currentXmUserId);
			// One to nine shows the number, anything over nine shows an ellipsis (12 shows "..."),
			// and zero or less hides the badge.
			if (msgnum<=9&&msgnum>0) {
				vg.msgnum.Text = msgnum.ToString();

				vg.msgnum.Visibility = ViewStates.Visible;
			} else if (msgnum > 9) {
				vg.msgnum.Text = "...";
				vg.msgnum.Visibility = ViewStates.Visible;
			}
			else{
				vg.msgnum.Visibility = ViewStates.Gone;
			}
			vg.classfystr.Text = mymsg.ClassifyStr;

			// With a sender name the text reads name:message in gray; with only a message, the
			// message is shown alone in green.
			if (!string.IsNullOrEmpty (mymsg.LatestNickName)) {
				vg.latestmsg.SetText (Html.FromHtml(mymsg.LatestNickName+":"+mymsg.LatestMsg), TextView.BufferType.Spannable);
				vg.latestmsg.SetTextColor (Android.Graphics.Color.Rgb (134, 134, 134)); 
			}  else if (!string.IsNullOrEmpty (mymsg.LatestMsg)) {
				vg.latestmsg.SetText (Html.FromHtml(mymsg.LatestMsg), TextView.BufferType.Spannable);
				vg.latestmsg.SetTextColor (Android.Graphics.Color.Rgb (36, 193, 118)); 
			}

			// A record marked IsLeavel always shows the ended icon whatever its TaskState; states
			// not listed fall back to the lost icon.
			if (mymsg.IsLeavel) {
				vg.roomstate.SetImageResource (Resource.Drawable.csm_room_end); 
			} else {
				switch (mymsg.TaskState) {
				case Obvono.Enums.ETaskState.Bidding:
					vg.roomstate.SetImageResource (Resource.Drawable.cfm_task_pubed); 
					break;
				case Obvono.Enums.ETaskState.Running:
					vg.roomstate.SetImageResource (Resource.Drawable.csm_doing); 
					break;
				case Obvono.Enums.ETaskState.Finished:
					vg.roomstate.SetImageResource (Resource.Drawable.msg_completed); 
					break;
				case Obvono.Enums.ETaskState.Canceled:
					vg.roomstate.SetImageResource (Resource.Drawable.csm_lost); 
					break;
				case Obvono.Enums.ETaskState.Paying:
					vg.roomstate.SetImageResource (Resource.Drawable.csm_draft); 
					break;

				default:
					vg.roomstate.SetImageResource (Resource.Drawable.csm_lost); 
					break;
				}
			}

			vg.latesttime.Text = DateTimeHelper.TimeStr(mymsg.LastTime);
			// A HelperNum of exactly 1 gets one label; every other value, including 0, gets the
			// other.
			if (mymsg.HelperNum == 1) {
				vg.tvpeo.Text = "单人";
			} else { 
				vg.tvpeo.Text = "多人";
			}
			return view;
		}
		
	} 

	/// <summary>
	/// Holds a row's child views so FindViewById runs only when the row is inflated; it derives
	/// from Java.Lang.Object so it can be stored in View.Tag, and headimgurl records the last
	/// avatar URL requested for the row.
	/// </summary>
	public class MsgHolder:Java.Lang.Object
	{
		public ImageView headimg;
		public TextView msgnum;
		public TextView nickname; 
		public ImageView roomstate;
		public string headimgurl;
		public TextView classfystr;
		public TextView latesttime;
		public TextView latestmsg;
		public TextView tvpeo;
	}
}
