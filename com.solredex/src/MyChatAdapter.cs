/*
 * Binds a list of ChatMsgRecord entries to Android list rows. GetView picks a row builder by
 * MsgType, and each builder picks a sent or received layout by ReceiveOrSend. A builder reuses
 * convertView only when its Tag already holds the matching holder class. Otherwise it inflates a
 * layout and caches the child views in a new holder, then fills in the avatar, timestamp, send
 * state and content. Taps go through Tag objects rebuilt on every bind: avatars raise ClickUser,
 * resend icons raise ReSend, and photo, location and red-packet bubbles start other activities.
 * Voice bubbles drive the shared audio player, and request bubbles open a popup whose buttons
 * raise VoteApply, CancelApplyResualt or ForceApplyResualt and then dismiss it through one shared
 * PopupWindow field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Java.IO;
using Android.Graphics.Drawables;
using Android.Util;
using com.solredex.controls;
using com.solredex.Activitys.HelpMe;
using Android.Graphics;
using System.Timers;
using Android.Text;
using Android.Text.Util;
using Com.Nostra13.Universalimageloader.Core;
using Obvono.AndroidDriver;
using Obvono.Shared;
using ObvoNo.Messages;
using Obvono.Core;
using Obvono.Shared.LocalDb;

namespace com.solredex
{
    /// <summary>
    /// Chat list adapter. Each message type has a "_Me" layout for rows sent by this device
    /// (ReceiveOrSend == false) and an "_Other" layout for received rows. Reused rows are told
    /// apart by the holder type stored in the view Tag.
    /// </summary>
    public class MyChatAdapter : BaseAdapter<ChatMsgRecord>
    {
        /// <summary>
        /// The Activity supplies the layout inflater, resources and window metrics, and starts the
        /// image pager, map, payment and popup screens. It is assigned only by the public
        /// constructor.
        /// </summary>
        Activity context;
        /// <summary>
        /// Keyed by ObvoNoId and filled once in the constructor. GetView looks up each record's
        /// UserId here, so senders who join after construction get the placeholder user.
        /// </summary>
        Dictionary<Int64, NearyByUser> _users = new Dictionary<Int64, NearyByUser>();
        int mystate;
        /// <summary>
        /// Avatar edge in pixels, from 54dip at the stored density. It is passed as both width and
        /// height to every DisplayHeader call, and half of it sets up the avatar options.
        /// </summary>
        int headerwidth;
        float scale;//获得当前屏幕密度
        ImageView currentImage;
        bool currentisme;
        int currentPlay = -1;
        /// <summary>
        /// Xamarin.Android calls this constructor to rebuild the managed wrapper from an existing
        /// Java handle. It sets none of the fields below, so the list, user map and display options
        /// stay unset on this path.
        /// </summary>
        public MyChatAdapter(IntPtr handle, Android.Runtime.JniHandleOwnership transfer)
            : base(handle, transfer)
        { 

        }
        /// <summary>
        /// Display options for every avatar. They are built once in the constructor from the
        /// head_bg drawable and half the avatar width.
        /// </summary>
        DisplayImageOptions option;
        /// <summary>
        /// The caller's list is stored by reference. Count, the indexer, ImageBrowser, the time-gap
        /// check and every last-row padding test read this same list, so changes the caller makes
        /// show up at the next bind.
        /// </summary>
        IList<ChatMsgRecord> _msgList;
        /// <summary>
        /// Display options for chat photos, built from the photo_failure drawable and 7dip in
        /// pixels. Both photo branches use them when calling DisplayLocalChatPhoto.
        /// </summary>
        DisplayImageOptions optionsendmsg;
        /// <summary>
        /// Builds the user lookup and turns the dip sizes into pixels once, at the current screen
        /// density. Dictionary.Add throws if allUsers holds two entries with the same ObvoNoId.
        /// </summary>
        public MyChatAdapter(Activity context, IList<NearyByUser> allUsers, IList<ChatMsgRecord> msgList)
        {
            this.context = context;
           
            foreach (var o in allUsers)
            {
                _users.Add(o.ObvoNoId, o);
            }
           
            this._msgList = msgList;
            // Density is read once here. Every later dip-to-pixel conversion in this class,
            // including the per-bind voice bubble width, uses this stored value.
            scale = context.Resources.DisplayMetrics.Density;
            headerwidth = DisplayUtil.dip2px(54, scale);
            // The header option gets half the header width, so the avatar is drawn from a 54dip
            // square with a radius of 27dip.
            option = XmImageLoader.XmInstance.CreateNearByTaskHeaderOptionUser(Resource.Drawable.head_bg, (headerwidth / 2));
            optionsendmsg = XmImageLoader.XmInstance.CreateChatImage(Resource.Drawable.photo_failure, DisplayUtil.dip2px(7, scale));
                
            // paddingthree (5dip) and paddingsecond (20dip) are the only paddings applied, and
            // only to the last row; paddingfirst is set here but not read in this file.
            paddingfirst = DisplayUtil.dip2px(10, scale);
            paddingsecond = DisplayUtil.dip2px(20, scale);
            paddingthree = DisplayUtil.dip2px(5, scale);

        }
        Android.Graphics.Drawables.AnimationDrawable animdrawable;
        Android.Graphics.Drawables.AnimationDrawable currentanimdrawable;
        /// <summary>
        /// The list view asks GetView for positions 0 to Count - 1, so a row exists for every
        /// record in the caller's list, including types GetView does not handle.
        /// </summary>
        public override int Count
        {
            get { return this._msgList.Count; }
        }

        /// <summary>
        /// Indexes straight into the stored list. Like the list, it throws for a position outside 0
        /// to Count - 1.
        /// </summary>
        public override ChatMsgRecord this[int index]
        {
            get { return this._msgList[index]; }
        }

        /// <summary>
        /// Read on every access. It is 0 when no login id is stored, and FinishChatView compares
        /// against it.
        /// </summary>
        protected Int64 XmUserId
        {
            get
            {
                return ComponentManager.PreferenceProviderInstance().GetInt64("LoginXmUserId", 0L);
            }
        }

        /// <summary>
        /// The id is just the position, so ids change whenever messages are inserted above.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// All builders format their timestamp line through this one helper, so changing the time
        /// format here changes every row type at once.
        /// </summary>
        string BuildTime(DateTime onTime)
        {
            return Obvono.Core.DateTimeHelper.TimeStr(onTime);
        }

        /// <summary>
        /// Dispatches on MsgType to a per-type builder. A type with no case here returns null.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Stays null only until the lookup below. Both branches assign a user, so every
            // builder receives a non-null user from GetView.
            NearyByUser user = null;
            // The record at this position is passed to one builder below. It is also compared with
            // the previous record to decide whether a timestamp is shown.
            var o = this._msgList[position];

            // A sender missing from the user list gets a placeholder whose nickname is its numeric
            // id and whose HeadImg is unset. The builders below can then still read NickName and
            // ObvoNoId.
            if (_users.ContainsKey(o.UserId))
            {
                user = _users[o.UserId];
            }
            else
            {
                // HeadImg stays null on the placeholder. On a freshly made holder the cached URL
                // is also null, so the builders see no change and skip DisplayHeader, and the
                // avatar keeps the image from the layout file.
                user = new NearyByUser() { NickName = o.UserId.ToString(), ObvoNoId = o.UserId };
   
            }

            var showTime = false;
            // A timestamp is shown on the first row and on any row that comes more than 4 minutes
            // after the previous row. For example, 10:00 then 10:04 shows no time, but 10:00 then
            // 10:04:30 shows one. A gap of exactly 4 minutes, or a negative gap, shows none.
            if (position == 0)
            {
                showTime = true;
            }
            else
            {
                // Only the immediately preceding record is compared. Whether a row shows its time
                // depends on its neighbour's OnTime, not on the last row that displayed a time.
                var last = this._msgList[position - 1];

                if ((o.OnTime - last.OnTime).TotalMinutes > 4)
                {
                    showTime = true;
                }
                else
                {
                    showTime = false;
                }

            }

            View v = null;
            // MsgType is a plain int, so each case casts its MessageType member. A record whose
            // value matches none of them leaves v null.
            switch (o.MsgType)
            {
                case ((int)MessageType.TextChat):
                    // A text row that throws is only logged, and v stays null for that position.
                    try
                    {
                        v = GetTextChatView(user, o, convertView, parent, showTime, position);
                    }
                    catch (Exception)
                    { Android.Util.Log.Info("错误=======================================", "错误");
                        
                    
                    }
                    break;
                case ((int)MessageType.PhotoChat):
                    // The photo builder reads PhotoChatMessage fields such as Url and TaskUserId.
                    // The record's ChatMsg is cast inside the builder, not here.
                    v = GetPhotoChatView(user, o, convertView, parent, showTime, position);
                    break;
                case ((int)MessageType.VoiceChat):
                    v = GetVoiceChatView(user, o, convertView, parent, showTime, position);
                    break;
                case ((int)MessageType.SysChatNotify):
                    // System notices get neither a user nor showTime, so they never display a
                    // timestamp, whatever gap precedes them.
                    v = GetSysChatView(o, convertView, parent, position);
                    break;
                case ((int)MessageType.GpsShareChat):
                    v = GetGpsShareChatView(user, o, convertView, parent, showTime, position);
                    break;
                case ((int)MessageType.FinishChat):
                    // FinishChatView, GetUserLeaveApplyView and GetKickUserApplyView take position
                    // before showTime, the reverse of the other builders. The argument order
                    // matters when a case is added or edited.
                    v = FinishChatView(user, o, convertView, parent, position, showTime);
                    break;
                case ((int)MessageType.UserLeaveApply):
                    v = GetUserLeaveApplyView(user, o, convertView, parent, position, showTime);
                    break;
                case ((int)MessageType.KickUserApply):
                    v = GetKickUserApplyView(user, o, convertView, parent, position, showTime);
                    break;
                case ((int)MessageType.CancelApply):
                    v = GetCancelView(user, o, convertView, parent, showTime, position);
                    break;
                case ((int)MessageType.VoteMessage):
                    // Vote rows are built without showTime, so their timestamp view is neither
                    // filled in nor hidden by the builder.
                    v = GetVoteMessageView(user, o, convertView, parent,position);
                    break;
                case ((int)MessageType.Notify_CancelSucc):
                   // The third argument selects which result message class GetApplyResultView
                   // casts ChatMsg to and reads. These three numbers must stay in step with that
                   // method's branches.
                   v=GetApplyResultView(user, o, convertView, parent, 0,position);
                    break;
                case ((int)MessageType.Notify_KickSucc):
                    v = GetApplyResultView(user, o, convertView, parent, 1,position);
                    break;
                case ((int)MessageType.Notify_Agree):
                    v = GetApplyResultView(user, o, convertView, parent, 2,position);
                    break;
            }
            // Null is returned for the unmatched types and for a text row whose builder threw.
            return v;
        }

        /// <summary>
        /// Raised with the ObvoNoId of the tapped avatar. The adapter keeps no subscriber of its
        /// own, so a tap does nothing until the caller subscribes.
        /// </summary>
        public event Action<Int64> ClickUser;

        /// <summary>
        /// The avatar Tag holds the user id set by the row builders. Id 0 is ignored, and the event
        /// fires only if someone has subscribed.
        /// </summary>
        private void OnClickUserHeader(object sender, EventArgs e)
        {
            var v = sender as View;

            var t = v.Tag;
            if (t != null)
            {
                // The Int64 id was wrapped in a Java object when it was stored in Tag, so it is
                // read back through its string form. For example, id 12345 becomes "12345" and
                // then 12345L again.
                var userid = Convert.ToInt64(t.ToString());
                if (userid != 0)
                {
                    if (ClickUser != null)
                    {
                        ClickUser(userid);
                    }
                }
            }

   
        }

        /// <summary>
        /// Raised from the resend icon of a failed own row, with the arguments taken from that
        /// icon's ReSendParameter tag.
        /// </summary>
        public event EventHandler<ReSendEventArgs> ReSend;

        /// <summary>
        /// The Tag is the ReSendParameter attached when the row was bound, so a reused row resends
        /// the message it currently shows.
        /// </summary>
        private void resending_Click(object sender, EventArgs e)
        {
            var o = sender as ImageView;
            var param = (ReSendParameter)o.Tag;
            if (ReSend != null)
            {
                // issend and msgid come straight from the tag. Every own-row builder that wires
                // this handler sets issend to true and msgid to the record's MsgId.
                var args = new ReSendEventArgs(param.issend, param.msgid);
                ReSend(this, args);
            }

        }
        int paddingfirst;
        int paddingsecond;
        int paddingthree;
        /// <summary>
        /// Builds photo rows. Own rows show send progress or a resend button. Received rows load
        /// the picture only once the transfer has Finished.
        /// </summary>
        private View GetPhotoChatView(NearyByUser user, ChatMsgRecord item, View convertView, ViewGroup parent, Boolean showTime, int position)
        {
            // The cast uses as, so ChatMsg is expected to be a PhotoChatMessage whenever MsgType
            // says PhotoChat.
            var message = item.ChatMsg as PhotoChatMessage;
            // view stays the recycled convertView when its holder matches. It is replaced only
            // when a new layout is inflated below.
            View view = convertView;
            if (item.ReceiveOrSend == false)
            {
                PhotoChatViewHolder_Me holder;
                // A view built for another message type or direction fails the type test. That
                // view is discarded and a fresh layout is inflated, so a holder never points at
                // views from a different layout.
                if (convertView != null && convertView.Tag != null && convertView.Tag is PhotoChatViewHolder_Me)
                {
                    holder = convertView.Tag as PhotoChatViewHolder_Me;
                }
                else
                {
                    holder = new PhotoChatViewHolder_Me();
                    // Inflating with the parent but attachToRoot false gives the row the parent's
                    // layout parameters without adding it to the parent. The list view adds the
                    // returned view itself.
                    view = context.LayoutInflater.Inflate(Resource.Layout.listitem_chat_mephoto, parent, false);
                    holder.headimg = view.FindViewById<ImageView>(Resource.Id.headimg);
                    holder.progress = view.FindViewById<ProgressBar>(Resource.Id.progress);
                    holder.sendimage = view.FindViewById<ImageView>(Resource.Id.tv_sendimage);
                    holder.sendtime = view.FindViewById<TextView>(Resource.Id.tv_sendtime);
                    holder.resending = view.FindViewById<ImageView>(Resource.Id.iv_resending);
                    holder.layoutsendimg = view.FindViewById<LinearLayout>(Resource.Id.tv_sendlayout);
                    // ontime and sendtime both point at the tv_sendtime view. Only ontime is
                    // written below.
                    holder.ontime = view.FindViewById<TextView>(Resource.Id.tv_sendtime);
                    holder.layoutbottomc = view.FindViewById<LinearLayout>(Resource.Id.layoutbottom);
                  
                    // Storing the holder in the view's Tag is what lets the type test above
                    // recognise and reuse this view at a later bind.
                    view.Tag = holder;
                }

                // The URL stored in the holder skips reloading the same avatar when a row is
                // reused. A null user keeps whatever avatar was there.
                if (user != null && holder.headImageUrl != user.HeadImg)
                {
                    holder.headImageUrl = user.HeadImg;
                    XmImageLoader.XmInstance.DisplayHeader(holder.headImageUrl, holder.headimg, this.option, headerwidth, headerwidth);
                }
                // Removing the handler before adding it keeps a reused view to exactly one
                // subscription. Without the removal, each rebind would add another handler, and
                // one tap would raise ClickUser several times.
                holder.headimg.Click -= OnClickUserHeader;

                if (user != null)
                {
                    // The sender's id goes into the avatar's Tag, where OnClickUserHeader reads it
                    // back when the avatar is tapped.
                    holder.headimg.Tag = user.ObvoNoId;
                    holder.headimg.Click += OnClickUserHeader;
                }
                // Visibility is changed only when this holder's cached state differs from the
                // message state. The holder and its views are reused together, so the cache
                // matches what is on screen.
                if (holder.transtate != item.TransState)
                {
                    // A new holder starts at the enum's default value. If a message is already in
                    // that state, no visibility is set and the indicators keep what the layout
                    // file gives them.
                    holder.transtate = item.TransState;
                    // A state other than these three leaves both indicators exactly as the
                    // previous bind of this view left them.
                    switch (item.TransState)
                    {
                        case TransState.Error:
                            holder.resending.Visibility = ViewStates.Visible;
                            holder.progress.Visibility = ViewStates.Gone;
                            break;
                        case TransState.Transing:
                            holder.progress.Visibility = ViewStates.Visible;
                            holder.resending.Visibility = ViewStates.Gone;
                            break;
                        case TransState.Done:
                            holder.progress.Visibility = ViewStates.Gone;
                            holder.resending.Visibility = ViewStates.Gone;
                            break;
                    }

                }
                // The photo is fetched again only when the row now shows a different URL.
                if (holder.sendImageUrl != message.Url)
                {
                    holder.sendImageUrl = message.Url;
                    holder.sendimage.SetAdjustViewBounds(true);//调整imageview自动改变image宽高       
                    // The own photo is located by its URL together with the record's TaskId, and
                    // shown with the chat photo options.
                    XmImageLoader.XmInstance.DisplayLocalChatPhoto(message.Url, item.TaskId, holder.sendimage, optionsendmsg);


                }
                if (showTime)
                {
                    holder.ontime.Visibility = ViewStates.Visible;
                    holder.ontime.Text = BuildTime(item.OnTime);
                }
                else
                {
                    holder.ontime.Visibility = ViewStates.Gone;

                }
                // A new tag object is made on every bind, so the click handler always opens the
                // URL of the message currently shown.
                var imagelistholder = new ImageListHolder();
                imagelistholder.url = message.Url;
                holder.layoutsendimg.Tag = imagelistholder;
                holder.layoutsendimg.Click -= layoutsendimg_Click;
                holder.layoutsendimg.Click += layoutsendimg_Click;
                // The resend tag is rebuilt from this record's MsgId on every bind, so a recycled
                // view never resends the message it showed before.
                var param_resend = new ReSendParameter();
                param_resend.issend = true;
                param_resend.msgid = item.MsgId;
                holder.resending.Tag = param_resend;
                holder.resending.Click -= resending_Click;
                holder.resending.Click += resending_Click;

                // Only the final row gets the extra bottom padding (20dip top and bottom). It
                // stays on a view that is later reused for another position.
                if (position == this._msgList.Count - 1)
                {
                    holder.layoutbottomc.SetPadding(paddingthree, paddingsecond, paddingthree, paddingsecond);
                }
                return view;

            }
            else
            {
                PhotoChatViewHolder_Other holder;
                if (convertView != null && convertView.Tag != null && convertView.Tag is PhotoChatViewHolder_Other)
                {
                    holder = convertView.Tag as PhotoChatViewHolder_Other;
                }
                else
                {
                    holder = new PhotoChatViewHolder_Other();
                    // Received photos use a separate layout, which has a nickname and a crown that
                    // the own layout lacks.
                    view = context.LayoutInflater.Inflate(Resource.Layout.listitem_chat_otherphoto, parent, false);
                    holder.nickname = view.FindViewById<TextView>(Resource.Id.nickname);
                    holder.headimage = view.FindViewById<ImageView>(Resource.Id.headimg);
                    holder.sendimage = view.FindViewById<ImageView>(Resource.Id.tv_sendimage);
                    holder.recivedtime = view.FindViewById<TextView>(Resource.Id.tv_sendtime);
                    // recivedtime and ontime both point at the tv_sendtime view. Only ontime is
                    // written in this branch.
                    holder.ontime = view.FindViewById<TextView>(Resource.Id.tv_sendtime);
                    holder.layoutsendimg = view.FindViewById<LinearLayout>(Resource.Id.tv_sendlayout);
                    // The crown is the tishi view. The owner check below shows or hides it.
                    holder.crown = view.FindViewById<ImageView>(Resource.Id.tishi);
                    holder.layoutbottomc = view.FindViewById<LinearLayout>(Resource.Id.layoutbottom);
                    
                    view.Tag = holder;
                }

                //发送日期
                if (showTime)
                {
                    holder.ontime.Visibility = ViewStates.Visible;
                    holder.ontime.Text = BuildTime(item.OnTime);
                }
                else
                {
                    holder.ontime.Visibility = ViewStates.Gone;
                }
                // Same avatar caching as the own branch. A null user would keep the old avatar
                // here, but the owner check below reads user without a guard.
                if (user != null && holder.headImageUrl != user.HeadImg)
                {
                    holder.headImageUrl = user.HeadImg;
                    XmImageLoader.XmInstance.DisplayHeader(holder.headImageUrl, holder.headimage, this.option, headerwidth, headerwidth);
                }
                holder.headimage.Click -= OnClickUserHeader;

                if (user != null)
                {
                    holder.headimage.Tag = user.ObvoNoId;
                    holder.headimage.Click += OnClickUserHeader;
                }

                // The room owner is the sender whose id equals the message's TaskUserId. That
                // sender gets the owner prefix, the crown icon and the left-bordered frame.
                if (message.TaskUserId == user.ObvoNoId)
                {
                    holder.nickname.Text = "【房主】" + user.NickName;
                    holder.crown.Visibility = ViewStates.Visible;
                    holder.sendimage.SetBackgroundResource(Resource.Drawable.photo_boder_left);
                }
                else
                {
                    holder.nickname.Text = user.NickName;
                    holder.crown.Visibility = ViewStates.Gone;
                    holder.sendimage.SetBackgroundResource(Resource.Drawable.photo_border_right);
                }
                // Waiting and Fail keep a picture only if it is this message's own; a reused view
                // is emptied, so it does not show the previous row's picture.
                switch (item.TransState)
                {
                    case TransState.Transing:
                    case TransState.Error:
                        if (holder.sendimgurl != message.Url)
                        {
                            holder.sendimgurl = null;
                            holder.sendimage.SetImageBitmap(null);
                        }
                        break;
                    case TransState.Done:
                        // If an earlier bind in Transing or Error left sendimgurl null, the first
                        // bind in Done finds a mismatch and loads the picture. Later binds of the
                        // same row see the same URL and skip the load.
                        if (holder.sendimgurl != message.Url)
                        {
                            holder.sendimgurl = message.Url;
                            holder.sendimage.SetAdjustViewBounds(true);//调整imageview自动改变image宽高       
                            XmImageLoader.XmInstance.DisplayLocalChatPhoto(holder.sendimgurl, message.TaskId, holder.sendimage, optionsendmsg);
                        }
                        break;
                }
                // The received bubble gets the same tag and tap handler as the own bubble, so
                // tapping either kind of photo opens the same pager over all photos.
                var imagelistholder = new ImageListHolder();
                imagelistholder.url = message.Url;
                holder.layoutsendimg.Tag = imagelistholder;
                holder.layoutsendimg.Click -= layoutsendimg_Click;
                holder.layoutsendimg.Click += layoutsendimg_Click;
                if (position == this._msgList.Count - 1)
                {
                    holder.layoutbottomc.SetPadding(paddingthree, paddingsecond, paddingthree, paddingsecond);
                }
                return view;
            }

        }
        /// <summary>
        /// The URL comes from the ImageListHolder set at bind time, not from the position, so it
        /// matches the photo the tapped row currently shows.
        /// </summary>
        private void layoutsendimg_Click(object sender, EventArgs e)
        {
            var o = sender as LinearLayout;
            var imgholder = (ImageListHolder)o.Tag;
            ImageBrowser(imgholder.url);
        }
        /// <summary>
        /// Opens the pager over every photo message in the list, in list order, starting at the
        /// tapped one. If a URL appears twice, IndexOf picks the first. If the URL is not found,
        /// nothing opens.
        /// </summary>
        public void ImageBrowser(string url)
        {
            // Sent and received photos are both collected, in list order. For example, with photos
            // A, B and C, tapping B opens the pager at index 1, and swiping follows chat order.
            var images = _msgList.Where(o => o.MsgType == (int)MessageType.PhotoChat && o.ChatMsg != null)
                .Select(o => (o.ChatMsg as PhotoChatMessage).Url).ToList();

            int index = images.IndexOf(url);
            if (index > -1)
            {
                Intent intent = new Intent(this.context, typeof(ImagePagerActivity));
                // The pager receives the full URL list under "image_urls" and the starting index
                // under "image_index".
                intent.PutStringArrayListExtra("image_urls", images);
                intent.PutExtra("image_index", index);
                context.StartActivity(intent);
            }
        }
        /// <summary>
        /// Builds shared-location rows. Tapping the bubble opens the map screen with the sender and
        /// the coordinates.
        /// </summary>
        private View GetGpsShareChatView(NearyByUser user, ChatMsgRecord item, View convertView, ViewGroup parent, Boolean showTime,int position)
        {
            // Address, Latitude, Longitude and TaskUserId are read from this message in both
            // branches.
            var message = item.ChatMsg as GpsShareChatMessage;
            View view = convertView;
            if (item.ReceiveOrSend == false)
            {
                GpsShareChatViewHolder_Me holder;
                if (convertView != null && convertView.Tag != null && convertView.Tag is GpsShareChatViewHolder_Me)
                {
                    holder = convertView.Tag as GpsShareChatViewHolder_Me;
                }
                else
                {
                    holder = new GpsShareChatViewHolder_Me();
                    // The own location layout has progress and resend views but no nickname or
                    // crown.
                    view = context.LayoutInflater.Inflate(Resource.Layout.listitem_chat_me_location, parent, false);
                    holder.headimg = view.FindViewById<ImageView>(Resource.Id.headimg);
                    holder.layoutchatbg = view.FindViewById<LinearLayout>(Resource.Id.layoutbg);
                    holder.title = view.FindViewById<TextView>(Resource.Id.textview_title);
                    holder.location = view.FindViewById<TextView>(Resource.Id.textview_address);
                    holder.progress = view.FindViewById<ProgressBar>(Resource.Id.progress);
                    holder.resending = view.FindViewById<ImageView>(Resource.Id.iv_resending);
                    holder.ontime = view.FindViewById<TextView>(Resource.Id.tv_sendtime);
                    holder.layoutbottomc = view.FindViewById<LinearLayout>(Resource.Id.layoutbottom);
                    view.Tag = holder;
                }


                if (user != null && holder.headImageUrl != user.HeadImg)
                {
                    holder.headImageUrl = user.HeadImg;
                    XmImageLoader.XmInstance.DisplayHeader(holder.headImageUrl, holder.headimg, this.option, headerwidth, headerwidth);
                }
                holder.headimg.Click -= OnClickUserHeader;
                if (user != null)
                {
                    holder.headimg.Tag = user.ObvoNoId;
                    holder.headimg.Click += OnClickUserHeader;
                }
                if (holder.transtate != item.TransState)
                {
                    // Same cached send-state logic as the photo rows. Any state other than Error
                    // or Transing hides both indicators.
                    holder.transtate = item.TransState;
                    if (holder.transtate == TransState.Error)
                    {
                        holder.resending.Visibility = ViewStates.Visible;
                        holder.progress.Visibility = ViewStates.Gone;
                    }
                    else if (holder.transtate == TransState.Transing)
                    {
                        holder.progress.Visibility = ViewStates.Visible;
                        holder.resending.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        holder.progress.Visibility = ViewStates.Gone;
                        holder.resending.Visibility = ViewStates.Gone;
                    }

                }
                // The address is '@'-separated. With three or more parts, the title becomes
                // "part0·part1" and the second line is part2; for example "A@B@C" gives the title
                // "A·B" and the line "C". With fewer parts, the title is cleared and the whole
                // address is shown, so a value left over from a reused row is never displayed.
                var indextitle = message.Address.Split('@');
                if (indextitle.Length > 2)
                {
                    holder.title.Text = indextitle[0]+"·"+indextitle[1];
                    holder.location.Text = indextitle[2];
                }
                else
                {
                    holder.title.Text = "";
                    holder.location.Text = message.Address;
                }
                // Built fresh from the sender and message on each bind, so OpenLocation always
                // reads the values of the row the bubble currently shows.
                var viewlocationpara = new ViewLocationPara();
                viewlocationpara.headimg = user.HeadImg;
                viewlocationpara.address = message.Address;
                viewlocationpara.username = user.NickName;
                viewlocationpara.userid = user.ObvoNoId;
                viewlocationpara.lat = message.Latitude;
                viewlocationpara.lng = message.Longitude;
                holder.layoutchatbg.Tag = viewlocationpara;
                holder.layoutchatbg.Click -= OpenLocation;
                holder.layoutchatbg.Click += OpenLocation;
                // The location resend tag carries this record's MsgId, like the photo and text
                // rows.
                var param_resend = new ReSendParameter();
                param_resend.issend = true;
                param_resend.msgid = item.MsgId;
                holder.resending.Tag = param_resend;
                holder.resending.Click -= resending_Click;
                holder.resending.Click += resending_Click;
                if (position == this._msgList.Count - 1)
                {
                    holder.layoutbottomc.SetPadding(paddingthree, paddingsecond, paddingthree, paddingsecond);
                }
                return view;

            }
            else
            {
                GpsShareChatViewHolder_Other holder;
                if (convertView != null && convertView.Tag != null && convertView.Tag is GpsShareChatViewHolder_Other)
                {
                    holder = convertView.Tag as GpsShareChatViewHolder_Other;
                }
                else
                {
                    holder = new GpsShareChatViewHolder_Other();
                    // The received location layout adds a nickname and the crown view stored as
                    // ivhuangguan.
                    view = context.LayoutInflater.Inflate(Resource.Layout.listitem_chat_other_location, parent, false);
                    holder.headimg = view.FindViewById<ImageView>(Resource.Id.headimg);
                    holder.layoutchatbg = view.FindViewById<LinearLayout>(Resource.Id.layoutbg);
                    holder.title = view.FindViewById<TextView>(Resource.Id.textview_title);
                    holder.location = view.FindViewById<TextView>(Resource.Id.textview_address);
                    holder.ontime = view.FindViewById<TextView>(Resource.Id.tv_sendtime);
                    holder.layoutbottomc = view.FindViewById<LinearLayout>(Resource.Id.layoutbottom);
                    holder.ivhuangguan = view.FindViewById<ImageView>(Resource.Id.tishi);
                    holder.nickname = view.FindViewById<TextView>(Resource.Id.nickname);
                    view.Tag = holder;
                }

                if (user != null && holder.headImageUrl != user.HeadImg)
                {
                    holder.headImageUrl = user.HeadImg;
                    XmImageLoader.XmInstance.DisplayHeader(holder.headImageUrl, holder.headimg, this.option, headerwidth, headerwidth);
                }

                holder.headimg.Click -= OnClickUserHeader;
                if (user != null)
                {
                    holder.headimg.Tag = user.ObvoNoId;
                    holder.headimg.Click += OnClickUserHeader;
                }
                var indextitle = message.Address.Split('@');
                if (indextitle.Length > 2)
                {
                    holder.title.Text = indextitle[0] + "·" + indextitle[1];
                    holder.location.Text = indextitle[2];
                }
                else
                {
                    holder.title.Text = "";
                    holder.location.Text = message.Address;
                }
                // Received owner rows use the chat_location_me background and show the crown.
                // Other senders use chat_location with the crown hidden, so a recycled view is
                // reset either way.
                if (message.TaskUserId == user.ObvoNoId)
                {
                    holder.layoutchatbg.SetBackgroundResource(Resource.Drawable.chat_location_me);
                    holder.ivhuangguan.Visibility = ViewStates.Visible;
                    holder.nickname.Text = "【房主】" + user.NickName;
                }
                else
                {
                    holder.layoutchatbg.SetBackgroundResource(Resource.Drawable.chat_location);
                    holder.ivhuangguan.Visibility = ViewStates.Gone;
                    holder.nickname.Text = user.NickName;
                }

                var viewlocationpara = new ViewLocationPara();
                viewlocationpara.headimg = user.HeadImg;
                viewlocationpara.address = message.Address;
                viewlocationpara.username = user.NickName;
                viewlocationpara.userid = user.ObvoNoId;
                viewlocationpara.lat = message.Latitude;
                viewlocationpara.lng = message.Longitude;
                holder.layoutchatbg.Tag = viewlocationpara;
                holder.layoutchatbg.Click -= OpenLocation;
                holder.layoutchatbg.Click += OpenLocation;
                if (position == this._msgList.Count - 1)
                {
                    holder.layoutbottomc.SetPadding(paddingthree, paddingsecond, paddingthree, paddingsecond);
                }
                return view;
            }

        }

        /// <summary>
        /// Carried in the bubble Tag. It derives from Java.Lang.Object so it can be stored as an
        /// Android view tag.
        /// </summary>
        public class ViewLocationPara:Java.Lang.Object
        {
            public string headimg;

            public string address;

            public string username;

            public Int64 userid;

            /// <summary>
            /// Latitude and longitude are copied as doubles and sent to the map screen under "lat"
            /// and "lng".
            /// </summary>
            public double lat;

            public double lng;
        }

        /// <summary>
        /// Caches the views of a received location row. headImageUrl is the avatar URL last loaded
        /// into headimg and decides whether the next bind reloads it.
        /// </summary>
        public class GpsShareChatViewHolder_Other : Java.Lang.Object
        {
            public string headImageUrl;
            public TextView ontime;
            public ImageView headimg;
            public TextView title;
            public TextView location;
            public TextView nickname;
            public LinearLayout layoutchatbg;
            public LinearLayout layoutbottomc;
            public ImageView ivhuangguan;
        }

        /// <summary>
        /// transtate holds the last send state applied to progress and resending, so their
        /// visibility changes only when the state changes.
        /// </summary>
        public class GpsShareChatViewHolder_Me : Java.Lang.Object
        {
            public TransState transtate;
            public string headImageUrl;
            public TextView ontime;
            public ImageView headimg;
            public TextView title;
            public TextView location;
            public LinearLayout layoutchatbg;
            public ProgressBar progress;
            public ImageView resending;
            public LinearLayout layoutbottomc;
        }

        /// <summary>
        /// Copies the tagged location fields into the intent extras read by ViewLocationActivity.
        /// </summary>
        private void OpenLocation(object sender, EventArgs e)
        {
            var v=sender as View;
            var param=v.Tag as ViewLocationPara;

            // The extra keys must match what ViewLocationActivity reads. All six values come from
            // the ViewLocationPara tag, not from the list.
            Intent intent = new Intent(this.context, typeof(ViewLocationActivity));
            intent.PutExtra("headimg", param.headimg);
            intent.PutExtra("address", param.address);
            intent.PutExtra("username", param.username);
            intent.PutExtra("userid", param.userid);
            intent.PutExtra("lat",param.lat);
            intent.PutExtra("lng", param.lng);
            context.StartActivity(intent);
     
        
        
        }

        /// <summary>
        /// Popup for members who did not start the request. Agree and disagree appear only while
        /// this user has not answered and the vote is still Pending.
        /// </summary>
        private void ShowOtherPop(VoteParameter param)
        {
            DisplayMetrics dm = new DisplayMetrics();
            context.WindowManager.DefaultDisplay.GetMetrics(dm);
            // Inflating with a null root means the popup layout's own root size is not applied.
            // The PopupWindow below fills the screen instead.
            var viewforpop = context.LayoutInflater.Inflate(Resource.Layout.pop_presenter_userleave_checked, null);
            var tv_title = viewforpop.FindViewById<TextView>(Resource.Id.tv_title);
            var close = viewforpop.FindViewById<ImageView>(Resource.Id.close);
            var imageres=viewforpop.FindViewById<ImageView>(Resource.Id.imageres);

            var btnagree = viewforpop.FindViewById<Button>(Resource.Id.btnagree);
            var description = viewforpop.FindViewById<TextView>(Resource.Id.description);
            var btnagainst = viewforpop.FindViewById<Button>(Resource.Id.btnagainst);

            // The popup is kept in the shared leavepopformaster field. The close and vote handlers
            // dismiss whichever popup was opened last.
            leavepopformaster = new PopupWindow(viewforpop, LinearLayout.LayoutParams.FillParent, LinearLayout.LayoutParams.FillParent);
            //使其聚集
            leavepopformaster.SetBackgroundDrawable(new BitmapDrawable());
            // Focusable, together with the background drawable set just above, lets the back key
            // and taps outside the content dismiss the popup.
            leavepopformaster.Focusable = true;
            //设置允许在外点击消失
            leavepopformaster.OutsideTouchable = true;
            //设置布局内容 显示
            leavepopformaster.ContentView = viewforpop;
            // param.parent is the list view passed to GetView. It is used here only to anchor the
            // popup centred in that view's window.
            leavepopformaster.ShowAtLocation(param.parent, GravityFlags.Center, 0, 0);
            // Html.FromHtml treats the \r\n as ordinary whitespace, so the title and the green
            // vote count run on one line. The title is parsed as HTML too.
            ISpanned titlepre = Html.FromHtml(param.title + "\r\n<font color=\"#24c176\">" + param.votenum + "</font>人已投票");
            tv_title.SetText(titlepre, TextView.BufferType.Spannable);
            // Html.FromHtml is given an empty string instead of a null reason. The null is also
            // written back into the parameter.
            if (param.reason == null)
            {
                param.reason = "";
            }
            description.SetText(Html.FromHtml(param.reason), TextView.BufferType.Spannable);

                if (param.isnanswered == false && param.voteresult == VoteResualt.Voting)
                {
                    btnagainst.Visibility = ViewStates.Visible;
                    btnagree.Visibility = ViewStates.Visible;
                }
                else
                {
                    btnagainst.Visibility = ViewStates.Gone;
                    btnagree.Visibility = ViewStates.Gone;
                }
            // Each of the three request types sets the button labels and the icon. Any other type
            // keeps the labels and image from the layout file.
            switch (param.type)
            {
                case (int)MessageType.UserLeaveApply:
                    ((TextView)btnagainst).Text = "不同意";
                    ((TextView)btnagree).Text = "同意";
                     imageres.SetImageResource(Resource.Drawable.icon_anwser);
                    break;
                case (int)MessageType.KickUserApply:
                    ((TextView)btnagainst).Text = "不同意";
                    ((TextView)btnagree).Text = "同意";
                    imageres.SetImageResource(Resource.Drawable.icon_toier);
                    break;
                case (int)MessageType.CancelApply:
                    ((TextView)btnagainst).Text = "不同意";
                    ((TextView)btnagree).Text = "同意";
                    imageres.SetImageResource(Resource.Drawable.icon_cancel);
                    break;
            }


            // Both vote buttons carry the same parameter, so agree and disagree report this
            // request's voteId and type through VoteApply.
            btnagainst.Tag = param;
            btnagainst.Click -= btnagainst_Click;
            btnagainst.Click += btnagainst_Click;
            btnagree.Tag = param;
            btnagree.Click -= btnagree_Click;
            btnagree.Click += btnagree_Click;
            close.Click -= closed_Click;
            close.Click += closed_Click;
        }
        /// <summary>
        /// Popup for the member who started the request. While the vote is Pending they can vote
        /// again or force the action. After a Refuse, only forcing remains. Any other result hides
        /// both buttons and the warning text.
        /// </summary>
        private void ShowPresenterPop(VoteParameter param)
        {
            DisplayMetrics dm = new DisplayMetrics();
            context.WindowManager.DefaultDisplay.GetMetrics(dm);
            // The starter popup uses its own layout, with vote again, force and warning views
            // instead of agree and disagree.
            var viewforpop = context.LayoutInflater.Inflate(Resource.Layout.pop_presenter_userleave_result, null);
            var tv_title = viewforpop.FindViewById<TextView>(Resource.Id.tv_title);
            var close = viewforpop.FindViewById<ImageView>(Resource.Id.close);
            var imageres = viewforpop.FindViewById<ImageView>(Resource.Id.imageres);
            var vote_again = viewforpop.FindViewById<Button>(Resource.Id.vote_again);
            var btnforced = viewforpop.FindViewById<Button>(Resource.Id.btnforced);
            var description = viewforpop.FindViewById<TextView>(Resource.Id.description);
            var bottodescription = viewforpop.FindViewById<TextView>(Resource.Id.bottomdescription);



            leavepopformaster = new PopupWindow(viewforpop, LinearLayout.LayoutParams.FillParent, LinearLayout.LayoutParams.FillParent);
            //使其聚集
            leavepopformaster.SetBackgroundDrawable(new BitmapDrawable());
            leavepopformaster.Focusable = true;
            //设置允许在外点击消失
            leavepopformaster.OutsideTouchable = true;
            //设置布局内容 显示
            leavepopformaster.ContentView = viewforpop;
            leavepopformaster.ShowAtLocation(param.parent, GravityFlags.Center, 0, 0);
            // The title is followed by the vote count, shown in green markup, e.g. "title 3人已投票".
            ISpanned titlepre = Html.FromHtml(param.title + "\r\n<font color=\"#24c176\">" + param.votenum + "</font>人已投票");
            tv_title.SetText(titlepre, TextView.BufferType.Spannable);
            // Unlike ShowOtherPop, a null or empty reason is not written back into the parameter;
            // the description is just cleared.
            if (!string.IsNullOrEmpty(param.reason))
            {
                description.SetText(Html.FromHtml(param.reason), TextView.BufferType.Spannable);
            }
            else
            {
                description.Text = "";
            }
            
            if (param.voteresult == VoteResualt.Voting)
            {
                vote_again.Visibility = ViewStates.Visible;
                btnforced.Visibility = ViewStates.Visible;
                bottodescription.Visibility = ViewStates.Visible;
            }
            else if (param.voteresult == VoteResualt.No)
            {
                vote_again.Visibility = ViewStates.Gone;
                btnforced.Visibility = ViewStates.Visible;
                bottodescription.Visibility = ViewStates.Visible;
            }
            else
            {
                vote_again.Visibility = ViewStates.Gone;
                btnforced.Visibility = ViewStates.Gone;
                bottodescription.Visibility = ViewStates.Gone;
            }
            // The force button text, icon and warning line depend on the request type. Other types
            // keep the layout's defaults.
            switch (param.type)
            {
                case (int)MessageType.UserLeaveApply:
                    ((TextView)btnforced).Text = "强制离开";
                    imageres.SetImageResource(Resource.Drawable.icon_anwser);
                    bottodescription.Text = "强制离开房间,会影响你的信誉等级,请慎重考虑!";
                    break;
                case (int)MessageType.KickUserApply:
                    imageres.SetImageResource(Resource.Drawable.icon_toier);
                    ((TextView)btnforced).Text = "强制踢出";
                    bottodescription.Text = "强制将参与用户踢出房间,会影响你的信誉等级,请慎重考虑!"; 
                    break;
                case (int)MessageType.CancelApply:
                    imageres.SetImageResource(Resource.Drawable.icon_cancel);
                    ((TextView)btnforced).Text = "强制取消";
                     bottodescription.Text = "强制取消房间,会影响你的信誉等级,请慎重考虑!";
                    break;
            }

            close.Click -= closed_me_Click;
            close.Click += closed_me_Click;
            btnforced.Tag = param;
            btnforced.Click -= btnforced_me_Click;
            btnforced.Click += btnforced_me_Click;
            // vote_again carries the same parameter as the force button, so CancelApplyResualt
            // gets this request's voteId and type.
            vote_again.Tag = param;
            vote_again.Click -= btncancel_me_Click;
            vote_again.Click += btncancel_me_Click;
        }
        /// <summary>
        /// Null until the first popup is built. Each popup builder replaces it, and every popup
        /// button handler calls Dismiss on it.
        /// </summary>
        PopupWindow leavepopformaster;

        /// <summary>
        /// Builds leave-request rows. Tapping one opens the starter popup or the member popup,
        /// chosen by isMe.
        /// </summary>
        private View GetUserLeaveApplyView(NearyByUser user, ChatMsgRecord item, View convertView, ViewGroup parent, int position, Boolean showtime)
        {
            // The cast uses as, so ChatMsg must be a UserLeaveApplyMessage for the reason, notice
            // and vote fields below to be read.
            var message = item.ChatMsg as UserLeaveApplyMessage;
            View view = convertView;
            if (item.ReceiveOrSend == false)
            {
                LeaveChatHolder_Me holder;
                if (convertView != null && convertView.Tag != null && convertView.Tag is LeaveChatHolder_Me)
                {
                    holder = convertView.Tag as LeaveChatHolder_Me;
                }
                else
                {
                    holder = new LeaveChatHolder_Me();
                    view = context.LayoutInflater.Inflate(Resource.Layout.listitem_chat_me_leave, parent, false);
                    holder.title = view.FindViewById<TextView>(Resource.Id.textview_title);
                    holder.content = view.FindViewById<TextView>(Resource.Id.textview_location);
                    holder.headimg = view.FindViewById<ImageView>(Resource.Id.headimg);
                    holder.ontime = view.FindViewById<TextView>(Resource.Id.tv_sendtime);
                    holder.progress = view.FindViewById<ProgressBar>(Resource.Id.progress);
                    holder.resending = view.FindViewById<ImageView>(Resource.Id.iv_resending);
                    holder.leavechatbg = view.FindViewById<LinearLayout>(Resource.Id.layoutbg);
                    holder.bottom = view.FindViewById<TextView>(Resource.Id.bottomdesret);
                    holder.layoutbottomc = view.FindViewById<LinearLayout>(Resource.Id.layoutbottom);
                    view.Tag = holder;
                }

                if (user != null && holder.headimageurl != user.HeadImg)
                {
                    holder.headimageurl = user.HeadImg;
                    XmImageLoader.XmInstance.DisplayHeader(holder.headimageurl, holder.headimg, this.option, headerwidth, headerwidth);
                }
                holder.headimg.Click -= OnClickUserHeader;
                if (user != null)
                {
                    holder.headimg.Tag = user.ObvoNoId;
                    holder.headimg.Click += OnClickUserHeader;
                }
                if (showtime)
                {
                    holder.ontime.Text = BuildTime(item.OnTime);
                    holder.ontime.Visibility = ViewStates.Visible;
                }
                else
                {
                    holder.ontime.Visibility = ViewStates.Gone;
                }
                // Unlike the photo, location and text rows, the send state here is applied on
                // every bind, with no cached transtate in the holder.
                switch (item.TransState)
                {
                    case TransState.Transing:
                        holder.progress.Visibility = ViewStates.Visible;
                        holder.resending.Visibility = ViewStates.Gone;
                        break;
                    case TransState.Done:
                        holder.progress.Visibility = ViewStates.Gone;
                        holder.resending.Visibility = ViewStates.Gone;
                        break;
                    case TransState.Error:
                        holder.resending.Visibility = ViewStates.Visible;
                        holder.progress.Visibility = ViewStates.Gone;
                        break;
                }
                var title = "离开房间请求";
                holder.title.Text = title;
                // Null reason and notice fields are replaced in the message object itself, so
                // later binds and the vote parameter see "".
                if (message.ApplyReason == null)
                {
                    message.ApplyReason = "";
                }
                if (message.NotiMsg == null)
                {
                    message.NotiMsg = "";
                }
                holder.content.SetText(Html.FromHtml(message.ApplyReason), TextView.BufferType.Spannable);
                holder.bottom.SetText(Html.FromHtml(message.NotiMsg), TextView.BufferType.Spannable);
                // The background is set on every bind, so a recycled leave view always shows the
                // own-row request style.
                holder.leavechatbg.SetBackgroundResource(Resource.Drawable.chat_diandi);
                // This snapshot of the message is what the popup and its buttons act on. voteId is
                // the server id of the record.
                var voteparam = new VoteParameter();
                // The list view is stored only so a popup opened from this row can anchor to its
                // window.
                voteparam.parent = parent;
                voteparam.type = (int)MessageType.UserLeaveApply;
                voteparam.voteId = item.ServerId;
                // isMe is fixed from the row's direction when the row is bound. The tap handler
                // uses it to choose between the starter popup and the member popup.
                voteparam.isMe = true;
                voteparam.voteresult = message.VoteResualt;
                voteparam.votePeo = user.NickName;
                voteparam.isforce = message.IsFroce;
                voteparam.isnanswered = message.IsAnswered;
                voteparam.desmsg = message.NotiMsg;
                voteparam.title = title;
                voteparam.votenum = message.VoteNum;
                voteparam.reason = message.ApplyReason;
                // The parameter is replaced on each bind, so a tap always opens the popup for the
                // request the row currently shows.
                holder.leavechatbg.Tag = voteparam;
                holder.leavechatbg.Click -= leavechatbg_Click;
                holder.leavechatbg.Click += leavechatbg_Click;
                if (position == this._msgList.Count - 1)
                {
                    holder.layoutbottomc.SetPadding(paddingthree, paddingsecond, paddingthree, paddingsecond);
                }
                return view;
            }
            else
            {
                LeaveChatHolder_Other holder;
                if (convertView != null && convertView.Tag != null && convertView.Tag is LeaveChatHolder_Other)
                {
                    holder = convertView.Tag as LeaveChatHolder_Other;
                }
                else
                {
                    holder = new LeaveChatHolder_Other();
                    view = context.LayoutInflater.Inflate(Resource.Layout.listitem_chat_other_leave, parent, false);
                    holder.title = view.FindViewById<TextView>(Resource.Id.textview_title);
                    holder.content = view.FindViewById<TextView>(Resource.Id.textview_content);
                    holder.headimg = view.FindViewById<ImageView>(Resource.Id.headimg);
                    holder.ontime = view.FindViewById<TextView>(Resource.Id.tv_sendtime);
                    holder.tvnickname = view.FindViewById<TextView>(Resource.Id.nickname);
                    holder.leavechatbg = view.FindViewById<LinearLayout>(Resource.Id.layoutbg);
                    holder.bottom = view.FindViewById<TextView>(Resource.Id.bottomdesret);
                    holder.layoutbottomc = view.FindViewById<LinearLayout>(Resource.Id.layoutbottom);
                    view.Tag = holder;
                }
                // The received branch reads user.HeadImg without a null check and relies on
                // GetView always passing a user.
                if (holder.headimageurl != user.HeadImg)
                {
                    holder.headimageurl = user.HeadImg;
                    XmImageLoader.XmInstance.DisplayHeader(holder.headimageurl, holder.headimg, this.option, headerwidth, headerwidth);
                }
                holder.headimg.Click -= OnClickUserHeader;
                if (user != null)
                {
                    holder.headimg.Tag = user.ObvoNoId;
                    holder.headimg.Click += OnClickUserHeader;
                }
                holder.tvnickname.Text = user.NickName;

                if (showtime)
                {
                    holder.ontime.Text = BuildTime(item.OnTime);
                    holder.ontime.Visibility = ViewStates.Visible;
                }
                else
                {
                    holder.ontime.Visibility = ViewStates.Gone;
                }
                // Received leave rows use their own background and white bottom text. These are
                // reset on every bind, so recycled views do not carry over another row's colors.
                holder.leavechatbg.SetBackgroundResource(Resource.Drawable.chat_diandi_other);
                holder.bottom.SetTextColor(Color.White);
                var title = "离开房间请求";
                holder.title.Text = title;
                if (message.ApplyReason == null)
                {
                    message.ApplyReason = "";
                }
                if (message.NotiMsg == null)
                {
                    message.NotiMsg = "";
                }
                holder.content.SetText(Html.FromHtml(message.ApplyReason), TextView.BufferType.Spannable);
                holder.bottom.SetText(Html.FromHtml(message.NotiMsg), TextView.BufferType.Spannable);
                // Title and reason text use the chat_black color resource from the app's
                // resources.
                holder.title.SetTextColor(context.Resources.GetColor(Resource.Color.chat_black));
                holder.content.SetTextColor(context.Resources.GetColor(Resource.Color.chat_black));
                // Same snapshot as the own branch, but isMe is false, so tapping a received
                // request opens the agree and disagree popup.
                var voteparam = new VoteParameter();
                voteparam.parent = parent;
                voteparam.isnanswered = message.IsAnswered;
                voteparam.type = (int)MessageType.UserLeaveApply;
                voteparam.voteId = item.ServerId;
                voteparam.isMe = false;
                voteparam.votePeo = user.NickName;
                voteparam.voteresult = message.VoteResualt;
                voteparam.isforce = message.IsFroce;
                voteparam.desmsg = message.NotiMsg;
                voteparam.title = title;
                voteparam.votenum = message.VoteNum;
                voteparam.reason = message.ApplyReason;
                holder.leavechatbg.Tag = voteparam;
                holder.leavechatbg.Click -= leavechatbg_Click;
                holder.leavechatbg.Click += leavechatbg_Click;
                if (position == this._msgList.Count - 1)
                {
                    holder.layoutbottomc.SetPadding(paddingthree, paddingsecond, paddingthree, paddingsecond);
                }
                return view;
            }

        }



        /// <summary>
        /// Shared by leave, kick and cancel rows. isMe was fixed when the row was bound: true for
        /// rows this device sent.
        /// </summary>
        private void leavechatbg_Click(object sender, EventArgs e)
        {
            var param = sender as LinearLayout;
            var item = (VoteParameter)param.Tag;
            //当前登陆人是否是发起人
            if (item.isMe)
            {
                ShowPresenterPop(item);
            }
            else
            {

                ShowOtherPop(item);
            }

        }
        /// <summary>
        /// Closes whichever popup was built last, through the shared field.
        /// </summary>
        private void closed_Click(object sender, EventArgs e)
        {
            leavepopformaster.Dismiss();
        }
        //其他人的同意
        private void btnagree_Click(object sender, EventArgs e)
        {
            var param = sender as Button;
            var model = (VoteParameter)param.Tag;
            // The vote is reported only if someone subscribed. The popup is dismissed either way.
            if (VoteApply != null)
            {
                VoteApply(model.voteId, model.type, true);
            }
            leavepopformaster.Dismiss();
        }
        //其他人的不同意
        private void btnagainst_Click(object sender, EventArgs e)
        {
            var param = sender as Button;
            var model = (VoteParameter)param.Tag;
            if (VoteApply != null)
            {
                // false marks a disagree vote for this request's voteId and type.
                VoteApply(model.voteId, model.type, false);
            }
            leavepopformaster.Dismiss();

        }

        /// <summary>
        /// Bound to the "vote again" button. It raises CancelApplyResualt, not VoteApply.
        /// </summary>
        private void btncancel_me_Click(object sender, EventArgs e)
        {
            var param = sender as Button;
            var model = (VoteParameter)param.Tag;
            if (CancelApplyResualt != null)
            {
                CancelApplyResualt(model.voteId, model.type);
            }
            leavepopformaster.Dismiss();
        }

        private void btnforced_me_Click(object sender, EventArgs e)
        {
              var param = sender as Button;
            var model = (VoteParameter)param.Tag;
            // Raises ForceApplyResualt with the request's server id and type, then closes the
            // popup whether or not anyone subscribed.
            if (ForceApplyResualt != null)
            {
                ForceApplyResualt(model.voteId, model.type);
            }
            leavepopformaster.Dismiss();
        }

        private void closed_me_Click(object sender, EventArgs e)
        {
            // Shares the dismissal logic with closed_Click, but is wired only to the starter
            // popup's close icon.
            leavepopformaster.Dismiss();
        }

        /// <summary>
        /// The string arguments are the ServerId of the request record, and the int arguments are
        /// the MessageType value. VoteApply's bool is true for agree.
        /// </summary>
        public event Action<string, int> ForceApplyResualt;
        public event Action<string, int> CancelApplyResualt;
        /// <summary>
        /// bool is true for agree and false for disagree, as set by btnagree_Click and
        /// btnagainst_Click.
        /// </summary>
        public event Action<string, int,Boolean> VoteApply;

        /// <summary>
        /// Builds kick-request rows. Received rows always carry the owner prefix and show an unread
        /// mark until the record IsRead.
        /// </summary>
        private View GetKickUserApplyView(NearyByUser user, ChatMsgRecord item, View convertView, ViewGroup parent, int position, Boolean showtime)
        {
            // Kick rows read ApplyReason, NotiMsg and the vote fields from a KickUserApplyMessage.
            var message = item.ChatMsg as KickUserApplyMessage;
            View view = convertView;
            if (item.ReceiveOrSend == false)
            {
                KitoutChatViewHolder_Me holder;
                if (convertView != null && convertView.Tag != null && convertView.Tag is KitoutChatViewHolder_Me)
                {
                    holder = convertView.Tag as KitoutChatViewHolder_Me;
                }
                else
                {
                    holder = new KitoutChatViewHolder_Me();
                    view = context.LayoutInflater.Inflate(Resource.Layout.listitem_chat_me_kitout, parent, false);
                    holder.ontime = view.FindViewById<TextView>(Resource.Id.tv_sendtime);
                    holder.progress = view.FindViewById<ProgressBar>(Resource.Id.progress);
                    holder.title = view.FindViewById<TextView>(Resource.Id.textview_title);
                    holder.context = view.FindViewById<TextView>(Resource.Id.textview_location);
                    holder.headimg = view.FindViewById<ImageView>(Resource.Id.headimg);
                    holder.layoutkitout = view.FindViewById<LinearLayout>(Resource.Id.layoutbg);
                    holder.resending = view.FindViewById<ImageView>(Resource.Id.iv_resending);
                    holder.bottom = view.FindViewById<TextView>(Resource.Id.bottomdesret);
                    holder.layoutbottomc = view.FindViewById<LinearLayout>(Resource.Id.layoutbottom);
                    view.Tag = holder;
                }

                if (user != null && holder.headImageUrl != user.HeadImg)
                {
                    holder.headImageUrl = user.HeadImg;
                    XmImageLoader.XmInstance.DisplayHeader(holder.headImageUrl, holder.headimg, this.option, headerwidth, headerwidth);
                }
                holder.headimg.Click -= OnClickUserHeader;
                if (user != null)
                {
                    holder.headimg.Tag = user.ObvoNoId;
                    holder.headimg.Click += OnClickUserHeader;
                }
                if (showtime)
                {
                    holder.ontime.Text = BuildTime(item.OnTime);
                    holder.ontime.Visibility = ViewStates.Visible;
                }
                else
                {
                    holder.ontime.Visibility = ViewStates.Gone;
                }
                // The kick background is set on every bind, since the same layout also serves
                // finish and cancel rows with other backgrounds.
                holder.layoutkitout.SetBackgroundResource(Resource.Drawable.chat_kitout);
                switch (item.TransState)
                {
                    case TransState.Transing:
                        holder.progress.Visibility = ViewStates.Visible;
                        holder.resending.Visibility = ViewStates.Gone;
                        break;
                    case TransState.Done:
                        holder.progress.Visibility = ViewStates.Gone;
                        holder.resending.Visibility = ViewStates.Gone;
                        break;
                    case TransState.Error:
                        holder.resending.Visibility = ViewStates.Visible;
                        holder.progress.Visibility = ViewStates.Gone;
                        break;
                }
                var title = "踢人请求";
                holder.title.Text = title;
                if (message.ApplyReason == null)
                {
                    message.ApplyReason = "";
                }
                if (message.NotiMsg == null)
                {
                    message.NotiMsg = "";
                }
                holder.context.SetText(Html.FromHtml(message.ApplyReason), TextView.BufferType.Spannable);
                holder.bottom.SetText(Html.FromHtml(message.NotiMsg), TextView.BufferType.Spannable);
                var voteparam = new VoteParameter();
                // The own kick row sets no votePeo, unlike the leave and cancel rows.
                voteparam.isMe = true;
                voteparam.type = (int)MessageType.KickUserApply;
                voteparam.voteId = item.ServerId;
                voteparam.parent = parent;
                voteparam.voteresult = message.VoteResualt;
                voteparam.isnanswered = message.IsAnswered;
                voteparam.isforce = message.IsFroce;
                voteparam.desmsg = message.NotiMsg;
                voteparam.title = title;
                voteparam.votenum = message.VoteNum;
                voteparam.reason = message.ApplyReason;
                holder.layoutkitout.Tag = voteparam;
                holder.layoutkitout.Click -= layoutkitout_Click;
                holder.layoutkitout.Click += layoutkitout_Click;
                if (position == this._msgList.Count - 1)
                {
                    holder.layoutbottomc.SetPadding(paddingthree, paddingsecond, paddingthree, paddingsecond);
                }
                return view;
            }
            else
            {
                KitoutChatViewHolder_Other holder;
                if (convertView != null && convertView.Tag != null && convertView.Tag is KitoutChatViewHolder_Other)
                {
                    holder = convertView.Tag as KitoutChatViewHolder_Other;
                }
                else
                {
                    holder = new KitoutChatViewHolder_Other();
                    view = context.LayoutInflater.Inflate(Resource.Layout.listitem_chat_other_kitout, parent, false);
                    holder.ontime = view.FindViewById<TextView>(Resource.Id.tv_sendtime);
                    holder.title = view.FindViewById<TextView>(Resource.Id.textview_title);
                    holder.context = view.FindViewById<TextView>(Resource.Id.textview_location);
                    holder.headimg = view.FindViewById<ImageView>(Resource.Id.headimg);
                    holder.tvname = view.FindViewById<TextView>(Resource.Id.tv_nickname);
                    holder.layoutkitout = view.FindViewById<LinearLayout>(Resource.Id.layoutbg);
                    holder.bottom = view.FindViewById<TextView>(Resource.Id.bottomdesret);
                    holder.ivmark = view.FindViewById<ImageView>(Resource.Id.mark);
                    holder.layoutbottomc = view.FindViewById<LinearLayout>(Resource.Id.layoutbottom);
                    view.Tag = holder;
                }
                // The unread mark follows the record's IsRead on each bind, so a recycled view
                // does not keep another row's mark.
                if (item.IsRead)
                {
                    holder.ivmark.Visibility = ViewStates.Gone;
                }
                else
                {
                    holder.ivmark.Visibility = ViewStates.Visible;
                }
                if (holder.headImageUrl != user.HeadImg)
                {
                    holder.headImageUrl = user.HeadImg;
                    XmImageLoader.XmInstance.DisplayHeader(holder.headImageUrl, holder.headimg, this.option, headerwidth, headerwidth);
                }
                holder.tvname.Text = "【房主】" + user.NickName;
                holder.headimg.Click -= OnClickUserHeader;
                if (user != null)
                {
                    holder.headimg.Tag = user.ObvoNoId;
                    holder.headimg.Click += OnClickUserHeader;
                }
                if (showtime)
                {
                    holder.ontime.Text = BuildTime(item.OnTime);
                    holder.ontime.Visibility = ViewStates.Visible;
                }
                else
                {
                    holder.ontime.Visibility = ViewStates.Gone;
                }
                // Received kick rows use the chat_kitout_other background. The text colors are
                // left as the layout sets them.
                holder.layoutkitout.SetBackgroundResource(Resource.Drawable.chat_kitout_other);
                var title = "踢人请求";
                holder.title.Text = title;
                if (message.ApplyReason == null)
                {
                    message.ApplyReason = "";
                }
                if (message.NotiMsg == null)
                {
                    message.NotiMsg = "";
                }
                holder.context.SetText(Html.FromHtml(message.ApplyReason), TextView.BufferType.Spannable);
                holder.bottom.SetText(Html.FromHtml(message.NotiMsg), TextView.BufferType.Spannable);

                // Received kick parameters open the member popup, so the agree and disagree
                // buttons can appear there.
                var voteparam = new VoteParameter();
                voteparam.isMe = false;
                voteparam.isnanswered = message.IsAnswered;
                voteparam.type = (int)MessageType.KickUserApply;
                voteparam.voteId = item.ServerId;
                voteparam.parent = parent;
                voteparam.voteresult = message.VoteResualt;
                voteparam.isforce = message.IsFroce;
                voteparam.desmsg = message.NotiMsg;
                voteparam.title = title;
                voteparam.votenum = message.VoteNum;
                voteparam.reason = message.ApplyReason;
                holder.layoutkitout.Tag = voteparam;
                holder.layoutkitout.Click -= layoutkitout_Click;
                holder.layoutkitout.Click += layoutkitout_Click;
                if (position == this._msgList.Count - 1)
                {
                    holder.layoutbottomc.SetPadding(paddingthree, paddingsecond, paddingthree, paddingsecond);
                }
                return view;
            }

        }


        /// <summary>
        /// Same dispatch as leavechatbg_Click, reading the VoteParameter tagged on the kick bubble.
        /// </summary>
        private void layoutkitout_Click(object sender, EventArgs e)
        {
            var param = sender as LinearLayout;
            var item = (VoteParameter)param.Tag;
            //当前登陆人是否是发起人
            if (item.isMe)
            {
                ShowPresenterPop(item);
            }
            else
            {

                ShowOtherPop(item);
            }

        }


        /// <summary>
        /// Builds red-packet "finish" rows. A row counts as this user's own if it was sent from
        /// this device or its FromUser is the logged-in id. It reuses the kick-out layouts, which
        /// is why they look alike.
        /// </summary>
        private View FinishChatView(NearyByUser user, ChatMsgRecord item, View convertView, ViewGroup parent, int position, Boolean showtime)
        {
            var message = item.ChatMsg as FinishChatMessage;
            View view = convertView;
            if (item.ReceiveOrSend == false || message.FromUser==XmUserId)
            {
                FinishChatHolder_Me holder;
                // FinishChatHolder_Me and KitoutChatViewHolder_Me use the same layout, but the
                // holder type test keeps a kick row's view from being reused for a finish row, and
                // the reverse.
                if (convertView != null && convertView.Tag != null && convertView.Tag is FinishChatHolder_Me)
                {
                    holder = convertView.Tag as FinishChatHolder_Me;
                }
                else
                {
                    holder = new FinishChatHolder_Me();
                    view = context.LayoutInflater.Inflate(Resource.Layout.listitem_chat_me_kitout, parent, false);
                    holder.ontime = view.FindViewById<TextView>(Resource.Id.tv_sendtime);
                    holder.progress = view.FindViewById<ProgressBar>(Resource.Id.progress);
                    holder.title = view.FindViewById<TextView>(Resource.Id.textview_title);
                    holder.content = view.FindViewById<TextView>(Resource.Id.textview_location);
                    holder.headimg = view.FindViewById<ImageView>(Resource.Id.headimg);
                    holder.resending = view.FindViewById<ImageView>(Resource.Id.iv_resending);
                    // The red-packet icon view is the layout's iv_hongbao. It is set to
                    // redpacket_in_chat on every bind.
                    holder.redpackets = view.FindViewById<ImageView>(Resource.Id.iv_hongbao);
                    holder.layoutchatbg = view.FindViewById<LinearLayout>(Resource.Id.layoutbg);
                    holder.bottom = view.FindViewById<TextView>(Resource.Id.bottomdesret);
                    holder.layoutbottomc = view.FindViewById<LinearLayout>(Resource.Id.layoutbottom);
                    view.Tag = holder;
                }
                // The own layout's bottom line is cleared on each bind, because the shared kick
                // layout also uses it for notice text.
                holder.bottom.Text = "";
                // The icon is set on every bind, since kick and cancel rows share this layout and
                // do not touch it.
                holder.redpackets.SetImageResource(Resource.Drawable.redpacket_in_chat);
                if (user != null && holder.headimgurl != user.HeadImg)
                {
                    holder.headimgurl = user.HeadImg;
                    XmImageLoader.XmInstance.DisplayHeader(holder.headimgurl, holder.headimg, this.option, headerwidth, headerwidth);
                }
                holder.headimg.Click -= OnClickUserHeader;
                if (user != null)
                {
                    holder.headimg.Tag = user.ObvoNoId;
                    holder.headimg.Click += OnClickUserHeader;
                }
                //发送日期
                if (showtime)
                {
                    holder.ontime.Text = BuildTime(item.OnTime);
                    holder.ontime.Visibility = ViewStates.Visible;
                }
                else
                {
                    holder.ontime.Visibility = ViewStates.Gone;
                }
                switch (item.TransState)
                {
                    case TransState.Transing:
                        holder.progress.Visibility = ViewStates.Visible;
                        holder.resending.Visibility = ViewStates.Gone;
                        break;
                    case TransState.Done:
                        holder.progress.Visibility = ViewStates.Gone;
                        holder.resending.Visibility = ViewStates.Gone;
                        break;
                    case TransState.Error:
                        holder.resending.Visibility = ViewStates.Visible;
                        holder.progress.Visibility = ViewStates.Gone;
                        break;
                }
                holder.layoutchatbg.SetBackgroundResource(Resource.Drawable.chat_redpocket);
                // The payment screen needs only the task id, taken from the message rather than
                // the record.
                var param_ser = new FinishChatParameter();
                param_ser.taskId = message.TaskId;
                holder.layoutchatbg.Tag = param_ser;
                holder.layoutchatbg.Click -= layoutchatbg_Click;
                holder.layoutchatbg.Click += layoutchatbg_Click;
                // Title and body are fixed strings. Nothing from the message except TaskId reaches
                // this row's text.
                holder.title.Text = "收工,发红包啦！";
                holder.content.Text = "小橙完成,谢谢大家";
                if (position == this._msgList.Count - 1)
                {
                    holder.layoutbottomc.SetPadding(paddingthree, paddingsecond, paddingthree, paddingsecond);
                }
                return view;
            }
            else
            {
                FinishChatHolder_Other holder;
                if (convertView != null && convertView.Tag != null && convertView.Tag is FinishChatHolder_Other)
                {
                    holder = convertView.Tag as FinishChatHolder_Other;
                }
                else
                {
                    holder = new FinishChatHolder_Other();
                    view = context.LayoutInflater.Inflate(Resource.Layout.listitem_chat_other_kitout, parent, false);
                    holder.ontime = view.FindViewById<TextView>(Resource.Id.tv_sendtime);
                    holder.title = view.FindViewById<TextView>(Resource.Id.textview_title);
                    holder.context = view.FindViewById<TextView>(Resource.Id.textview_location);
                    holder.headimg = view.FindViewById<ImageView>(Resource.Id.headimg);
                    holder.nikcname = view.FindViewById<TextView>(Resource.Id.tv_nickname);
                    holder.ivmark = view.FindViewById<ImageView>(Resource.Id.mark);
                    holder.layoutchatbg = view.FindViewById<LinearLayout>(Resource.Id.layoutbg);
                    holder.redpackets = view.FindViewById<ImageView>(Resource.Id.iv_hongbao);
                    holder.layoutbottomc = view.FindViewById<LinearLayout>(Resource.Id.layoutbottom);
                    view.Tag = holder;
                }
                holder.redpackets.SetImageResource(Resource.Drawable.redpacket_in_chat);
                // The received finish branch reads user.HeadImg with no null check, like the other
                // received branches.
                if (holder.headimgurl != user.HeadImg)
                {
                    holder.headimgurl = user.HeadImg;
                    XmImageLoader.XmInstance.DisplayHeader(holder.headimgurl, holder.headimg, this.option, headerwidth, headerwidth);
                }
                holder.headimg.Click -= OnClickUserHeader;
                if (user != null)
                {
                    holder.headimg.Tag = user.ObvoNoId;
                    holder.headimg.Click += OnClickUserHeader;
                }
                if (item.IsRead)
                {
                    holder.ivmark.Visibility = ViewStates.Gone;
                }
                else
                {
                    holder.ivmark.Visibility = ViewStates.Visible;
                }
                if (showtime)
                {
                    holder.ontime.Text = BuildTime(item.OnTime);
                    holder.ontime.Visibility = ViewStates.Visible;
                }
                else
                {
                    holder.ontime.Visibility = ViewStates.Gone;
                }

                // The nickname is written only when it differs from the text already shown.
                if (holder.nikcname.Text != user.NickName)
                {
                    holder.nikcname.Text = user.NickName;
                }
                // The received red-packet background replaces whatever the shared kick layout
                // showed on a recycled view.
                holder.layoutchatbg.SetBackgroundResource(Resource.Drawable.chat_redpocket_other);
 
                
                var param_ser = new FinishChatParameter();
                param_ser.taskId = message.TaskId;
                holder.layoutchatbg.Tag = param_ser;
                holder.title.Text = "收工,发红包啦！";
                holder.context.Text = "小橙完成 谢谢大家";
                holder.layoutchatbg.Click -= layoutchatbg_Click;
                holder.layoutchatbg.Click += layoutchatbg_Click;
                if (position == this._msgList.Count - 1)
                {
                    holder.layoutbottomc.SetPadding(paddingthree, paddingsecond, paddingthree, paddingsecond);
                }
                return view;
            }

        }

        /// <summary>
        /// Opens the payment-share screen for the task, with the id passed under "taskid".
        /// </summary>
        private void layoutchatbg_Click(object sender, EventArgs e)//红包
        {
            var param = sender as LinearLayout;
            var param_ser = (FinishChatParameter)param.Tag;

            Intent intent = new Intent(this.context, typeof(activity_payment_share));
            // The task id travels in a Bundle under "taskid", which activity_payment_share reads.
            Bundle toMyDd = new Bundle();
            toMyDd.PutString("taskid", param_ser.taskId);
            intent.PutExtras(toMyDd);
            context.StartActivity(intent);

        }
        /// <summary>
        /// Builds cancel-room request rows. It uses the same layouts and vote parameters as kick
        /// rows, with type CancelApply.
        /// </summary>
        private View GetCancelView(NearyByUser user, ChatMsgRecord item, View convertView, ViewGroup parent,Boolean showTime,int position)
        {
            // Cancel rows read the same field names as kick and leave rows, from a
            // CancelApplyTaskMessage.
            var message = item.ChatMsg as CancelApplyTaskMessage;
            View view = convertView;
            if (item.ReceiveOrSend == false)
            {
                CancelHolder_Me holder;
                if (convertView != null && convertView.Tag != null && convertView.Tag is CancelHolder_Me)
                {
                    holder = convertView.Tag as CancelHolder_Me;
                }
                else
                {
                    holder = new CancelHolder_Me();
                    view = context.LayoutInflater.Inflate(Resource.Layout.listitem_chat_me_kitout, parent, false);
                    holder.ontime = view.FindViewById<TextView>(Resource.Id.tv_sendtime);
                    holder.progress = view.FindViewById<ProgressBar>(Resource.Id.progress);
                    holder.title = view.FindViewById<TextView>(Resource.Id.textview_title);
                    holder.context = view.FindViewById<TextView>(Resource.Id.textview_location);
                    holder.headimg = view.FindViewById<ImageView>(Resource.Id.headimg);
                    holder.resending = view.FindViewById<ImageView>(Resource.Id.iv_resending);
                    holder.layoutcancel = view.FindViewById<LinearLayout>(Resource.Id.layoutbg);
                    holder.bottom = view.FindViewById<TextView>(Resource.Id.bottomdesret);
                    holder.layoutbottomc = view.FindViewById<LinearLayout>(Resource.Id.layoutbottom);
                    view.Tag = holder;
                }

                if (user != null && holder.headImageUrl != user.HeadImg)
                {
                    holder.headImageUrl = user.HeadImg;
                    XmImageLoader.XmInstance.DisplayHeader(holder.headImageUrl, holder.headimg, this.option, headerwidth, headerwidth);
                }
                holder.headimg.Click -= OnClickUserHeader;
                if (user != null)
                {
                    holder.headimg.Tag = user.ObvoNoId;
                    holder.headimg.Click += OnClickUserHeader;
                }
                if (showTime)
                {
                    holder.ontime.Text = BuildTime(item.OnTime);
                    holder.ontime.Visibility = ViewStates.Visible;
                }
                else
                {
                    holder.ontime.Visibility = ViewStates.Gone;
                }
                switch (item.TransState)
                {
                    case TransState.Transing:
                        holder.progress.Visibility = ViewStates.Visible;
                        holder.resending.Visibility = ViewStates.Gone;
                        break;
                    case TransState.Done:
                        holder.progress.Visibility = ViewStates.Gone;
                        holder.resending.Visibility = ViewStates.Gone;
                        break;
                    case TransState.Error:
                        holder.resending.Visibility = ViewStates.Visible;
                        holder.progress.Visibility = ViewStates.Gone;
                        break;
                }
                // Only the title text sets this row apart from a kick row; the background stays as
                // the layout sets it.
                var title = "取消房间请求";
                holder.title.Text = title;
                if (message.ApplyReason == null)
                {
                    message.ApplyReason = "";
                }
                if (message.NotiMsg == null)
                {
                    message.NotiMsg = "";
                }
                holder.context.SetText(Html.FromHtml(message.ApplyReason), TextView.BufferType.Spannable);
                holder.bottom.SetText(Html.FromHtml(message.NotiMsg), TextView.BufferType.Spannable);
                var voteparam = new VoteParameter();
                voteparam.isMe = true;
                voteparam.type = (int)MessageType.CancelApply;
                voteparam.voteId = item.ServerId;
                voteparam.parent = parent;
                voteparam.voteresult = message.VoteResualt;
                // votePeo holds the sender's nickname in both cancel branches.
                voteparam.votePeo = user.NickName;
                voteparam.isnanswered = message.IsAnswered;
                voteparam.isforce = message.IsFroce;
                voteparam.desmsg = message.NotiMsg;
                voteparam.title = title;
                voteparam.votenum = message.VoteNum;
                voteparam.reason = message.ApplyReason;
                holder.layoutcancel.Tag = voteparam;
                holder.layoutcancel.Click -= layoutcancel_Click;
                holder.layoutcancel.Click += layoutcancel_Click;
                if (position == this._msgList.Count - 1)
                {
                    holder.layoutbottomc.SetPadding(paddingthree, paddingsecond, paddingthree, paddingsecond);
                }
                return view;
            }
            else
            {
                CancelHolder_Other holder;
                if (convertView != null && convertView.Tag != null && convertView.Tag is CancelHolder_Other)
                {
                    holder = convertView.Tag as CancelHolder_Other;
                }
                else
                {
                    holder = new CancelHolder_Other();
                    view = context.LayoutInflater.Inflate(Resource.Layout.listitem_chat_other_kitout, parent, false);
                    holder.ontime = view.FindViewById<TextView>(Resource.Id.tv_sendtime);
                    holder.title = view.FindViewById<TextView>(Resource.Id.textview_title);
                    holder.context = view.FindViewById<TextView>(Resource.Id.textview_location);
                    holder.headimg = view.FindViewById<ImageView>(Resource.Id.headimg);
                    holder.tvname = view.FindViewById<TextView>(Resource.Id.tv_nickname);
                    holder.layoutcancel = view.FindViewById<LinearLayout>(Resource.Id.layoutbg);
                    holder.bottom = view.FindViewById<TextView>(Resource.Id.bottomdesret);
                    holder.ivmark = view.FindViewById<ImageView>(Resource.Id.mark);
                    holder.layoutbottomc = view.FindViewById<LinearLayout>(Resource.Id.layoutbottom);
                    view.Tag = holder;
                }
                if (holder.headImageUrl != user.HeadImg)
                {
                    holder.headImageUrl = user.HeadImg;
                    XmImageLoader.XmInstance.DisplayHeader(holder.headImageUrl, holder.headimg, this.option, headerwidth, headerwidth);
                }
                holder.headimg.Click -= OnClickUserHeader;
                if (user != null)
                {
                    holder.headimg.Tag = user.ObvoNoId;
                    holder.headimg.Click += OnClickUserHeader;
                }
                // Received cancel rows always carry the owner prefix, like received kick rows.
                holder.tvname.Text = "【房主】" + user.NickName;
                if (showTime)
                {
                    holder.ontime.Text = BuildTime(item.OnTime);
                    holder.ontime.Visibility = ViewStates.Visible;
                }
                else
                {
                    holder.ontime.Visibility = ViewStates.Gone;
                }
                if (item.IsRead)
                {
                    holder.ivmark.Visibility = ViewStates.Gone;
                }
                else
                {
                    holder.ivmark.Visibility = ViewStates.Visible;
                }
                var title = "取消房间请求";
                holder.title.Text = title;
                if (message.ApplyReason == null)
                {
                    message.ApplyReason = "";
                }
                if (message.NotiMsg == null)
                {
                    message.NotiMsg = "";
                }
                holder.context.SetText(Html.FromHtml(message.ApplyReason), TextView.BufferType.Spannable);
                holder.bottom.SetText(Html.FromHtml(message.NotiMsg), TextView.BufferType.Spannable);
                var voteparam = new VoteParameter();
                voteparam.isMe = false;
                voteparam.type = (int)MessageType.CancelApply;
                voteparam.voteId = item.ServerId;
                voteparam.parent = parent;
                voteparam.voteresult = message.VoteResualt;
                voteparam.isforce = message.IsFroce;
                voteparam.isnanswered = message.IsAnswered;
                voteparam.votePeo = user.NickName;
                voteparam.desmsg = message.NotiMsg;
                voteparam.title = title;
                voteparam.votenum = message.VoteNum;
                voteparam.reason = message.ApplyReason;
                holder.layoutcancel.Tag = voteparam;
                holder.layoutcancel.Click -= layoutcancel_Click;
                holder.layoutcancel.Click += layoutcancel_Click;
                if (position == this._msgList.Count - 1)
                {
                    holder.layoutbottomc.SetPadding(paddingthree, paddingsecond, paddingthree, paddingsecond);
                }
                return view;
            }

        }
        //cancle
        private void layoutcancel_Click(object sender, EventArgs e)
        {
            // Same dispatch as the leave and kick bubbles: the starter popup for own requests, the
            // member popup for received ones.
            var param = sender as LinearLayout;
            var item = (VoteParameter)param.Tag;
            //当前登陆人是否是发起人
            if (item.isMe)
            {
                ShowPresenterPop(item);
            }
            else
            {

                ShowOtherPop(item);
            }
        }
        /// <summary>
        /// Builds text rows. URLs and phone numbers in the text become clickable links.
        /// </summary>
        private View GetTextChatView(NearyByUser user, ChatMsgRecord item, View convertView, ViewGroup parent, Boolean showTime, int position)
        {
            // Text rows read Content, and received ones also read TaskUserId, from a
            // TextChatMessage.
            var message = item.ChatMsg as TextChatMessage;
            View view = convertView;
            if (item.ReceiveOrSend == false)
            {
                TextChatViewHolder_Me holder;
                if (convertView != null && convertView.Tag != null && convertView.Tag is TextChatViewHolder_Me)
                {
                    holder = convertView.Tag as TextChatViewHolder_Me;
                }
                else
                {
                    holder = new TextChatViewHolder_Me();
                    // Own text rows use phone_chat_item, which the vote rows reuse with the same
                    // holder class.
                    view = context.LayoutInflater.Inflate(Resource.Layout.phone_chat_item, parent, false);
                    holder.image = view.FindViewById<ImageView>(Resource.Id.iv_icon);
                    holder.txt = view.FindViewById<TextView>(Resource.Id.tv_sendmessage);
                    holder.progress = view.FindViewById<ProgressBar>(Resource.Id.progress);
                    holder.ontime = view.FindViewById<TextView>(Resource.Id.tv_sendtime);
                    holder.resending = view.FindViewById<ImageView>(Resource.Id.iv_resending);
                    holder.layoutbottomc = view.FindViewById<LinearLayout>(Resource.Id.layoutbottom);
                    view.Tag = holder;
                }


                if (user != null&&holder.ImageUrl != user.HeadImg)
                {
                    holder.ImageUrl = user.HeadImg;
                    XmImageLoader.XmInstance.DisplayHeader(holder.ImageUrl, holder.image, this.option, headerwidth, headerwidth);
                }

                // Unlike the other builders, this reads user.ObvoNoId with no null check. It
                // relies on GetView always supplying a user.
                holder.image.Tag = user.ObvoNoId;
                holder.image.Click -= OnClickUserHeader;
                holder.image.Click += OnClickUserHeader;


                // Link detection and the movement method are set before the text, so links are
                // found when Text is assigned. Without LinkMovementMethod, links would show but
                // not respond to taps.
                holder.txt.AutoLinkMask = MatchOptions.WebUrls | MatchOptions.PhoneNumbers;//直接自动判断
                holder.txt.MovementMethod = Android.Text.Method.LinkMovementMethod.Instance;

                // The own branch assigns the text on every bind, even when it is unchanged.
                holder.txt.Text = message.Content;

                if (showTime)
                {
                    holder.ontime.Text = BuildTime(item.OnTime);
                    holder.ontime.Visibility = ViewStates.Visible;
                }
                else
                {
                    holder.ontime.Visibility = ViewStates.Gone;
                }
                if (holder.transstate != item.TransState)
                {
                    holder.transstate = item.TransState;
                   
                    if (holder.transstate == TransState.Error)
                    {
                        holder.resending.Visibility = ViewStates.Visible;
                        holder.progress.Visibility = ViewStates.Gone;
                    }
                    else if (holder.transstate == TransState.Transing)
                    {
                        holder.progress.Visibility = ViewStates.Visible;
                        holder.resending.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        holder.progress.Visibility = ViewStates.Gone;
                        holder.resending.Visibility = ViewStates.Gone;
                    }

                }
                // The text resend tag uses this record's MsgId, so a failed message is resent by
                // id.
                var param_resend = new ReSendParameter();
                param_resend.issend = true;
                param_resend.msgid = item.MsgId;
                holder.resending.Tag = param_resend;
                holder.resending.Click -= resending_Click;
                holder.resending.Click += resending_Click;
                if (position == this._msgList.Count - 1)
                {
                    holder.layoutbottomc.SetPadding(paddingthree, paddingsecond, paddingthree, paddingsecond);
                }
                return view;

            }
            else
            {
                TextChatViewHolder_Other holder;
                if (convertView != null && convertView.Tag != null && convertView.Tag is TextChatViewHolder_Other)
                {
                    holder = convertView.Tag as TextChatViewHolder_Other;
                }
                else
                {
                    holder = new TextChatViewHolder_Other();
                    // Received text rows use other_chat_item, which adds a nickname and a crown.
                    view = context.LayoutInflater.Inflate(Resource.Layout.other_chat_item, parent, false);
                    holder.name = view.FindViewById<TextView>(Resource.Id.tv_nickname);
                    holder.image = view.FindViewById<ImageView>(Resource.Id.iv_icon);
                    holder.txt = view.FindViewById<TextView>(Resource.Id.tv_sendmessage);
                    holder.ontime = view.FindViewById<TextView>(Resource.Id.tv_sendtime);
                    holder.crown = view.FindViewById<ImageView>(Resource.Id.tishi);
                    holder.layoutbottomc = view.FindViewById<LinearLayout>(Resource.Id.layoutbottom);
                    view.Tag = holder;
                }

   
                if (holder.ImageUrl != user.HeadImg)
                {
                    holder.ImageUrl = user.HeadImg;
                    XmImageLoader.XmInstance.DisplayHeader(holder.ImageUrl, holder.image, this.option, headerwidth, headerwidth);
                }

                holder.image.Tag = user.ObvoNoId;
                holder.image.Click -= OnClickUserHeader;
                holder.image.Click += OnClickUserHeader;

                // A message from the room owner gets the chat_me_bg bubble with white text. Others
                // get chat_other_bg with txt_black text. Both are reset on every bind.
                if (message.TaskUserId == user.ObvoNoId)
                {
                    holder.name.Text = "【房主】" + user.NickName;
                    holder.crown.Visibility = ViewStates.Visible;
                    holder.txt.SetBackgroundResource(Resource.Drawable.chat_me_bg);
                    holder.txt.SetTextColor(Color.White);
                }
                else
                {
                    // Invisible still reserves the crown's space in the layout, unlike Gone in the
                    // photo and location rows.
                    holder.crown.Visibility = ViewStates.Invisible;
                    holder.name.Text = user.NickName;
                    holder.txt.SetBackgroundResource(Resource.Drawable.chat_other_bg);
                    holder.txt.SetTextColor(context.Resources.GetColor(Resource.Color.txt_black));
                }




                holder.txt.AutoLinkMask = MatchOptions.WebUrls | MatchOptions.PhoneNumbers;//直接自动判断
                holder.txt.MovementMethod = Android.Text.Method.LinkMovementMethod.Instance;

                // Skips reassigning identical text, which would otherwise make the view run link
                // detection again.
                if (holder.txt.Text != message.Content)
                {
                    holder.txt.Text = message.Content;
                }
                if (showTime)
                {
                    holder.ontime.Text = BuildTime(item.OnTime);
                    holder.ontime.Visibility = ViewStates.Visible;
                }
                else
                {
                    holder.ontime.Visibility = ViewStates.Gone;
                }
                if (position == this._msgList.Count - 1)
                {
                    holder.layoutbottomc.SetPadding(paddingthree, paddingsecond, paddingthree, paddingsecond);
                }
                return view;
            }
        }

        /// <summary>
        /// Builds voice rows. The bubble width grows with the clip length, and the icon animates
        /// while this URL is playing.
        /// </summary>
        private View GetVoiceChatView(NearyByUser user, ChatMsgRecord item, View convertView, ViewGroup parent, Boolean showTime, int position)
        {
            // Voice rows read Url, TSeconds, TaskId and TaskUserId from a VoiceChatMessage.
            var message = item.ChatMsg as VoiceChatMessage;
            View view = convertView;
            if (item.ReceiveOrSend == false)
            {
                VoiceChatViewHolder_Me holder;
                if (convertView != null && convertView.Tag != null && convertView.Tag is VoiceChatViewHolder_Me)
                {
                    holder = convertView.Tag as VoiceChatViewHolder_Me;
                }
                else
                {
                    holder = new VoiceChatViewHolder_Me();
                    // The own voice layout has no unread mark or crown, only the progress and
                    // resend indicators.
                    view = context.LayoutInflater.Inflate(Resource.Layout.listitem_chat_mevoice, parent, false);
                    holder.headimg = view.FindViewById<ImageView>(Resource.Id.headimg);
                    holder.voiceimg = view.FindViewById<ImageView>(Resource.Id.iv_voice);
                    holder.progress = view.FindViewById<ProgressBar>(Resource.Id.progress);
                    holder.recordertime = view.FindViewById<TextView>(Resource.Id.tv_recordertime);
                    holder.resending = view.FindViewById<ImageView>(Resource.Id.iv_resending);
                    holder.ontime = view.FindViewById<TextView>(Resource.Id.tv_sendtime);
                    holder.voicelayout = view.FindViewById<LinearLayout>(Resource.Id.voicelayout);
                    holder.layoutbottomc = view.FindViewById<LinearLayout>(Resource.Id.layoutbottom);
                    view.Tag = holder;
                }

                // The animation lives in the icon's background. SetImageResource(0) clears the
                // foreground image so the animation can be seen while playing, and the static icon
                // covers it when stopped. The animdrawable field only keeps the last bound row.
                animdrawable = (AnimationDrawable)holder.voiceimg.Background;
                // The shared player is asked about this message's URL. So when a row scrolls back
                // into view while its clip plays, it restarts the animation.
                var state = XmAudioPlayer.Instance.GetState(message.Url);
                if (state == AudioState.Playing)
                {
                    holder.voiceimg.SetImageResource(0);
                    animdrawable.Start();
                }
                else
                {
                    holder.voiceimg.SetImageResource(Resource.Drawable.chat_me_voice_icon);
                    animdrawable.Stop();
                }
                // The own voice branch reads user.HeadImg with no null check, like the text rows.
                if (holder.headImageUrl != user.HeadImg)
                {
                    holder.headImageUrl = user.HeadImg;
                    XmImageLoader.XmInstance.DisplayHeader(holder.headImageUrl, holder.headimg, this.option, headerwidth, headerwidth);
                }

                holder.headimg.Tag = user.ObvoNoId;
                holder.headimg.Click -= OnClickUserHeader;
                holder.headimg.Click += OnClickUserHeader;
                if (showTime)
                {
                    holder.ontime.Visibility = ViewStates.Visible;
                    holder.ontime.Text = BuildTime(item.OnTime);
                }
                else
                {
                    holder.ontime.Visibility = ViewStates.Gone;
                }
                // The clip length is truncated to whole seconds and followed by two quotes, e.g.
                // 7.9 shows 7''.
                holder.recordertime.Text = (((int)message.TSeconds) + "''").ToString();
                // Changing the existing layout params object resizes the bubble when the row is
                // laid out. The width from GetWidth is in dip and is turned into pixels here.
                ViewGroup.LayoutParams lp = holder.voicelayout.LayoutParameters;
                lp.Width = DisplayUtil.dip2px(GetWidth(message.TSeconds), scale);
               
                // Same cached send-state logic as the text and photo rows.
                if (holder.transtate != item.TransState)
                { 
                    holder.transtate = item.TransState;
                    if (holder.transtate == TransState.Error)
                    {
                        holder.resending.Visibility = ViewStates.Visible;
                        holder.progress.Visibility = ViewStates.Gone;
                    }
                    else if (holder.transtate == TransState.Transing)
                    {
                        holder.progress.Visibility = ViewStates.Visible;
                        holder.resending.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        holder.progress.Visibility = ViewStates.Gone;
                        holder.resending.Visibility = ViewStates.Gone;
                    }

                }
                // The tag carries everything the player needs to start this clip and to find its
                // row and icon again.
                var currenttagholder = new CurrentTagHoler();
                currenttagholder.msgid = item.MsgId;
                currenttagholder.taskId = message.TaskId;
                currenttagholder.position = position;
                currenttagholder.voiceurl = message.Url;
                currenttagholder.iv = holder.voiceimg;
                // isMe tells the player which side the row is on, and the rest of the tag locates
                // the clip and its icon.
                currenttagholder.isMe = true;
                holder.voicelayout.Tag = currenttagholder;
                holder.voicelayout.Click -= voicelayout_Click;
                holder.voicelayout.Click += voicelayout_Click;
                var param_resend = new ReSendParameter();
                param_resend.issend = true;
                param_resend.msgid = item.MsgId;
                holder.resending.Tag = param_resend;
                holder.resending.Click -= resending_Click;
                holder.resending.Click += resending_Click;
                if (position == this._msgList.Count - 1)
                {
                    holder.layoutbottomc.SetPadding(paddingthree, paddingsecond, paddingthree, paddingsecond);
                }
                return view;

            }
            else
            {
                VoiceChatViewHolder_Other holder;
                if (convertView != null && convertView.Tag != null && convertView.Tag is VoiceChatViewHolder_Other)
                {
                    holder = convertView.Tag as VoiceChatViewHolder_Other;
                }
                else
                {
                    holder = new VoiceChatViewHolder_Other();
                    // The received voice layout adds a nickname, an unread mark and a crown.
                    view = context.LayoutInflater.Inflate(Resource.Layout.listitem_chat_othervoice, parent, false);
                    holder.headimg = view.FindViewById<ImageView>(Resource.Id.headimg);
                    holder.nickname = view.FindViewById<TextView>(Resource.Id.nickname);
                    holder.voiceimg = view.FindViewById<ImageView>(Resource.Id.iv_voice);
                    holder.recordertime = view.FindViewById<TextView>(Resource.Id.tv_recordertime);
                    holder.ivmark = view.FindViewById<ImageView>(Resource.Id.mark);
                    holder.ontime = view.FindViewById<TextView>(Resource.Id.tv_sendtime);
                    holder.voicelayout = view.FindViewById<LinearLayout>(Resource.Id.voicelayout);
                    holder.crown = view.FindViewById<ImageView>(Resource.Id.tishi);
                    holder.layoutbottomc = view.FindViewById<LinearLayout>(Resource.Id.layoutbottom);
                }

                if (user != null && holder.headImgeUrl != user.HeadImg)
                {
                    holder.headImgeUrl = user.HeadImg;
                    XmImageLoader.XmInstance.DisplayHeader(holder.headImgeUrl, holder.headimg, this.option, headerwidth, headerwidth);
                }

                // Owner clips get the chat_me_bg bubble, others chat_other_bg, reset on every
                // bind.
                if (message.TaskUserId == user.ObvoNoId)
                {
                    holder.voicelayout.SetBackgroundResource(Resource.Drawable.chat_me_bg);
                }
                else
                {
                    holder.voicelayout.SetBackgroundResource(Resource.Drawable.chat_other_bg);
                }

                holder.headimg.Tag = user.ObvoNoId;
                holder.headimg.Click -= OnClickUserHeader;
                holder.headimg.Click += OnClickUserHeader;
                if (showTime)
                {
                    holder.ontime.Visibility = ViewStates.Visible;
                    holder.ontime.Text = BuildTime(item.OnTime);
                }
                else
                {
                    holder.ontime.Visibility = ViewStates.Gone;
                }
                holder.recordertime.Text = (((int)message.TSeconds) + "''").ToString();
                ViewGroup.LayoutParams lp = holder.voicelayout.LayoutParameters;
                // These three log lines write the clip length, the dip width and the pixel width
                // under the tag "Size" on every bind.
                Log.Info("Size", message.TSeconds.ToString());
                Log.Info("Size", GetWidth(message.TSeconds).ToString());
                Log.Info("Size", DisplayUtil.dip2px(GetWidth(message.TSeconds), scale).ToString());
                lp.Width = DisplayUtil.dip2px(GetWidth(message.TSeconds), scale);
                // The unread mark follows the record's IsRead on each bind.
                if (item.IsRead)
                {
                    holder.ivmark.Visibility = ViewStates.Gone;
                }
                else
                {
                    holder.ivmark.Visibility = ViewStates.Visible;
                }
                // Same animation handling as the own branch. The static icon shown when stopped
                // depends on whether the sender is the owner.
                animdrawable = (AnimationDrawable)holder.voiceimg.Background;
                var state = XmAudioPlayer.Instance.GetState(message.Url);
                if (state == AudioState.Playing)
                {

                    holder.voiceimg.SetImageResource(0);

                    animdrawable.Start();

                }
                else
                {
                    // Owner clips show chat_me_add as their still icon, and others show
                    // chat_voice_icon.
                    if (message.TaskUserId == user.ObvoNoId)
                    {
                        holder.voiceimg.SetImageResource(Resource.Drawable.chat_me_add);
                    }
                    else
                    {
                        holder.voiceimg.SetImageResource(Resource.Drawable.chat_voice_icon);
                    }

                    animdrawable.Stop();
                }

                // The owner prefix and crown follow the same TaskUserId check as the bubble
                // background above.
                if (message.TaskUserId == user.ObvoNoId)
                {
                    holder.nickname.Text = "【房主】" + user.NickName;
                    holder.crown.Visibility = ViewStates.Visible;
                }
                else
                {
                    holder.nickname.Text = user.NickName;
                    holder.crown.Visibility = ViewStates.Invisible;
                }
                var currenttagholder = new CurrentTagHoler();
                currenttagholder.msgid = item.MsgId;
                currenttagholder.taskId = message.TaskId;
                currenttagholder.position = position;
                currenttagholder.voiceurl = message.Url;
                currenttagholder.iv = holder.voiceimg;
                currenttagholder.isMe = false;
                holder.voicelayout.Tag = currenttagholder;
                holder.voicelayout.Click -= voicelayout_Click;
                holder.voicelayout.Click += voicelayout_Click;
                if (position == this._msgList.Count - 1)
                {
                    holder.layoutbottomc.SetPadding(paddingthree, paddingsecond, paddingthree, paddingsecond);
                }
                return view;
            }
        }
        /// <summary>
        /// Returns the bubble width in dip. Up to 2 s it is 80. From 2 to 15 s it adds 8 per
        /// second, so 10 s gives 80 + 64 = 144 and 15 s gives 184. From 15 to 55 s it is 184 plus
        /// one per 5 s, so 55 s gives 192. Above 55 s it returns 140. Convert.ToInt32 rounds half
        /// values to the nearest even number.
        /// </summary>
        private int GetWidth(double TSeconds)
        {
            int basewidth = 80;
            if (TSeconds <= 2)
            {
                return basewidth;
            }
            else if (TSeconds <= 15)
            {
                // Fractional seconds count here. For example, 3.5 s gives 80 + Convert.ToInt32(1.5
                // × 8) = 80 + 12 = 92 dip.
                basewidth = basewidth + Convert.ToInt32((TSeconds - 2) * 8);
                return basewidth;
            }
            else if (TSeconds <= 55)
            {
                // 104 is the 13 seconds from 2 to 15 at 8 per second, so the width carries on from
                // 184 at 15 s. For example, 30 s gives 80 + 104 + 3 = 187.
                basewidth = basewidth + 104 + Convert.ToInt32((TSeconds - 15) / 5);
                return basewidth;
            }
            else
            {
                return 140;
            }

        }
        /// <summary>
        /// Tapping the clip that is playing stops it. Tapping any other clip starts it through the
        /// shared player.
        /// </summary>
        private void voicelayout_Click(object sender, EventArgs e)
        {
            var o = sender as LinearLayout;
            var vholder = (CurrentTagHoler)o.Tag;

            // The state is read for the tapped URL only, so tapping a second clip while another
            // plays goes to PlayVoice.
            var state = XmAudioPlayer.Instance.GetState(vholder.voiceurl);
            if (state == AudioState.Playing)
            {
                XmAudioPlayer.Instance.Stop(false);
            }
            else
            {
                // null goes in as the second argument, and the whole tag holder goes last, so the
                // player gets the tapped row's msgid, position and icon.
                XmAudioPlayer.Instance.PlayVoice(vholder.voiceurl, null, vholder.taskId, vholder);
            }
        }



        /// <summary>
        /// Vote rows reuse the text-row holders and layouts, and show NotiMsg as HTML. The own
        /// layout here does not look up layoutbottomc, and no last-row padding is applied.
        /// </summary>
        private View GetVoteMessageView(NearyByUser user, ChatMsgRecord item, View convertView, ViewGroup parent, int position)
        {
            // Vote rows read only NotiMsg and TaskUserId from a VoteMessage.
            var message = item.ChatMsg as VoteMessage;
            View view = convertView;
            if (item.ReceiveOrSend == false)
            {
                TextChatViewHolder_Me holder;
                if (convertView != null && convertView.Tag != null && convertView.Tag is TextChatViewHolder_Me)
                {
                    holder = convertView.Tag as TextChatViewHolder_Me;
                }
                else
                {
                    holder = new TextChatViewHolder_Me();
                    view = context.LayoutInflater.Inflate(Resource.Layout.phone_chat_item, parent, false);
                    holder.image = view.FindViewById<ImageView>(Resource.Id.iv_icon);
                    holder.txt = view.FindViewById<TextView>(Resource.Id.tv_sendmessage);
                    holder.progress = view.FindViewById<ProgressBar>(Resource.Id.progress);
                    holder.ontime = view.FindViewById<TextView>(Resource.Id.tv_sendtime);
                    holder.resending = view.FindViewById<ImageView>(Resource.Id.iv_resending);
                    holder.layoutbottomc = view.FindViewById<LinearLayout>(Resource.Id.layoutbottom);
                    view.Tag = holder;
                }

                if (user != null&&holder.ImageUrl != user.HeadImg)
                {
                    holder.ImageUrl = user.HeadImg;
                    XmImageLoader.XmInstance.DisplayHeader(holder.ImageUrl, holder.image, this.option, headerwidth, headerwidth);
                }

                // The own vote branch reads user.ObvoNoId with no null check.
                holder.image.Tag = user.ObvoNoId;
                holder.image.Click -= OnClickUserHeader;
                holder.image.Click += OnClickUserHeader;

                if (holder.transstate != item.TransState)
                {
                    holder.transstate = item.TransState;
                    if (holder.transstate == TransState.Error)
                    {
                        holder.resending.Visibility = ViewStates.Visible;
                        holder.progress.Visibility = ViewStates.Gone;
                    }
                    else if (holder.transstate == TransState.Transing)
                    {
                        holder.progress.Visibility = ViewStates.Visible;
                        holder.resending.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        holder.progress.Visibility = ViewStates.Gone;
                        holder.resending.Visibility = ViewStates.Gone;
                    }

                }
                if(message.NotiMsg==null)
                {
                    message.NotiMsg="";
                }
                // NotiMsg is parsed as HTML, so any markup from the message is rendered. A null
                // NotiMsg has already been replaced with "" in the message itself.
                holder.txt.SetText(Html.FromHtml(message.NotiMsg), TextView.BufferType.Spannable);

                return view;

            }
            else
            {
                TextChatViewHolder_Other holder;
                if (convertView != null && convertView.Tag != null && convertView.Tag is TextChatViewHolder_Other)
                {
                    holder = convertView.Tag as TextChatViewHolder_Other;
                }
                else
                {
                    holder = new TextChatViewHolder_Other();
                    view = context.LayoutInflater.Inflate(Resource.Layout.other_chat_item, parent, false);
                    holder.name = view.FindViewById<TextView>(Resource.Id.tv_nickname);
                    holder.image = view.FindViewById<ImageView>(Resource.Id.iv_icon);
                    holder.txt = view.FindViewById<TextView>(Resource.Id.tv_sendmessage);
                    holder.ontime = view.FindViewById<TextView>(Resource.Id.tv_sendtime);
                    holder.crown = view.FindViewById<ImageView>(Resource.Id.tishi);
                    holder.layoutbottomc = view.FindViewById<LinearLayout>(Resource.Id.layoutbottom);
                    view.Tag = holder;
                }

                // The received vote branch reads user.HeadImg with no null check.
                if (holder.ImageUrl != user.HeadImg)
                {
                    holder.ImageUrl = user.HeadImg;
                    XmImageLoader.XmInstance.DisplayHeader(holder.ImageUrl, holder.image, this.option, headerwidth, headerwidth);
                }

                holder.image.Tag = user.ObvoNoId;
                holder.image.Click -= OnClickUserHeader;
                holder.image.Click += OnClickUserHeader;
                if (message.NotiMsg==null)
                {
                    message.NotiMsg = "";
                }
                holder.txt.SetText(Html.FromHtml(message.NotiMsg), TextView.BufferType.Spannable);
                if (message.TaskUserId == user.ObvoNoId)
                {
                    holder.name.Text = user.NickName;
                }
                else
                {
                    holder.name.Text = user.NickName;
                }
                return view;
            }
        }

        /// <summary>
        /// type selects the result message class: 0 is a leave result, 1 a kick result, and
        /// anything else a cancel result. GetView passes 0, 1 and 2. Only the matching variable is
        /// filled in, and each branch reads only that one.
        /// </summary>
        private View GetApplyResultView(NearyByUser user, ChatMsgRecord item, View convertView, ViewGroup parent, int type,int position)
        {

            // view stays the recycled convertView unless a new system layout is inflated below.
            var view = convertView;
            UserLeaveApplyResualtMessage leave = null;
            KickUserApplyResualtMessage kit = null;
            CancelApplyTaskResualtMessage cancel = null;
            if (type == 0)
            {
                leave = item.ChatMsg as UserLeaveApplyResualtMessage;
            }
            else if (type == 1)
            {
                kit = item.ChatMsg as KickUserApplyResualtMessage;
            }
            else
            {
                cancel = item.ChatMsg as CancelApplyTaskResualtMessage;
            }


            // Result rows share SysChatViewHolder and the sys_chat_item layout with system
            // notices, so either kind can reuse the other's recycled view.
            SysChatViewHolder holder;
            if (convertView != null && convertView.Tag != null && convertView.Tag is SysChatViewHolder)
            {
                holder = convertView.Tag as SysChatViewHolder;
            }
            else
            {
                holder = new SysChatViewHolder();
                view = context.LayoutInflater.Inflate(Resource.Layout.sys_chat_item, parent, false);
                holder.tvsysmsg = view.FindViewById<TextView>(Resource.Id.sys_message);
                holder.layoutbottomc = view.FindViewById<LinearLayout>(Resource.Id.layoutbottom);
                view.Tag = holder;
            }
            // type is tested again here to read from the same variable that was filled in above.
            if(type==0)
            {
                if(leave.NotiMsg==null)
                {
                    leave.NotiMsg="";
                }
                holder.tvsysmsg.SetText(Html.FromHtml(leave.NotiMsg), TextView.BufferType.Spannable);
            }
            else if(type==1)
            {
                if(kit.NotiMsg==null)
                {
                    kit.NotiMsg="";
                }
                holder.tvsysmsg.SetText(Html.FromHtml(kit.NotiMsg), TextView.BufferType.Spannable);
            }
            else
            {
                if(cancel.NotiMsg==null)
                {
                    cancel.NotiMsg="";
                }
                holder.tvsysmsg.SetText(Html.FromHtml(cancel.NotiMsg), TextView.BufferType.Spannable);
            }
           // System-style rows get vertical padding only on the last row, with no side padding.
           if(position==this._msgList.Count-1)
           {
               holder.layoutbottomc.SetPadding(0, paddingsecond, 0, paddingsecond);
           }
            return view;
        
        }



        /// <summary>
        /// Centered system notice. It is HTML text with no avatar and no send state.
        /// </summary>
        private View GetSysChatView(ChatMsgRecord item, View convertView, ViewGroup parent, int position)
        {
            // System notices read only NotiMsg from a SysChatNotifyMessage.
            var message = item.ChatMsg as SysChatNotifyMessage;
            var view = convertView;
            SysChatViewHolder holder;
            // Same reuse test as the result rows. Both build the same holder from the same layout.
            if (convertView != null && convertView.Tag != null && convertView.Tag is SysChatViewHolder)
            {
                holder = convertView.Tag as SysChatViewHolder;
            }
            else
            {
                holder = new SysChatViewHolder();
                view = context.LayoutInflater.Inflate(Resource.Layout.sys_chat_item, parent, false);
                holder.tvsysmsg = view.FindViewById<TextView>(Resource.Id.sys_message);
                holder.layoutbottomc = view.FindViewById<LinearLayout>(Resource.Id.layoutbottom);
                view.Tag = holder;
            }
            // A null notice is replaced in the message itself, so later binds and other readers
            // see "".
            if(message.NotiMsg==null)
            {
                message.NotiMsg="";
            }
            holder.tvsysmsg.SetText(Html.FromHtml(message.NotiMsg), TextView.BufferType.Spannable);
                if (position == this._msgList.Count - 1)
                {
                // Same last-row rule as the result rows: vertical padding only, no side padding.
                holder.layoutbottomc.SetPadding(0, paddingsecond, 0, paddingsecond);
                }
            return view;
        }
    }
}
