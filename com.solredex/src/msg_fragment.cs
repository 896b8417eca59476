/*
 * Shows the signed-in user's task records as a list, with row 0 reserved for system messages and
 * row N holding list[N-1]. On first launch the records are loaded from the local user database,
 * optionally after downloading active tasks, and then bound to an adapter. RegisterMsg subscribes
 * the fragment to LocalMsgCenter, and ReceiveMsg turns incoming messages into list refreshes,
 * reorders, in-place replacements or owner updates, all applied on the UI thread. A refresh
 * requested while hidden is repeated in OnResume. Taps route to a screen chosen by task state,
 * long presses can delete a record, and the invite button opens a share popup that sends a webpage
 * message through the WX API.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Obvono.AndroidDriver;
using Obvono.Shared;
using ObvoNo.Messages;
using Obvono.Core;
using Obvono.Shared.LocalDb;
using Obvono.Shared.Business;
using Android.Text;
using Obvono.Shared.Messages;
using Com.Tencent.MM.Sdk.Openapi;
using System.Threading.Tasks;
using Android.Graphics;
using com.solredex.controls;
using Obvono.Enums;
using System.Runtime.CompilerServices;
using Android.Graphics.Drawables;
using Com.Tencent.MM.Sdk.Modelmsg;

namespace com.solredex
{
    public class msg_fragment : FragmentBase, IMsgReceiver
    {
        /// <summary>
        /// Root view inflated in OnCreateView; InitView looks up all child controls from it, so it
        /// must be assigned first.
        /// </summary>
        Android.Views.View view;
        private ListView lvmsg;
        /// <summary>
        /// Records shown by the adapter; null until OnFirstTimeLaunched or OnRestoreState fills it.
        /// The adapter holds this same list, so any change here needs a NotifyDataSetChanged to
        /// appear.
        /// </summary>
        private List<MyTaskRecord> list;
        /// <summary>
        /// Null until BindData runs, which is why refresh paths check it before notifying.
        /// </summary>
        private msg_itemadapter da;
        private Button btnpub;
        private ImageView invited;

        /// <summary>
        /// Built on the first invite tap that has invite info, then reused for later taps.
        /// </summary>
        private PopupWindow popshare;
        private LinearLayout layoutcircle;
        private LinearLayout layoutfriend;
        private TextView tvsharecode;
        /// <summary>
        /// Cached after the first successful fetch; a null result leaves it null so the next tap
        /// fetches again.
        /// </summary>
        private InviteInfo iInfo;

        private IWXAPI _api;
        /// <summary>
        /// Becomes true once RegisterApp succeeds; while false, each share attempt tries
        /// registration again.
        /// </summary>
        private bool regWx = false;

        private ProgressDialog _loading;
        /// <summary>
        /// Saved from OnCreateView and used later to inflate the popup layouts in invited_Click.
        /// </summary>
        private LayoutInflater inflater;
        /// <summary>
        /// Token returned by RegistMsgReceiver on a worker thread; stays Guid.Empty until that call
        /// finishes, and OnDestroy uses this to decide whether to unregister.
        /// </summary>
        private Guid regId;

        public static msg_fragment CreateInstance()
        {
            return new msg_fragment();
        }

        public msg_fragment()
        {

        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            ComponentManager.Logger.Info("msg_fragment", "OnCreate");
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
            Bundle savedInstanceState)

        {
            // attachToRoot is false because the fragment framework adds the returned view to the
            // container itself.
            view = inflater.Inflate(Resource.Layout.msg_fragment, container, false);

            InitView();
            ComponentManager.Logger.Info("msg_fragment", "OnCreateView");
            //注册消息
            RegisterMsg();
            this.inflater = inflater;
            return view;
        }

        /// <summary>
        /// Always posts an adapter refresh to the UI thread; when the host activity is not visible
        /// it also sets needNotifyChanged so OnResume refreshes again.
        /// </summary>
        private void NotifiyListChanged()
        {
            if (!ActivityIsVisiable)
            {
                needNotifyChanged = true;
            }

            XmRunOnUiThread(() =>
            {
                // ReSharper disable once ConditionIsAlwaysTrueOrFalse
                if (da != null)
                {
                    da.NotifyDataSetChanged();
                }

            });
        }


        /// <summary>
        /// Position 0 is the system row and has no menu. A record that is not left (IsLeavel false)
        /// and is still Bidding, Running or Paying also gets no menu. Any other record gets a
        /// one-item dialog whose choice deletes it.
        /// </summary>
        private void lvmsg_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            if (e.Position == 0)
            {
                return;
            }

            if (list.Count > e.Position - 1)
            {
                var sItem = list.ElementAt(e.Position - 1);
                var builder = new AlertDialog.Builder(Activity);

                string[] items = null;

                if (!sItem.IsLeavel
                     && (sItem.TaskState == ETaskState.Bidding
                     || sItem.TaskState == ETaskState.Running
                     || sItem.TaskState == ETaskState.Paying))
                {
                    return;
                }
                else
                {
                    items = new string[] { "删除选中" };


                    builder.SetItems(items, new EventHandler<DialogClickEventArgs>(async (d, de) =>
                   {
                       if (de.Which == 0)
                       {
                           // The in-memory list and the unread count are updated and the adapter
                           // refreshed before the database delete is awaited, so the row
                           // disappears at once.
                           this.list.Remove(sItem);
                           //清理未读数
                           ComponentManager.PreferenceProviderInstance().ClearTaskMsgCount(sItem.TaskId, this.XmUserId);
                           if (da != null)
                           {
                               da.NotifyDataSetChanged();
                           }
                           await this.UserDb.RemoveMyTaskRecord(sItem.TaskId);
                       }
                   }));
                    builder.Show();
                }
            }
        }

        private void ClearTask()
        {
            var removeList = list.Where(o => o.IsLeavel || (o.TaskState != ETaskState.Bidding && o.TaskState != ETaskState.Running)).Select(r => r.TaskId).ToList();
            list.RemoveAll(o => o.IsLeavel || (o.TaskState != ETaskState.Bidding && o.TaskState != ETaskState.Running && o.TaskState != ETaskState.Paying));
            if (removeList.Count > 0)
            {
                // The list has already been pruned; unread counts and database rows are cleared on
                // a worker thread, and the refresh below does not wait for them.
                Task.Run(() =>
                {
                    foreach (var r in removeList)
                    {
                        ComponentManager.PreferenceProviderInstance().ClearTaskMsgCount(r, XmUserId);
                        UserDb.RemoveMyTaskRecord(r).GetAwaiter().GetResult();
                    }
                });
                this.NotifiyListChanged();
            }
        }

        /// <summary>
        /// Only the item-click and invite handlers are attached here; the long-click and button
        /// handlers are attached in BindData so they can be rebound.
        /// </summary>
        private void InitView()
        {
            this.lvmsg = this.view.FindViewById<ListView>(Resource.Id.lvscoure);
            this.btnpub = this.view.FindViewById<Button>(Resource.Id.btnpub);
            this.lvmsg.ItemClick += lvmsg_ItemClick;

            this.invited = view.FindViewById<ImageView>(Resource.Id.invited);
            this.invited.Click += invited_Click;
        }

        /// <summary>
        /// The button stays unclickable while invite info is being fetched, so repeated taps cannot
        /// start overlapping requests. The popup is built only once, on the first tap that has
        /// invite info.
        /// </summary>
        private async void invited_Click(object sender, EventArgs e)
        {
            this.invited.Clickable = false;
            if (this.iInfo == null)
            {

                this.iInfo = await BusinessManager.UserServiceInstance().GetInviteInfo();
            }
            invited.Clickable = true;

            if (this.iInfo != null)
            {
                if (this.popshare == null)
                {

                    this._api = WXAPIFactory.CreateWXAPI(Activity.ApplicationContext, "YOUR_WECHAT_APP_ID", true);

                    DisplayMetrics dm = new DisplayMetrics();
                    Activity.WindowManager.DefaultDisplay.GetMetrics(dm);
                    var popupwindow_view = inflater.Inflate(Resource.Layout.share_obvono, null);

                    // Tapping anywhere on the popup content that no child handles dismisses the
                    // popup.
                    popupwindow_view.Click += (ss, ee) =>
                    {
                        popshare.Dismiss();
                    };

                    this.layoutcircle = popupwindow_view.FindViewById<LinearLayout>(Resource.Id.layoutcircle);
                    this.layoutfriend = popupwindow_view.FindViewById<LinearLayout>(Resource.Id.layoutfriend);
                    this.tvsharecode = popupwindow_view.FindViewById<TextView>(Resource.Id.tvsharecode);
                    this.tvsharecode.Text = this.iInfo.InviteCode;


                    var tvline1 = popupwindow_view.FindViewById<TextView>(Resource.Id.tvline1);
                    // Each of the three optional lines is rendered as HTML only when it has text;
                    // otherwise it is set to Gone so it takes no space.
                    if (!string.IsNullOrEmpty(this.iInfo.Line1))
                    {
                        tvline1.Visibility = ViewStates.Visible;
                        tvline1.SetText(Android.Text.Html.FromHtml(this.iInfo.Line1), TextView.BufferType.Spannable);
                    }
                    else
                    {
                        tvline1.Visibility = ViewStates.Gone;
                    }

                    var tvline2 = popupwindow_view.FindViewById<TextView>(Resource.Id.tvline2);
                    if (!string.IsNullOrEmpty(this.iInfo.Line2))
                    {
                        tvline2.Visibility = ViewStates.Visible;
                        tvline2.SetText(Android.Text.Html.FromHtml(this.iInfo.Line2), TextView.BufferType.Spannable);
                    }
                    else
                    {
                        tvline2.Visibility = ViewStates.Gone;
                    }

                    var tvline3 = popupwindow_view.FindViewById<TextView>(Resource.Id.tvline3);
                    if (!string.IsNullOrEmpty(this.iInfo.Line3))
                    {
                        tvline3.Visibility = ViewStates.Visible;
                        tvline3.SetText(Android.Text.Html.FromHtml(this.iInfo.Line3), TextView.BufferType.Spannable);
                    }
                    else
                    {
                        tvline3.Visibility = ViewStates.Gone;
                    }

                    // A background drawable, Focusable and OutsideTouchable together let outside
                    // touches and the back key close the full-screen window.
                    this.popshare = new PopupWindow(this.view, ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                    popshare.SetBackgroundDrawable(new BitmapDrawable());
                    popshare.Focusable = true;
                    popshare.OutsideTouchable = true;
                    popshare.ContentView = popupwindow_view;

                    // These handlers are attached inside the null check, so they are added only
                    // once however often the popup is shown.
                    this.layoutcircle.Click += layoutcircle_Click;
                    this.layoutfriend.Click += layoutfriend_Click;
                }
                // A freshly inflated main layout serves only as the anchor token for
                // ShowAtLocation; the popup is centred with zero offsets.
                var v = inflater.Inflate(Resource.Layout.main, null);
                popshare.ShowAtLocation(v, GravityFlags.Center, 0, 0);
                return;
            }
            else
            {
                Toast.MakeText(Activity, "网络异常,请稍候重试!", ToastLength.Short).Show();
            }

        }

        private void layoutfriend_Click(object sender, EventArgs e)
        {
            // Scene 0 is sent for the friend layout and scene 1 for the circle layout; the value
            // goes straight into SendMessageToWX.Req.Scene.
            ShareUrl(0);
        }

        private void layoutcircle_Click(object sender, EventArgs e)
        {
            ShareUrl(1);
        }

        /// <summary>
        /// Needs iInfo and _api, both set by invited_Click before either share layout can be
        /// tapped. Shows a cancelable progress dialog, then registers the app and builds the
        /// request on a worker thread. UI work goes back through XmRunOnUiThread.
        /// </summary>
        private void ShareUrl(int scene)
        {
            if (this.iInfo == null)
            {
                return;
            }

            this._loading = new ProgressDialog(Activity);
            this._loading.SetMessage("分享中");
            this._loading.SetCancelable(true);
            this._loading.Show();
            Task.Run(() =>
            {
                if (!this.regWx)
                {
                    this.regWx = this._api.RegisterApp("YOUR_WECHAT_APP_ID");
                }
                // If registration fails, the dialog is hidden and a toast is shown, and no request
                // is sent.
                if (!this.regWx)
                {
                    XmRunOnUiThread(() =>
                    {
                        this._loading.Hide();
                        Toast.MakeText(Activity, "没登录微信，不能分享哦!", ToastLength.Short).Show();
                    });
                    return;

                }

                var user = AppConfigConsts.GetMyInfo();
                // The nickname and head image URL are escaped because they can contain reserved
                // characters; the numeric id and the invite code are inserted as they are.
                var url = string.Format("http://www.share-host.example/share/invite/?uname={0}&uid={1}&head={2}&icode={3}", Uri.EscapeDataString(user.NickName), user.ObvoNoId, Uri.EscapeDataString(user.HeadImg), this.iInfo.InviteCode);

                WXWebpageObject webpage = new WXWebpageObject();
                webpage.WebpageUrl = url;
                WXMediaMessage msg = new WXMediaMessage(webpage);
                msg.Title = this.iInfo.ShareTitle;
                msg.Description = this.iInfo.ShareDes;
                // The launcher icon is decoded as the message thumbnail.
                msg.SetThumbImage(BitmapFactory.DecodeResource(Resources, Resource.Drawable.ic_launcher));

                SendMessageToWX.Req req = new SendMessageToWX.Req();
                req.Scene = scene;
                // The transaction id is the number of milliseconds since the Unix epoch as a
                // double, so it can carry a fraction. For example, 2.5005 seconds after the epoch
                // gives "2500.5".
                req.Transaction = Convert.ToString((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalMilliseconds);
                req.Message = msg;
                // The dialog is hidden before SendReq is called, so it does not stay up while the
                // share happens.
                XmRunOnUiThread(() =>
                {
                    this._loading.Hide();
                });
                this._api.SendReq(req);

            });


        }

        /// <summary>
        /// Row 0 opens the system chat; any other row N opens the record at list[N-1] through
        /// ShowMsg.
        /// </summary>
        private void lvmsg_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            if (list.Count + 1 > e.Position - 1)
            {
                if (e.Position == 0)
                {
                    ShowSysMsg(this.Activity);
                    return;
                }
                var sItem = list.ElementAt(e.Position - 1);
                ShowMsg(this.Activity, sItem);
            }
        }

        /// <summary>
        /// Static so other screens can open the system chat with just a Context. The system
        /// channel's unread count, stored under task id "-1", is cleared on a worker thread while
        /// the activity starts without waiting. The login user id comes from preferences and
        /// defaults to 0.
        /// </summary>
        public static void ShowSysMsg(Context ct)
        {
            Task.Run(() =>
             {
                 var xmUserId = ComponentManager.PreferenceProviderInstance().GetInt64("LoginXmUserId", 0);
                 ComponentManager.PreferenceProviderInstance().ClearTaskMsgCount("-1", xmUserId);
             });
            ct.StartActivity(typeof(activity_system_chat));
        }
        /// <summary>
        /// Static router used by this list and by any caller with a Context. Left records
        /// (IsLeavel) open the chat if Started, otherwise the task detail. Other records are routed
        /// by TaskState: Bidding opens activity_room for the owner and activity_userroom for
        /// everyone else; Running and Finished open the chat; Abandon follows the Started rule.
        /// Paying, and any state without a case, opens nothing.
        /// </summary>
        public static void ShowMsg(Context ct, MyTaskRecord sItem)
        {
            var xmUserId = ComponentManager.PreferenceProviderInstance().GetInt64("LoginXmUserId", 0);
            if (sItem.IsLeavel)
            {
                if (sItem.Started)
                {
                    Intent hr = new Intent(ct, typeof(activity_chat));
                    hr.PutExtra("taskid", sItem.TaskId);
                    ct.StartActivity(hr);
                }
                else
                {
                    // Opening the detail screen clears that task's unread count in the background;
                    // the chat screens are opened without clearing it here.
                    Task.Run(() =>
                    {
                        ComponentManager.PreferenceProviderInstance().ClearTaskMsgCount(sItem.TaskId, xmUserId);
                    });
                    Intent hr = new Intent(ct, typeof(task_detail));
                    Bundle jbundle = new Bundle();
                    jbundle.PutString("nickname", sItem.NickName);
                    jbundle.PutString("headimg", sItem.HeadImg);
                    jbundle.PutString("taskid", sItem.TaskId);
                    hr.PutExtras(jbundle);
                    ct.StartActivity(hr);
                }
            }
            else
            {
                switch (sItem.TaskState)
                {
                    case ETaskState.Bidding:
                        Intent hr = null;
                        // Ownership is decided by comparing the record's ObvoNoId with the login
                        // user id read above.
                        if (sItem.ObvoNoId == xmUserId)
                        {
                            hr = new Intent(ct, typeof(activity_room));
                        }
                        else
                        {
                            hr = new Intent(ct, typeof(activity_userroom));
                        }
                        hr.PutExtra("taskid", sItem.TaskId);
                        ct.StartActivity(hr);
                        break;
                    case ETaskState.Running:
                        Intent intent = new Intent(ct, typeof(activity_chat));
                        intent.PutExtra("taskid", sItem.TaskId);
                        ct.StartActivity(intent);
                        break;
                    case ETaskState.Finished:
                        Intent intent2 = new Intent(ct, typeof(activity_chat));
                        intent2.PutExtra("taskid", sItem.TaskId);
                        ct.StartActivity(intent2);
                        break;
                    case ETaskState.Abandon:
                        if (sItem.Started)
                        {
                            Intent intent3 = new Intent(ct, typeof(activity_chat));
                            intent3.PutExtra("taskid", sItem.TaskId);
                            ct.StartActivity(intent3);
                        }
                        else
                        {
                            Task.Run(() =>
                            {
                                ComponentManager.PreferenceProviderInstance().ClearTaskMsgCount(sItem.TaskId, xmUserId);
                            });
                            Intent intent3 = new Intent(ct, typeof(task_detail));
                            Bundle bundle = new Bundle();
                            bundle.PutString("nickname", sItem.NickName);
                            bundle.PutString("headimg", sItem.HeadImg);
                            bundle.PutString("taskid", sItem.TaskId);
                            intent3.PutExtras(bundle);
                            ct.StartActivity(intent3);
                        }
                        break;
                }
            }
        }

        private void btnpub_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Subscribes this fragment to 31 message types in one call. A listed type without a case
        /// in ReceiveMsg, such as NewTaskMsg or TaskCompleteMsg, reaches the default branch and
        /// returns without touching HandLevel.
        /// </summary>
        private void RegisterMsg()
        {
            Task.Run(() =>
            {
                List<int> registMsgTypes = new List<int>();
                registMsgTypes.Add((int)MessageTypeConst.NotiyNewTaskMsg);
                registMsgTypes.Add((int)MessageTypeConst.NewVersionNotification);
                registMsgTypes.Add((int)MessageTypeConst.SetUserLevel);
                registMsgTypes.Add((int)MessageTypeConst.GoExchangeReword);
                registMsgTypes.Add((int)MessageTypeConst.ClearXianJin);
                registMsgTypes.Add((int)MessageTypeConst.YanZhengUserId);
                registMsgTypes.Add((int)MessageTypeConst.RoomJoin_Msg_Id);
                registMsgTypes.Add((int)MessageTypeConst.ShowServerUserReponse);
                registMsgTypes.Add((int)MessageTypeConst.NewTaskPubed);
                registMsgTypes.Add((int)MessageTypeConst.EntryRoomMsg);
                registMsgTypes.Add((int)MessageTypeConst.LeaveRoomMsg);
                registMsgTypes.Add((int)MessageTypeConst.RoomSelectMsg);
                registMsgTypes.Add((int)MessageTypeConst.RoomStateMsg);
                registMsgTypes.Add((int)MessageTypeConst.RemindRoomMsg);
                registMsgTypes.Add((int)MessageTypeConst.NewTaskMsg);
                registMsgTypes.Add((int)MessageTypeConst.TextChatMsg);
                registMsgTypes.Add((int)MessageTypeConst.VoiceChatMsg);
                registMsgTypes.Add((int)MessageTypeConst.EmotionChatMsg);
                registMsgTypes.Add((int)MessageTypeConst.VideoChatMsg);
                registMsgTypes.Add((int)MessageTypeConst.GpsShareChatMsg);
                registMsgTypes.Add((int)MessageTypeConst.PhotoChatMsg);
                registMsgTypes.Add((int)MessageTypeConst.SystemChatMsg);
                registMsgTypes.Add((int)MessageTypeConst.CancelApplyTaskMsg);
                registMsgTypes.Add((int)MessageTypeConst.CancelApplyTaskResualtMsg);
                registMsgTypes.Add((int)MessageTypeConst.KickUserApplyMsg);
                registMsgTypes.Add((int)MessageTypeConst.KickUserApplyResualtMsg);
                registMsgTypes.Add((int)MessageTypeConst.UserLeaveApplyMsg);
                registMsgTypes.Add((int)MessageTypeConst.UserLeaveApplyResualtMsg);
                registMsgTypes.Add((int)MessageTypeConst.VoteMsg);
                registMsgTypes.Add((int)MessageTypeConst.TaskCompleteMsg);
                registMsgTypes.Add((int)MessageTypeConst.LocalMessageId);
                regId = LocalMsgCenter.Instance.RegistMsgReceiver(this, registMsgTypes.ToArray());
            });
        }

        private void ReceiveSysMsg()
        {
            this.NotifiyListChanged();
        }

        /// <summary>
        /// Dispatches on MessageType. System notices, and a NotiyNewTaskMsg whose TaskId is "-1",
        /// only refresh the list. NotiyNewTaskMsg for a real task uses its own ChangePosition,
        /// while room, chat, vote, leave, kick and cancel messages always move the task to the top.
        /// NewTaskPubed may open a room, and a LocalMessage carrying a NearyByUser updates record
        /// owners. Each handled type increments HandLevel. The method returns null on every path.
        /// </summary>
        public async Task<Dictionary<string, object>> ReceiveMsg(MsgIntent msgIntent)
        {
            int msgType = msgIntent.Msg.MessageType;
            bool needFireNext = true;
            switch (msgType)
            {
                case ((int)MessageTypeConst.NotiyNewTaskMsg):
                    var newTaskNoti = msgIntent.Msg as NotiyNewTaskMsg;
                    if (newTaskNoti != null)
                    {
                        if (newTaskNoti.TaskId == "-1")
                        {
                            ReceiveSysMsg();
                        }
                        else
                        {
                            ReceiveNotiyNewTaskMsg(newTaskNoti.TaskId, newTaskNoti.ChangePosition);
                        }
                    }
                    break;
                case ((int)MessageTypeConst.NewTaskPubed):
                    var newTaskpubedMsg = msgIntent.Msg as NewTaskPubedMessage;
                    // Hands the new task's id to ReceiveNewTaskPubed, which opens the room screen
                    // unless that task is already open there.
                    this.ReceiveNewTaskPubed(newTaskpubedMsg.TaskRoom.TaskId);
                    break;
                case ((int)MessageTypeConst.NewVersionNotification):
                    ReceiveSysMsg();
                    break;
                case ((int)MessageTypeConst.SetUserLevel):
                    ReceiveSysMsg();
                    break;
                case ((int)MessageTypeConst.GoExchangeReword):
                    ReceiveSysMsg();
                    break;
                case ((int)MessageTypeConst.ClearXianJin):
                    ReceiveSysMsg();
                    break;
                case ((int)MessageTypeConst.YanZhengUserId):
                    ReceiveSysMsg();
                    break;
                case ((int)MessageTypeConst.RoomJoin_Msg_Id):
                    ReceiveSysMsg();
                    break;
                case ((int)MessageTypeConst.ShowServerUserReponse):
                    ReceiveSysMsg();
                    break;
                case (int)MessageTypeConst.EntryRoomMsg:
                    var entryRoomMsg = msgIntent.Msg as EntryRoomMessage;
                    this.ReceiveNotiyNewTaskMsg(entryRoomMsg.TaskId, true);
                    break;
                case (int)MessageTypeConst.LeaveRoomMsg:
                    var leaveRoomMsg = msgIntent.Msg as LeaveRoomMessage;
                    this.ReceiveNotiyNewTaskMsg(leaveRoomMsg.TaskId, true);
                    break;
                case (int)MessageTypeConst.RoomSelectMsg:
                    var roomSelectMsg = msgIntent.Msg as RoomSelectMessage;
                    this.ReceiveNotiyNewTaskMsg(roomSelectMsg.TaskId, true);
                    break;
                case (int)MessageTypeConst.RoomStateMsg:
                    var roomStateMsg = msgIntent.Msg as RoomStateMessage;
                    this.ReceiveNotiyNewTaskMsg(roomStateMsg.TaskId, true);
                    break;
                case (int)MessageTypeConst.RemindRoomMsg:
                    var roomRemindMsg = msgIntent.Msg as RemindRoomMessage;
                    this.ReceiveNotiyNewTaskMsg(roomRemindMsg.TaskId, true);
                    break;
                case (int)MessageTypeConst.TextChatMsg:
                    var textChatMsg = msgIntent.Msg as TextChatMessage;
                    this.ReceiveNotiyNewTaskMsg(textChatMsg.TaskId, true);
                    break;
                case (int)MessageTypeConst.PhotoChatMsg:
                    var photoChatMsg = msgIntent.Msg as PhotoChatMessage;
                    this.ReceiveNotiyNewTaskMsg(photoChatMsg.TaskId, true);
                    break;
                case (int)MessageTypeConst.VoiceChatMsg:
                    var voiceChatMsg = msgIntent.Msg as VoiceChatMessage;
                    this.ReceiveNotiyNewTaskMsg(voiceChatMsg.TaskId,true);
                    break;
                case (int)MessageTypeConst.GpsShareChatMsg:
                    var gpsChatMsg = msgIntent.Msg as GpsShareChatMessage;
                    this.ReceiveNotiyNewTaskMsg(gpsChatMsg.TaskId, true);
                    break;
                case (int)MessageTypeConst.VoteMsg:
                    var voteMsg = msgIntent.Msg as VoteMessage;
                    this.ReceiveNotiyNewTaskMsg(voteMsg.TaskId, true);
                    break;
                case (int)MessageTypeConst.UserLeaveApplyMsg:
                    var userLeaveMsg = msgIntent.Msg as UserLeaveApplyMessage;
                    this.ReceiveNotiyNewTaskMsg(userLeaveMsg.TaskId, true);
                    break;
                case (int)MessageTypeConst.UserLeaveApplyResualtMsg:
                    var userLeaveReslaut = msgIntent.Msg as UserLeaveApplyResualtMessage;
                    this.ReceiveNotiyNewTaskMsg(userLeaveReslaut.TaskId, true);
                    break;
                case (int)MessageTypeConst.KickUserApplyMsg:
                    var kickUserMsg = msgIntent.Msg as KickUserApplyMessage;
                    this.ReceiveNotiyNewTaskMsg(kickUserMsg.TaskId, true);
                    break;
                case (int)MessageTypeConst.KickUserApplyResualtMsg:
                    var kickUserReslaut = msgIntent.Msg as KickUserApplyResualtMessage;
                    this.ReceiveNotiyNewTaskMsg(kickUserReslaut.TaskId, true);
                    break;
                case (int)MessageTypeConst.CancelApplyTaskMsg:
                    var cacelTaskMsg = msgIntent.Msg as CancelApplyTaskMessage;
                    this.ReceiveNotiyNewTaskMsg(cacelTaskMsg.TaskId, true);
                    break;
                case (int)MessageTypeConst.CancelApplyTaskResualtMsg:
                    var cacelTaskReslaut = msgIntent.Msg as CancelApplyTaskResualtMessage;
                    this.ReceiveNotiyNewTaskMsg(cacelTaskReslaut.TaskId, true);
                    break;
                case (int)MessageTypeConst.LocalMessageId:
                    // The local message's Data is cast to NearyByUser and passed to
                    // UpdateUserInfo.
                    var localIntent = (msgIntent.Msg as LocalMessage);
                    var localData = localIntent.Data;
                    var user = localData as NearyByUser;
                    UpdateUserInfo(user);
                    break;
                default:
                    return null;
            }
            msgIntent.HandLevel++;
            return null;
        }

        /// <summary>
        /// The room screen is started only when activity_room.NowTaskId differs from this task, so
        /// a room that already shows the task is not opened a second time.
        /// </summary>
        private void ReceiveNewTaskPubed(string taskId)
        {
            if (activity_room.NowTaskId != taskId)
            {
                Intent ir = new Intent(this.Activity, typeof(activity_room));
                ir.PutExtra("taskid", taskId);
                this.StartActivity(ir);
            }
        }

        /// <summary>
        /// Reads the record from UserDb on the calling thread; if there is no record, nothing
        /// changes. The list edit runs on the UI thread and is dropped while the list is still
        /// null. With changePosition, [A,B,C] receiving C becomes [C,A,B], and a new D becomes
        /// [D,A,B,C]. Without it, B in [A,B,C] is replaced at index 1, and a task not in the list
        /// is not added.
        /// </summary>
        private void ReceiveNotiyNewTaskMsg(string taskId, bool changePosition)
        {
            var record = UserDb.GetMyTaskRecord(taskId);
            if (record != null)
            {
                XmRunOnUiThread(() =>
                {
                if (this.list == null)
                {
                    return;
                }
                if (changePosition)
                {
                    if (this.list.Exists(o => o.TaskId == record.TaskId))
                    {
                        // Every copy with the same TaskId is removed first, so the task appears
                        // only once after the insert at index 0.
                        this.list.RemoveAll(o => o.TaskId == record.TaskId);
                    }
                    this.list.Insert(0, record);
                }
                else
                {
                    var ezO = this.list.Where(o => o.TaskId == record.TaskId).FirstOrDefault();
                    if (ezO != null)
                    {
                        var index = this.list.IndexOf(ezO);
                        if (index >= 0)
                        {
                            this.list.RemoveAt(index);
                            this.list.Insert(index, record);
                        }

                    }
                }
                this.NotifiyListChanged();
                });
                
            }
        }

        /// <summary>
        /// Sets Master to the received user on every record whose ObvoNoId matches, and refreshes
        /// the list only when at least one record matched.
        /// </summary>
        private void UpdateUserInfo(NearyByUser user)
        {
            if (this.list == null)
            {
                return;
            }
            var userList = this.list.Where(o => o.ObvoNoId == user.ObvoNoId);
            if (userList.Any())
            {
                foreach (var u in userList)
                {
                    u.Master = user;
                }
                this.NotifiyListChanged();
            }
        }

        public int Priority
        {
            get { return 2; }
        }

        /// <summary>
        /// Unregisters only when RegisterMsg has already stored a token; if registration had not
        /// finished, regId is still Guid.Empty and nothing is removed.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            if (regId != Guid.Empty)
            {
                LocalMsgCenter.Instance.RemoveReceiver(regId);
            }
        }
        /// <summary>
        /// Applies a refresh that NotifiyListChanged deferred while the activity was hidden, then
        /// clears the flag.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            if (this.needNotifyChanged && this.da != null)
            {
                this.da.NotifyDataSetChanged();
                needNotifyChanged = false;
            }
        }
        /// <summary>
        /// Saves the list as JSON under "list"; a null list saves nothing, and a restore then keeps
        /// whatever list the fragment already has.
        /// </summary>
        protected override void OnSaveState(Bundle outState)
        {
            base.OnSaveState(outState);

            if (this.list != null)
            {
                outState.PutString("list", this.list.ToJson());
            }
        }
        /// <summary>
        /// Restores the list when a saved string exists, then rebinds the adapter in either case.
        /// Any exception, including one from BindData, is reported through
        /// ComponentManager.ReportError rather than thrown.
        /// </summary>
        protected override void OnRestoreState(Bundle savedInstanceState)
        {
            base.OnRestoreState(savedInstanceState);
            try
            {
                var str = savedInstanceState.GetString("list");
                if (!string.IsNullOrEmpty(str))
                {
                    this.list = str.ToObject<List<MyTaskRecord>>(true);
                }

                this.BindData();
            }
            catch (Exception ex)
            {
                ComponentManager.ReportError(ex);
            }

        }

        public override string SaveStateKey
        {
            get
            {
                return "msg_fragment";
            }
        }

        /// <summary>
        /// On a worker thread, the preference "DownMyActivityTasks" is read for this user, and
        /// active tasks are downloaded when it is false. A failed download writes false again;
        /// nothing here sets it to true. The list is then loaded from UserDb. After the await,
        /// BindData runs back on the context that called this method.
        /// </summary>
        protected override async void OnFirstTimeLaunched()
        {
            base.OnFirstTimeLaunched();
            await Task.Run(() =>
            {
                bool dr = ComponentManager.PreferenceProviderInstance().GetBool("DownMyActivityTasks", this.XmUserId);
                if (!dr)
                {
                    var v = BusinessManager.HelpTaskServiceInstance().DownMyActivityTasks().GetAwaiter().GetResult();
                    if (v != null && !v.Successed)
                    {
                        ComponentManager.PreferenceProviderInstance().SaveBool("DownMyActivityTasks", false, this.XmUserId);

                    }

                }

                list = UserDb.MyTaskRecordList().GetAwaiter().GetResult();
            });
            BindData();
           
        }

        /// <summary>
        /// Creates a new adapter over the current list on each call, so callers must assign list
        /// first. Handlers are removed before they are added because this can run more than once,
        /// from OnRestoreState and from OnFirstTimeLaunched.
        /// </summary>
        private void BindData()
        {
            this.da = new msg_itemadapter(this.Activity, this.list);
            this.lvmsg.Adapter = this.da;

            this.lvmsg.ItemLongClick -= lvmsg_ItemLongClick; //释放之前的绑定
            this.lvmsg.ItemLongClick += lvmsg_ItemLongClick;
            this.btnpub.Click -= btnpub_Click;
            this.btnpub.Click += btnpub_Click;
        }
    }
}
