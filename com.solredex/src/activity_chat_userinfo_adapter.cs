/*
 * Binds ChoosedUserHolder entries to profile cards in a list and runs the kick-reason popup.
 * GetView inflates or reuses a row and fills it. It tags the row's like, kick and profile buttons
 * with that row's user data, so one shared handler per button kind knows which user was tapped. A
 * like tap raises OnLike on a thread-pool thread. A kick tap opens a PopupWindow and records the
 * target in kitoutuserid; btnsure_Click then turns the chosen or typed reason into an OnKickOut
 * call. The popup's controls live in fields that each ShowRequestReason call replaces, so only the
 * latest popup is tracked.
 */
namespace com.solredex
{
    using Android.App;
    using Android.Content;
    using Android.Graphics.Drawables;
    using Android.OS;
    using Android.Runtime;
    using Android.Text;
    using Android.Util;
    using Android.Views;
    using Android.Widget;
    using com.solredex.controls;
    using Com.Nostra13.Universalimageloader.Core;
    using Java.Lang;
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Obvono.AndroidDriver;
    using Obvono.Enums;

    [Activity(Label="activity_chat_userinfo_adapter")]
    public class activity_chat_userinfo_adapter : BaseAdapter<ChoosedUserHolder>
    {
        /// <summary>
        /// Count counts only entries whose Info is set, while GetView and the indexer read
        /// positions straight from this list.
        /// </summary>
        public List<ChoosedUserHolder> peoinfolist;
        /// <summary>
        /// When true, GetView hides the whole operation row, including like and kick, on every card
        /// it binds.
        /// </summary>
        private bool closedpraise;
        /// <summary>
        /// Card background image options, built in the constructor from 5 dp converted to pixels.
        /// </summary>
        private DisplayImageOptions cardbgoption;
        /// <summary>
        /// bgwidth and bgheight are both 275 dp in pixels and are passed as the target size for the
        /// background photo.
        /// </summary>
        private int bgheight;
        private int bgwidth;
        /// <summary>
        /// btncancel through btnthree, etreasonother and layoutother belong to the current popup.
        /// They stay null until the first ShowRequestReason call, so the popup handlers can only
        /// run after it.
        /// </summary>
        private Button btncancel;
        private Button btnfirst;
        private Button btnsecond;
        private Button btnsure;
        private Button btnthree;
        /// <summary>
        /// Supplies the inflater, resources and window metrics, and starts the profile activities.
        /// </summary>
        private Activity context;
        /// <summary>
        /// Free-text reason, used by btnsure_Click only when none of the three reason buttons is
        /// Selected.
        /// </summary>
        private EditText etreasonother;
        private DisplayImageOptions headoption;
        /// <summary>
        /// 104 dp in pixels, used for both the width and the height of the avatar.
        /// </summary>
        private int headwidth;
        /// <summary>
        /// Enables the kick button: it gates both the visibility rules and the Tag and handler
        /// wiring in GetView.
        /// </summary>
        private bool isShowOut;
        /// <summary>
        /// Target of the pending kick. btnout_Click writes it and KitOutPeo reads it when its task
        /// runs.
        /// </summary>
        private long kitoutuserid;
        private string kitoutreason;
        /// <summary>
        /// Container of the free-text field; its Selected state marks the typed reason as the
        /// chosen one.
        /// </summary>
        private LinearLayout layoutother;
        /// <summary>
        /// The popup currently shown. Every dismiss handler acts on this field, so it always refers
        /// to the latest popup.
        /// </summary>
        private PopupWindow mdialog;
        /// <summary>
        /// Display density from the default display, read once in the constructor.
        /// </summary>
        private float scale;
        private string taskid;

        /// <summary>
        /// Constructor used by the Xamarin runtime to wrap an existing Java peer; it leaves every
        /// field at its default.
        /// </summary>
        public activity_chat_userinfo_adapter(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        public activity_chat_userinfo_adapter(Activity context, List<ChoosedUserHolder> list, bool isShowOut, string taskid)
        {
            this.context = context;
            this.peoinfolist = list;
            this.taskid = taskid;
            // All pixel sizes below are computed once, here, from the density of the default
            // display.
            DisplayMetrics outMetrics = new DisplayMetrics();
            context.WindowManager.DefaultDisplay.GetMetrics(outMetrics);
            this.scale = outMetrics.Density;
            this.bgwidth = DisplayUtil.dip2px(275f, this.scale);
            this.headwidth = DisplayUtil.dip2px(104f, this.scale);
            this.bgheight = DisplayUtil.dip2px(275f, this.scale);
            // The avatar options receive half of headwidth, and headdefault50 as the fallback
            // drawable.
            this.headoption = XmImageLoader.XmInstance.CreateNearByTaskHeaderOption(Resource.Drawable.headdefault50, this.headwidth / 2);
            this.isShowOut = isShowOut;
            this.cardbgoption = XmImageLoader.XmInstance.CreateRoomUserCardBg(DisplayUtil.dip2px(5f, this.scale));
        }

        /// <summary>
        /// Only stores the flag. Cards already on screen change only when GetView runs for them
        /// again.
        /// </summary>
        public void ClosedPraise(bool close)
        {
            this.closedpraise = close;
        }

        /// <summary>
        /// Disables the tapped button so repeat taps are ignored while OnLike runs. It enables the
        /// button again after the awaited task completes.
        /// </summary>
        private async void btnlike_Click(object sender, EventArgs e)
        {
            LinearLayout layoutlike = sender as LinearLayout;
            layoutlike.Clickable = false;
            // GetView put a Bundle with key "userid" on this button; "nickname" is stored as well
            // but is not read here.
            Bundle bundle = layoutlike.Tag as Bundle;
            long userid = bundle.GetLong("userid");
            // Task.Run means OnLike subscribers run on a thread-pool thread, not on the UI thread.
            await Task.Run(() =>
            {
                if (this.OnLike != null)
                {
                    this.OnLike(userid);
                }
            });
            layoutlike.Clickable = true;
        }

        /// <summary>
        /// Reads the KitOutParmeter that GetView stored, opens the reason popup centred on the
        /// list's parent view, and records the target id for btnsure_Click to use later.
        /// </summary>
        private async void btnout_Click(object sender, EventArgs e)
        {
            LinearLayout layoutout = sender as LinearLayout;
            KitOutParmeter bundle = layoutout.Tag as KitOutParmeter;
            long userid = bundle.obvonoid;
            string username = bundle.nickname;
            string requestmessage = username + "将被你踢出房间";
            this.ShowRequestReason(requestmessage, bundle.parent);
            // Set after the popup opens. Nothing reads it until a reason is confirmed.
            this.kitoutuserid = bundle.obvonoid;
        }

        /// <summary>
        /// Closes the popup without kicking. kitoutuserid keeps its value until the next kick tap.
        /// </summary>
        private void btncancel_Click(object sender, EventArgs e)
        {
            this.mdialog.Dismiss();
        }

        /// <summary>
        /// Selects the first reason exclusively: it clears every Selected flag, marks this button,
        /// recolours all three and empties the text. Emptying the text fires
        /// etreasonother_TextChanged, which ignores blank text, so this selection stands.
        /// </summary>
        private void btnfirst_Click(object sender, EventArgs e)
        {
            this.SetAllReasonNoCancel();
            this.btnfirst.Selected = true;
            this.btnfirst.SetTextColor(this.context.Resources.GetColor(Resource.Color.reason_check));
            this.btnsecond.SetTextColor(this.context.Resources.GetColor(Resource.Color.reason_nocheck));
            this.btnthree.SetTextColor(this.context.Resources.GetColor(Resource.Color.reason_nocheck));
            this.etreasonother.Text = "";
        }

        /// <summary>
        /// Same exclusive selection as btnfirst_Click, applied to the second button.
        /// </summary>
        private void btnsecond_Click(object sender, EventArgs e)
        {
            this.SetAllReasonNoCancel();
            this.btnsecond.Selected = true;
            this.btnfirst.SetTextColor(this.context.Resources.GetColor(Resource.Color.reason_nocheck));
            this.btnsecond.SetTextColor(this.context.Resources.GetColor(Resource.Color.reason_check));
            this.btnthree.SetTextColor(this.context.Resources.GetColor(Resource.Color.reason_nocheck));
            this.etreasonother.Text = "";
        }

        /// <summary>
        /// Picks the reason in a fixed order: the first, second or third button if Selected (using
        /// its label), otherwise the typed text, trimmed. For example, with no button selected and
        /// "  spam " typed, the reason is "spam".
        /// </summary>
        private void btnsure_Click(object sender, EventArgs e)
        {
            string reasontext;
            if (this.btnfirst.Selected)
            {
                reasontext = this.btnfirst.Text;
            }
            else if (this.btnsecond.Selected)
            {
                reasontext = this.btnsecond.Text;
            }
            else if (this.btnthree.Selected)
            {
                reasontext = this.btnthree.Text;
            }
            else
            {
                reasontext = this.etreasonother.Text.Trim();
            }
            // A blank reason only shows a toast. The popup stays open so the user can choose.
            if (string.IsNullOrEmpty(reasontext))
            {
                Toast.MakeText(this.context, "请选择或输入踢出原因", ToastLength.Short).Show();
            }
            else
            {
                // The popup is dismissed before the kick is raised; KitOutPeo returns at once
                // because it only schedules a task.
                this.mdialog.Dismiss();
                this.KitOutPeo(reasontext);
            }
        }

        /// <summary>
        /// Same exclusive selection as btnfirst_Click, applied to the third button.
        /// </summary>
        private void btnthree_Click(object sender, EventArgs e)
        {
            this.SetAllReasonNoCancel();
            this.btnthree.Selected = true;
            this.btnfirst.SetTextColor(this.context.Resources.GetColor(Resource.Color.reason_nocheck));
            this.btnsecond.SetTextColor(this.context.Resources.GetColor(Resource.Color.reason_nocheck));
            this.btnthree.SetTextColor(this.context.Resources.GetColor(Resource.Color.reason_check));
            this.etreasonother.Text = "";
        }

        private void close_Click(object sender, EventArgs e)
        {
            this.mdialog.Dismiss();
        }

        /// <summary>
        /// Inflates a new popup layout on each call and rebinds all the popup fields to its views.
        /// Handlers are wired to the new views, then the window is shown centred on parent.
        /// </summary>
        private void ShowRequestReason(string requestmessage, ViewGroup parent)
        {
            View inflate = this.context.LayoutInflater.Inflate(Resource.Layout.chat_reason_option, null);
            TextView tvmessage = inflate.FindViewById<TextView>(Resource.Id.tvmessage);
            this.btnfirst = inflate.FindViewById<Button>(Resource.Id.btnfirst);
            this.btnsecond = inflate.FindViewById<Button>(Resource.Id.btnsecond);
            this.btnthree = inflate.FindViewById<Button>(Resource.Id.btnthree);
            this.etreasonother = inflate.FindViewById<EditText>(Resource.Id.etreasonother);
            this.layoutother = inflate.FindViewById<LinearLayout>(Resource.Id.layoutother);
            this.btnsure = inflate.FindViewById<Button>(Resource.Id.btnsure);
            this.btncancel = inflate.FindViewById<Button>(Resource.Id.btncancel);
            ImageView ivclose = inflate.FindViewById<ImageView>(Resource.Id.ivclose);
            LinearLayout layoutwhite = inflate.FindViewById<LinearLayout>(Resource.Id.layoutwhitebg);
            ivclose.Click += new EventHandler(this.close_Click);
            // -1 for both sizes is MATCH_PARENT, so the window covers the whole screen, and taps
            // on its dimmed area reach the root view.
            this.mdialog = new PopupWindow(inflate, -1, -1);
            // Giving the window a background and setting OutsideTouchable lets touches outside the
            // content dismiss it.
            this.mdialog.SetBackgroundDrawable(new BitmapDrawable());
            this.mdialog.Focusable = true;
            this.mdialog.OutsideTouchable = true;
            this.mdialog.ContentView = inflate;
            tvmessage.Text = "踢人请求";
            // The remove-then-add pairs leave exactly one subscription per handler on each button.
            this.btnfirst.Click -= new EventHandler(this.btnfirst_Click);
            this.btnfirst.Click += new EventHandler(this.btnfirst_Click);
            this.btnsecond.Click -= new EventHandler(this.btnsecond_Click);
            this.btnsecond.Click += new EventHandler(this.btnsecond_Click);
            this.btnthree.Click -= new EventHandler(this.btnthree_Click);
            this.btnthree.Click += new EventHandler(this.btnthree_Click);
            this.btnsure.Click -= new EventHandler(this.btnsure_Click);
            this.btnsure.Click += new EventHandler(this.btnsure_Click);
            this.btncancel.Click -= new EventHandler(this.btncancel_Click);
            this.btncancel.Click += new EventHandler(this.btncancel_Click);
            this.etreasonother.TextChanged += new EventHandler<TextChangedEventArgs>(this.etreasonother_TextChanged);
            // A tap on the full-screen root dismisses the popup through view_Click.
            inflate.Click -= new EventHandler(this.view_Click);
            inflate.Click += new EventHandler(this.view_Click);
            // The white panel gets a handler of its own, so taps inside it are consumed there and
            // do not reach the root's dismiss handler.
            layoutwhite.Click -= new EventHandler(this.layoutwhitebg_Click);
            layoutwhite.Click += new EventHandler(this.layoutwhitebg_Click);
            this.mdialog.ShowAtLocation(parent, GravityFlags.Center, 0, 0);
        }

        /// <summary>
        /// Typing non-blank text deselects and greys the three buttons, then marks the free-text
        /// container as selected. Blank text changes nothing, which keeps a button's selection
        /// after its handler empties the field.
        /// </summary>
        private void etreasonother_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(this.etreasonother.Text.Trim()))
            {
                this.SetAllReasonNoCancel();
                this.Reset();
                this.layoutother.Selected = true;
            }
        }

        /// <summary>
        /// Deliberately empty: having a click listener makes the panel clickable, so it absorbs
        /// taps.
        /// </summary>
        private void layoutwhitebg_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Raises OnKickOut on a thread-pool thread without awaiting it. kitoutuserid is read when
        /// the task runs, not when it is scheduled.
        /// </summary>
        public void KitOutPeo(string reason)
        {
            Task.Run(delegate {
                if (this.OnKickOut != null)
                {
                    this.OnKickOut(this.kitoutuserid, reason);
                }
            });
        }

        /// <summary>
        /// Restores the unchecked colour on all three buttons; it leaves the Selected flags alone.
        /// </summary>
        private void Reset()
        {
            this.btnfirst.SetTextColor(this.context.Resources.GetColor(Resource.Color.reason_nocheck));
            this.btnsecond.SetTextColor(this.context.Resources.GetColor(Resource.Color.reason_nocheck));
            this.btnthree.SetTextColor(this.context.Resources.GetColor(Resource.Color.reason_nocheck));
        }

        /// <summary>
        /// Clears the Selected flag of every choice, the free-text container included, so at most
        /// one choice is marked afterwards.
        /// </summary>
        private void SetAllReasonNoCancel()
        {
            this.btnfirst.Selected = false;
            this.btnsecond.Selected = false;
            this.btnthree.Selected = false;
            this.layoutother.Selected = false;
        }

        private void view_Click(object sender, EventArgs e)
        {
            this.mdialog.Dismiss();
        }

        /// <summary>
        /// Raised with the tapped card's user id, from a thread-pool thread.
        /// </summary>
        public event Action<long> OnLike;

        /// <summary>
        /// Raised with the kick target's id and the confirmed reason text, from a thread-pool
        /// thread.
        /// </summary>
        public event Action<long, string> OnKickOut;

        /// <summary>
        /// The logged-in user's id, read from preferences on every access; it is 0 if no value is
        /// stored. GetView compares each card against it several times.
        /// </summary>
        protected long XmUserId
        {
            get
            {
                return ComponentManager.PreferenceProviderInstance().GetInt64("LoginXmUserId", 0L);
            }
        }

        /// <summary>
        /// Counts entries whose Info is not null. For example, five entries with one null Info
        /// report four rows, and those rows map to positions 0 to 3 of peoinfolist.
        /// </summary>
        public override int Count
        {
            get
            {
                return System.Linq.Enumerable.Count(this.peoinfolist, o => o.Info != null);
            }
        }

        public override ChoosedUserHolder this[int index]
        {
            get
            {
                return this.peoinfolist[index];
            }
        }

        /// <summary>
        /// The id is just the position, so ids are not tied to a particular user.
        /// </summary>
        public override long GetItemId(int position)
        {
            return (long) position;
        }

        /// <summary>
        /// Binds one card: it reuses the holder from a recycled view or builds a new one, then sets
        /// text, images, visibility, and the Tags and handlers of the like, kick and profile
        /// buttons.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ChoosedUserHolder cinfo = this.peoinfolist[position];
            View view = convertView;
            LChatUserProfileHolder holder;
            if (convertView == null)
            {
                // attachToRoot is false because the list adds the returned view itself; the parent
                // is still used for layout parameters.
                view = this.context.LayoutInflater.Inflate(Resource.Layout.activity_chat_userinfo_adapter, parent, false);
                holder = new LChatUserProfileHolder();
                holder.layoutbg = view.FindViewById<ImageView>(Resource.Id.layoutbg);
                holder.ivdelete = view.FindViewById<ImageView>(Resource.Id.ivdelete);
                holder.headimg = view.FindViewById<ImageView>(Resource.Id.headimg);
                holder.tvnickname = view.FindViewById<TextView>(Resource.Id.tvnickname);
                holder.layoutsex = view.FindViewById<LinearLayout>(Resource.Id.layoutsex);
                holder.tvage = view.FindViewById<TextView>(Resource.Id.tvage);
                holder.ivsex = view.FindViewById<ImageView>(Resource.Id.ivsex);
                holder.tvdistance = view.FindViewById<TextView>(Resource.Id.tvdistance);
                holder.tvtime = view.FindViewById<TextView>(Resource.Id.tvtime);
                holder.tvtohimcenter = view.FindViewById<TextView>(Resource.Id.tvtohimcenter);
                holder.tvsignature = view.FindViewById<TextView>(Resource.Id.tvsignature);
                holder.ivcredit1 = view.FindViewById<ImageView>(Resource.Id.ivcredit1);
                holder.ivcredit2 = view.FindViewById<ImageView>(Resource.Id.ivcredit2);
                holder.ivcredit3 = view.FindViewById<ImageView>(Resource.Id.ivcredit3);
                holder.ivcredit4 = view.FindViewById<ImageView>(Resource.Id.ivcredit4);
                holder.ivcredit5 = view.FindViewById<ImageView>(Resource.Id.ivcredit5);
                holder.liveaddress = view.FindViewById<TextView>(Resource.Id.liveaddress);
                holder.btnlike = view.FindViewById<LinearLayout>(Resource.Id.btnlike);
                holder.layoutverifiedrealname = view.FindViewById<LinearLayout>(Resource.Id.layoutverifiedrealname);
                holder.btnout = view.FindViewById<LinearLayout>(Resource.Id.btnout);
                holder.tvlike = view.FindViewById<TextView>(Resource.Id.tvlike);
                holder.layoutinfo = view.FindViewById<LinearLayout>(Resource.Id.layoutinfo);
                holder.layoutoper = view.FindViewById<LinearLayout>(Resource.Id.layoutoper);
                holder.layoutcenter = view.FindViewById<LinearLayout>(Resource.Id.layoutcenter);
                // The holder travels with the view, so the else branch below gets it back instead
                // of searching again.
                view.Tag = holder;
            }
            else
            {
                holder = (LChatUserProfileHolder) view.Tag;
            }
            // Only the logged-in user's own card gets the translucent info background and the
            // alternative profile label here.
            if (cinfo.Info.ObvoNoId == this.XmUserId)
            {
                holder.layoutinfo.SetBackgroundResource(Resource.Drawable.room50_transbg);
                holder.tvtohimcenter.SetText(Resource.String.tohimcentertext, TextView.BufferType.Normal);
            }
            holder.tvage.Text = cinfo.Info.Age.ToString();
            // Both images load with fixed target sizes computed in the constructor.
            XmImageLoader.XmInstance.DisplayPhoto(cinfo.Info.CardBackgroundImageUrl, holder.layoutbg, this.cardbgoption, this.bgwidth, this.bgheight);
            XmImageLoader.XmInstance.DisplayHeader(cinfo.Info.HeadImageUrl, holder.headimg, this.headoption, this.headwidth, this.headwidth);
            holder.tvnickname.Text = cinfo.Info.NickName;
            if (this.closedpraise)
            {
                holder.layoutoper.Visibility = ViewStates.Gone;
            }
            else
            {
                holder.layoutoper.Visibility = ViewStates.Visible;
                // The kick button shows only when kicking is allowed and the list holds more than
                // two entries; like shows on every card except your own.
                if (this.isShowOut && (this.peoinfolist.Count > 2))
                {
                    holder.btnout.Visibility = ViewStates.Visible;
                    holder.btnlike.Visibility = (cinfo.Info.ObvoNoId == this.XmUserId) ? ViewStates.Gone : ViewStates.Visible;
                }
                else
                {
                    holder.btnout.Visibility = ViewStates.Gone;
                    if (cinfo.Info.ObvoNoId == this.XmUserId)
                    {
                        holder.btnlike.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        holder.btnlike.Visibility = ViewStates.Visible;
                    }
                }
                // Runs after the rules above so that, in kick mode, a master's card shows neither
                // button. For example, with isShowOut true, three entries and a master who is not
                // the viewer, both buttons are first set Visible and then set Gone.
                if (this.isShowOut && cinfo.IsMaster)
                {
                    holder.btnout.Visibility = ViewStates.Gone;
                    holder.btnlike.Visibility = ViewStates.Gone;
                }
            }
            // Any value other than Male gets the female styling.
            if (cinfo.Info.Sex == ESex.Male)
            {
                holder.layoutsex.SetBackgroundResource(Resource.Drawable.room_men);
                holder.ivsex.SetImageResource(Resource.Drawable.men);
            }
            else
            {
                holder.layoutsex.SetBackgroundResource(Resource.Drawable.room_women);
                holder.ivsex.SetImageResource(Resource.Drawable.women);
            }
            holder.tvdistance.Text = cinfo.Info.Distance;
            holder.tvtime.Text = cinfo.Info.LastRefreshTime;
            holder.tvsignature.Text = cinfo.Info.Signature;
            // Star counts 1 to 4 set only the needed images visible and hide the rest; 5
            // uses a distinct icon. Any other value shows one placeholder icon and hides stars 2
            // to 5.
            if (cinfo.Info.Stars == 1)
            {
                holder.ivcredit1.SetImageResource(Resource.Drawable.star50);
                holder.ivcredit1.Visibility = ViewStates.Visible;
                holder.ivcredit2.Visibility = ViewStates.Gone;
                holder.ivcredit3.Visibility = ViewStates.Gone;
                holder.ivcredit4.Visibility = ViewStates.Gone;
                holder.ivcredit5.Visibility = ViewStates.Gone;
            }
            else if (cinfo.Info.Stars == 2)
            {
                holder.ivcredit1.SetImageResource(Resource.Drawable.star50);
                holder.ivcredit2.SetImageResource(Resource.Drawable.star50);
                holder.ivcredit1.Visibility = ViewStates.Visible;
                holder.ivcredit2.Visibility = ViewStates.Visible;
                holder.ivcredit3.Visibility = ViewStates.Gone;
                holder.ivcredit4.Visibility = ViewStates.Gone;
                holder.ivcredit5.Visibility = ViewStates.Gone;
            }
            else if (cinfo.Info.Stars == 3)
            {
                holder.ivcredit1.SetImageResource(Resource.Drawable.star50);
                holder.ivcredit2.SetImageResource(Resource.Drawable.star50);
                holder.ivcredit3.SetImageResource(Resource.Drawable.star50);
                holder.ivcredit1.Visibility = ViewStates.Visible;
                holder.ivcredit2.Visibility = ViewStates.Visible;
                holder.ivcredit3.Visibility = ViewStates.Visible;
                holder.ivcredit4.Visibility = ViewStates.Gone;
                holder.ivcredit5.Visibility = ViewStates.Gone;
            }
            else if (cinfo.Info.Stars == 4)
            {
                holder.ivcredit1.SetImageResource(Resource.Drawable.star50);
                holder.ivcredit2.SetImageResource(Resource.Drawable.star50);
                holder.ivcredit3.SetImageResource(Resource.Drawable.star50);
                holder.ivcredit4.SetImageResource(Resource.Drawable.star50);
                holder.ivcredit1.Visibility = ViewStates.Visible;
                holder.ivcredit2.Visibility = ViewStates.Visible;
                holder.ivcredit3.Visibility = ViewStates.Visible;
                holder.ivcredit4.Visibility = ViewStates.Visible;
                holder.ivcredit5.Visibility = ViewStates.Gone;
            }
            else if (cinfo.Info.Stars == 5)
            {
                holder.ivcredit1.SetImageResource(Resource.Drawable.star5_50);
                holder.ivcredit2.SetImageResource(Resource.Drawable.star5_50);
                holder.ivcredit3.SetImageResource(Resource.Drawable.star5_50);
                holder.ivcredit4.SetImageResource(Resource.Drawable.star5_50);
                holder.ivcredit5.SetImageResource(Resource.Drawable.star5_50);
                holder.ivcredit1.Visibility = ViewStates.Visible;
                holder.ivcredit2.Visibility = ViewStates.Visible;
                holder.ivcredit3.Visibility = ViewStates.Visible;
                holder.ivcredit4.Visibility = ViewStates.Visible;
                holder.ivcredit5.Visibility = ViewStates.Visible;
            }
            else
            {
                holder.ivcredit1.SetImageResource(Resource.Drawable.para4_50);
                holder.ivcredit1.Visibility = ViewStates.Visible;
                holder.ivcredit2.Visibility = ViewStates.Gone;
                holder.ivcredit3.Visibility = ViewStates.Gone;
                holder.ivcredit4.Visibility = ViewStates.Gone;
                holder.ivcredit5.Visibility = ViewStates.Gone;
            }
            // A card with Certificate true hides layoutverifiedrealname; any other card shows it.
            if (cinfo.Info.Certificate)
            {
                holder.layoutverifiedrealname.Visibility = ViewStates.Gone;
            }
            else
            {
                holder.layoutverifiedrealname.Visibility = ViewStates.Visible;
            }
            // The label follows IsLike. This adapter never changes IsLike itself.
            if (cinfo.IsLike)
            {
                holder.tvlike.Text = "取消赞";
            }
            else
            {
                holder.tvlike.Text = "赞";
            }
            // A fresh Bundle on each bind means a recycled button always carries the id of the row
            // it now shows.
            Bundle likebundle = new Bundle();
            likebundle.PutLong("userid", (long) cinfo.Info.ObvoNoId);
            likebundle.PutString("nickname", cinfo.Info.NickName);
            holder.btnlike.Tag = likebundle;
            // Removing the handler before adding it keeps one subscription, even though the same
            // button is bound many times.
            holder.btnlike.Click -= new EventHandler(this.btnlike_Click);
            holder.btnlike.Click += new EventHandler(this.btnlike_Click);
            // The kick Tag and handler are attached only in kick mode.
            if (this.isShowOut)
            {
                KitOutParmeter parameterout = new KitOutParmeter();
                // The list's parent becomes the anchor view for the reason popup.
                parameterout.parent = parent;
                parameterout.obvonoid = cinfo.Info.ObvoNoId;
                parameterout.nickname = cinfo.Info.NickName;
                holder.btnout.Tag = parameterout;
                holder.btnout.Click -= new EventHandler(this.btnout_Click);
                holder.btnout.Click += new EventHandler(this.btnout_Click);
            }
            // Province and city are joined with no separator; a null city adds nothing, so only
            // the province shows.
            if (!string.IsNullOrEmpty(cinfo.Info.LiveProvince))
            {
                holder.liveaddress.Text = cinfo.Info.LiveProvince + cinfo.Info.LiveCity;
            }
            else
            {
                holder.liveaddress.Text = "保密";
            }
            // isme is decided now, at bind time, from XmUserId and read back by
            // layoutcenter_Click.
            Bundle bundle3 = new Bundle();
            bundle3.PutLong("userid", (long) cinfo.Info.ObvoNoId);
            if (cinfo.Info.ObvoNoId == this.XmUserId)
            {
                bundle3.PutBoolean("isme", true);
            }
            else
            {
                bundle3.PutBoolean("isme", false);
            }
            holder.layoutcenter.Tag = bundle3;
            holder.layoutcenter.Click -= new EventHandler(this.layoutcenter_Click);
            holder.layoutcenter.Click += new EventHandler(this.layoutcenter_Click);
            return view;
        }

        /// <summary>
        /// Your own card opens activity_profile; any other member opens look_other_info, both with
        /// the id as "obvonoid".
        /// </summary>
        private void layoutcenter_Click(object sender, EventArgs e)
        {
            LinearLayout layoutcenter = sender as LinearLayout;
            Bundle bundle = layoutcenter.Tag as Bundle;
            // Both values come from the Bundle that GetView set on this row's layoutcenter.
            long obvonoid = bundle.GetLong("userid");
            bool isme = bundle.GetBoolean("isme");
            if (isme)
            {
                Intent intent = new Intent(this.context, typeof(activity_profile));
                intent.PutExtra("obvonoid", obvonoid);
                this.context.StartActivity(intent);
            }
            else
            {
                Intent intent2 = new Intent(this.context, typeof(look_other_info));
                intent2.PutExtra("obvonoid", obvonoid);
                this.context.StartActivity(intent2);
            }
        }
    }
}
