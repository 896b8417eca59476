/*
 * Runs the owner's side of a task room while helpers gather. OnCreate records the task id in
 * NowTaskId, gives the card adapter this object as its IRoomUserChange, registers for five room
 * message types and starts LoadRoomInfo. That method shows the local record, then asks the server,
 * and moves to the chat or closes unless the task is still bidding. roomInfo is the shared state:
 * BindRoom rebuilds the cards from it and BindState restarts the countdown from it. Card taps and
 * pushed messages both change it through ChooseUser and RemoveUser, which rebind afterwards.
 * OnDestroy releases NowTaskId, stops the timer and unregisters the receiver.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using com.solredex.controls;
using Obvono.AndroidDriver;
using Obvono.Enums;
using Obvono.Messages;
using Obvono.Shared;
using Obvono.Shared.Core;
using Obvono.Shared.Messages;
using ObvoNo.Messages;

namespace com.solredex
{
    /// <summary>
    /// The owner's waiting room of a task: the member cards (owner first, then helpers nearest
    /// first) with select / unselect and kick through IRoomUserChange, the countdown, and the
    /// extend, start and cancel actions. When the task starts the owner moves to the chat.
    /// </summary>
    [Activity(Label = "activity_room", Theme = "@style/Theme.MyHoloLight", LaunchMode = LaunchMode.SingleTask, ScreenOrientation = ScreenOrientation.Portrait)]
    public class activity_room : ActivityBase, IMsgReceiver, IRoomUserChange
    {
        /// <summary>
        /// Task of the room on screen, so msg_fragment does not open it a second time when the
        /// published-task message arrives; null when no room is open.
        /// </summary>
        public static string NowTaskId;

        string _taskId;
        /// <summary>
        /// Room being shown; null until a local record or a bidding server reply has been loaded.
        /// </summary>
        TaskRoom roomInfo;
        /// <summary>
        /// The same list object the adapter was given; BindRoom clears and refills it in place and
        /// then notifies, so it must not be replaced by a new list.
        /// </summary>
        List<UserHolder> _userHolderList = new List<UserHolder>();
        room_peoinfo_itemadapter da;
        GalleryNew gallery;
        ImageButton back, iboperate;
        TextView tvroomname, tvminutes, tvseconds, tvnotice;
        Button btnextend, btnstart, btncancel;
        /// <summary>
        /// Replaced on each BindState; the old timer is cancelled first, so only one countdown
        /// writes to the labels.
        /// </summary>
        EventCountDownTimer timer;
        Guid msgRegId;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.activity_room);
            // The starting intent must carry extras with a taskid string.
            _taskId = Intent.Extras.GetString("taskid");
            // Set before anything loads, so the room counts as open from the start.
            NowTaskId = _taskId;

            back = FindViewById<ImageButton>(Resource.Id.back);
            iboperate = FindViewById<ImageButton>(Resource.Id.iboperate);
            tvroomname = FindViewById<TextView>(Resource.Id.tvroomname);
            tvminutes = FindViewById<TextView>(Resource.Id.tvminutes);
            tvseconds = FindViewById<TextView>(Resource.Id.tvseconds);
            tvnotice = FindViewById<TextView>(Resource.Id.tvnotice);
            gallery = FindViewById<GalleryNew>(Resource.Id.gallery);
            btnextend = FindViewById<Button>(Resource.Id.btnextend);
            btnstart = FindViewById<Button>(Resource.Id.btnstart);
            btncancel = FindViewById<Button>(Resource.Id.btncancel);

            // Passing this as the IRoomUserChange routes the cards' select, unselect and kick
            // actions to OnSelectUser and OnRemoveUser.
            da = new room_peoinfo_itemadapter(this, false, _userHolderList, this);
            gallery.Adapter = da;

            back.Click += (s, e) => Finish();
            iboperate.Click += iboperate_Click;
            btnextend.Click += btnextend_Click;
            btnstart.Click += btnstart_Click;
            btncancel.Click += btncancel_Click;
            // ReceiveMsg gets these five types for every task and filters by _taskId itself.
            msgRegId = LocalMsgCenter.Instance.RegistMsgReceiver(this, (int)XmMessageType.ENTRY_ROOM, (int)XmMessageType.LEAVE_ROOM, (int)XmMessageType.ROOM_STATE_CHANGE, (int)XmMessageType.ROOM_SELECT_CHANGE, (int)XmMessageType.REMIND_ROOM);

            LoadRoomInfo();
        }

        /// <summary>
        /// The cached room is shown first, then the server copy replaces it.
        /// </summary>
        async void LoadRoomInfo()
        {
            long xmUserId = this.XmUserId;
            var record = await Task.Run(() =>
            {
                // The unread counter for this task is reset together with the record read, both
                // off the UI thread.
                ComponentManager.PreferenceProviderInstance().ClearTaskMsgCount(_taskId, xmUserId);
                return UserDb.GetMyTaskRecord(_taskId, true, true, false);
            });
            // The screen may have been closed during the await; in that case no views are touched.
            if (_isDestroyed)
                return;
            if (record != null)
            {
                roomInfo = record.ToTaskRoom();
                ShowNotifyMsg(record.LatestMsg);
                BindRoom();
                BindState();
            }
            // Called whether or not a record was found; with no record the screen stays empty
            // until this reply arrives.
            LoadRoomInfoFromServer();
        }

        async void LoadRoomInfoFromServer()
        {
            var rst = await Task.Run(() => BusinessManager.RoomServiceInstance().RoomDetail(_taskId));
            if (_isDestroyed)
                return;
            if (!rst.Successed)
            {
                // Any failure shows the server's HTML message, or a default text when there is
                // none, and closes the room.
                Toast.MakeText(this, Html.FromHtml(rst.ErrorMessage ?? "稍候重试"), ToastLength.Short).Show();
                Finish();
                return;
            }
            // Only a task still in Bidding keeps this screen: Running moves to the chat and any
            // other state closes it.
            if (rst.Data.TaskState == ETaskState.Running)
            {
                OpenChat();
                return;
            }
            if (rst.Data.TaskState != ETaskState.Bidding)
            {
                Finish();
                return;
            }
            roomInfo = rst.Data;
            // Normalized to an empty list so later selection changes have a list to edit.
            if (roomInfo.SelectedUsers == null)
            {
                roomInfo.SelectedUsers = new List<long>();
            }
            BindRoom();
            BindState();
        }

        /// <summary>
        /// Rebuilds the cards from roomInfo.
        /// </summary>
        void BindRoom()
        {
            // Without a master there is no first card to build, so the cards are left as they
            // were.
            if (roomInfo == null || roomInfo.Master == null)
                return;
            tvroomname.Text = roomInfo.Master.NickName + "/" + roomInfo.ClassifyStr + "/" + (roomInfo.HelperNum == HelperNum.Single ? "单人" : "多人");
            _userHolderList.Clear();
            // The owner card always comes first, marked IsMaster and never selected.
            _userHolderList.Add(new UserHolder(null, null, null, null, 0, 0) { IsMaster = true, Info = LRoomUserProfile.FromUserInfo(roomInfo.Master) });
            if (roomInfo.Users != null)
            {
                // Helpers are ordered by Distance, nearest first: distances 3, 0.5 and 1 appear as
                // 0.5, 1, 3. Each card's IsSelected comes from SelectedUsers, matched by ObvoNoId.
                foreach (var user in roomInfo.Users.OrderBy(o => o.Distance))
                {
                    var holder = new UserHolder(null, null, null, null, 0, 0) { Info = LRoomUserProfile.FromUserInfo(user) };
                    holder.IsSelected = roomInfo.SelectedUsers != null && roomInfo.SelectedUsers.Contains(user.ObvoNoId);
                    _userHolderList.Add(holder);
                }
            }
            da.NotifyDataSetChanged();
        }

        /// <summary>
        /// Restarts the countdown from roomInfo.RemainTime (seconds) when the room is loaded or
        /// its wait time changes.
        /// </summary>
        void BindState()
        {
            if (timer != null)
            {
                timer.Cancel();
                timer = null;
            }
            // RemainTime is taken as seconds: 125 starts a 125000 ms countdown that ticks every
            // 1000 ms.
            var totalseconds = Convert.ToInt64(roomInfo.RemainTime);
            if (totalseconds > 0)
            {
                timer = new EventCountDownTimer(totalseconds * 1000, 1000);
                timer.OnTicked += timer_OnTicked;
                timer.Start();
            }
            else
            {
                // A zero or negative remaining time shows 0 and 0 and leaves no timer running.
                tvminutes.Text = "0";
                tvseconds.Text = "0";
            }
        }

        void timer_OnTicked(object sender, long e)
        {
            XmRunOnUiThread(() =>
            {
                // The tick value is used as milliseconds left: 125000 shows 2 minutes and 5
                // seconds.
                tvminutes.Text = ((e / 1000) / 60).ToString();
                tvseconds.Text = ((e / 1000) % 60).ToString();
            });
        }

        void ShowNotifyMsg(string msg)
        {
            // The notice is HTML; a null message clears it.
            tvnotice.SetText(Html.FromHtml(msg ?? ""), TextView.BufferType.Spannable);
        }

        #region IRoomUserChange

        /// <summary>
        /// A null reply from the room service means success, and any string is its error text,
        /// shown as a toast. The caller gets false on failure, and roomInfo changes only after the
        /// server has accepted the change.
        /// </summary>
        public async Task<bool> OnSelectUser(long xmUserId, bool isSelected)
        {
            var roomService = BusinessManager.RoomServiceInstance();
            string rst = await Task.Run(() => isSelected ? roomService.SelectUser(_taskId, xmUserId) : roomService.UnSelectUser(_taskId, xmUserId));
            if (rst != null)
            {
                Toast.MakeText(this, Html.FromHtml(rst), ToastLength.Short).Show();
                return false;
            }
            ChooseUser(xmUserId, isSelected);
            return true;
        }

        public async Task OnRemoveUser(long xmUserId)
        {
            // Same convention as OnSelectUser: only a null reply removes the user locally.
            string rst = await Task.Run(() => BusinessManager.RoomServiceInstance().KickOutFromRoom(_taskId, xmUserId));
            if (rst != null)
            {
                Toast.MakeText(this, Html.FromHtml(rst), ToastLength.Short).Show();
                return;
            }
            RemoveUser(xmUserId);
        }

        #endregion

        /// <summary>
        /// A single-helper task keeps at most one selected user. The selection is also stored
        /// locally, so the next cached load shows it.
        /// </summary>
        void ChooseUser(long xmUserId, bool isSelected)
        {
            if (roomInfo == null)
                return;
            if (roomInfo.SelectedUsers == null)
            {
                roomInfo.SelectedUsers = new List<long>();
            }
            if (isSelected)
            {
                // With a single helper, selecting 7 while {5} is selected leaves {7}; with several
                // helpers it gives {5, 7}, and selecting 7 again adds no duplicate. Unselecting an
                // id that is not in the list changes nothing.
                if (roomInfo.HelperNum == HelperNum.Single)
                {
                    roomInfo.SelectedUsers.Clear();
                }
                if (!roomInfo.SelectedUsers.Contains(xmUserId))
                {
                    roomInfo.SelectedUsers.Add(xmUserId);
                }
            }
            else
            {
                roomInfo.SelectedUsers.Remove(xmUserId);
            }
            // The new selection is written to the local task record on the calling thread before
            // the cards are rebuilt.
            UserDb.UpdateTaskSelectUsers(_taskId, roomInfo.SelectedUsers);
            BindRoom();
        }

        /// <summary>
        /// Drops the user from both Users and SelectedUsers, so a kicked or departed helper is
        /// neither shown nor sent to StartTask; an unknown id only causes a rebind.
        /// </summary>
        void RemoveUser(long xmUserId)
        {
            if (roomInfo == null || roomInfo.Users == null)
                return;
            var user = roomInfo.Users.FirstOrDefault(o => o.ObvoNoId == xmUserId);
            if (user != null)
            {
                roomInfo.Users.Remove(user);
            }
            if (roomInfo.SelectedUsers != null)
            {
                roomInfo.SelectedUsers.Remove(xmUserId);
            }
            BindRoom();
        }

        void iboperate_Click(object sender, EventArgs e)
        {
            // The detail screen always gets taskid, and gets the owner's nickname and head image
            // only once the room is loaded.
            var intent = new Intent(this, typeof(task_detail));
            var extras = new Bundle();
            if (roomInfo != null && roomInfo.Master != null)
            {
                extras.PutString("nickname", roomInfo.Master.NickName);
                extras.PutString("headimg", roomInfo.Master.HeadImg);
            }
            extras.PutString("taskid", _taskId);
            intent.PutExtras(extras);
            StartActivity(intent);
        }

        async void btnextend_Click(object sender, EventArgs e)
        {
            // After a successful extension the room is fetched again, so the new RemainTime
            // restarts the countdown through BindState.
            ShowLoading("提交中", false);
            var rst = await Task.Run(() => BusinessManager.RoomServiceInstance().ExtendRoomWaitTime(_taskId));
            HideLoading();
            if (rst.Successed)
            {
                Toast.MakeText(this, "等待时间已延长", ToastLength.Short).Show();
                LoadRoomInfoFromServer();
            }
            else
            {
                Toast.MakeText(this, Html.FromHtml(rst.ErrorMessage ?? "延长失败"), ToastLength.Short).Show();
            }
        }

        async void btnstart_Click(object sender, EventArgs e)
        {
            // At least one helper must be selected before the server is asked to start.
            if (roomInfo == null || roomInfo.SelectedUsers == null || roomInfo.SelectedUsers.Count == 0)
            {
                Toast.MakeText(this, "请先选择帮你的人", ToastLength.Short).Show();
                return;
            }
            ShowLoading("提交中", false);
            // The background call gets a copy, so selection changes that arrive from messages
            // meanwhile do not alter the list being sent.
            var selected = roomInfo.SelectedUsers.ToList();
            string rst = await Task.Run(() => BusinessManager.RoomServiceInstance().StartTask(_taskId, selected));
            HideLoading();
            // A null reply means the task started, and the owner goes to the chat.
            if (rst == null)
            {
                OpenChat();
            }
            else
            {
                Toast.MakeText(this, Html.FromHtml(rst), ToastLength.Short).Show();
            }
        }

        void btncancel_Click(object sender, EventArgs e)
        {
            var tips = new SystemAlertDialogManager(this);
            tips.ShowRecordingDialog("要撤销这个任务吗？", "撤销", "取消");
            // Only the confirm button cancels: a null reply means the task was cancelled and the
            // room closes, and any string is shown as the error.
            tips.YesClicked += async (a, b) =>
            {
                tips.CloseDialog();
                string rst = await Task.Run(() => BusinessManager.RoomServiceInstance().CancelTask(_taskId));
                if (rst == null)
                {
                    Toast.MakeText(this, "任务已撤销", ToastLength.Short).Show();
                    Finish();
                }
                else
                {
                    Toast.MakeText(this, Html.FromHtml(rst), ToastLength.Short).Show();
                }
            };
            tips.NoClicked += (a, b) =>
            {
                tips.CloseDialog();
            };
        }

        void OpenChat()
        {
            // The chat replaces this screen; Finish removes the room from the back stack, so
            // leaving the chat does not return here.
            var intent = new Intent(this, typeof(activity_chat));
            intent.PutExtra("taskid", _taskId);
            StartActivity(intent);
            Finish();
        }

        public async Task<Dictionary<string, object>> ReceiveMsg(MsgIntent msgIntent)
        {
            // Anything other than a room message for this task returns null without touching
            // Handled.
            var msg = msgIntent.Msg as RoomMessage;
            if (msg == null || msg.TaskId != _taskId)
            {
                return null;
            }
            XmRunOnUiThread(() =>
            {
                ShowNotifyMsg(msg.NotiMsg);
                switch (msg.MessageType)
                {
                    case (int)XmMessageType.ENTRY_ROOM:
                        // A user already in the list is ignored, so a repeated entry message adds
                        // no second card. The newcomer's distance is computed from the owner's
                        // location, which places it in BindRoom's nearest-first order.
                        var entryUser = (msg as EntryRoomMessage).EntryUser;
                        if (roomInfo != null && roomInfo.Users != null && !roomInfo.Users.Any(o => o.ObvoNoId == entryUser.ObvoNoId))
                        {
                            entryUser.Distance = GeoHelper.GetDistance(roomInfo.Master.Location, entryUser.Location);
                            entryUser.DistanceStr = GeoHelper.GetDistanceStr(roomInfo.Master.Location, entryUser.Location);
                            roomInfo.Users.Add(entryUser);
                            BindRoom();
                        }
                        break;
                    case (int)XmMessageType.LEAVE_ROOM:
                        RemoveUser((msg as LeaveRoomMessage).LeaveUserId);
                        break;
                    case (int)XmMessageType.ROOM_SELECT_CHANGE:
                        var select = msg as RoomSelectMessage;
                        // A pushed selection goes through the same ChooseUser as a local one, so
                        // the single-helper rule and the local save apply to it too.
                        ChooseUser(select.TargetUserId, select.IsSelected);
                        break;
                    case (int)XmMessageType.ROOM_STATE_CHANGE:
                        var state = msg as RoomStateMessage;
                        // Running opens the chat; Bidding brings new start and remaining times, as
                        // after an extension, and restarts the countdown; any other state shows
                        // the notice and closes.
                        if (state.ToState == ETaskState.Running)
                        {
                            OpenChat();
                        }
                        else if (state.ToState == ETaskState.Bidding)
                        {
                            if (roomInfo != null)
                            {
                                roomInfo.StartTime = state.StartTime;
                                roomInfo.RemainTime = state.RemainTime;
                                BindState();
                            }
                        }
                        else
                        {
                            Toast.MakeText(this, Html.FromHtml(msg.NotiMsg ?? ""), ToastLength.Short).Show();
                            Finish();
                        }
                        break;
                    case (int)XmMessageType.REMIND_ROOM:
                        NotifyInCome(false, true);
                        break;
                }
            });
            // The message counts as handled only while the room is on screen.
            if (ActivityIsVisiable)
            {
                msgIntent.Handled = true;
                msgIntent.HandLevel = msgIntent.HandLevel + 1;
            }
            // The task's unread count is reset for every matching message, whether or not the
            // screen is visible.
            ComponentManager.PreferenceProviderInstance().ClearTaskMsgCount(_taskId, this.XmUserId);
            // The return value is always null; only Handled and HandLevel report the handling.
            return null;
        }

        public int Priority
        {
            get { return 1; }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // NowTaskId is cleared only if it still names this task, so an id set by another room
            // screen is kept.
            if (NowTaskId == _taskId)
            {
                NowTaskId = null;
            }
            if (timer != null)
            {
                timer.Cancel();
            }
            LocalMsgCenter.Instance.RemoveReceiver(msgRegId);
        }
    }
}
