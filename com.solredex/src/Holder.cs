/*
 * Declares plain data holders for chat and room screens; they carry no logic of their own, only
 * fields that other code fills in and reads. Most chat-row holders come in _Me and _Other pairs.
 * Every _Me holder has a ProgressBar and a resending ImageView, while every _Other holder has a
 * name TextView instead. Every row holder, including the system one, has a layoutbottomc layout.
 * Apart from ChoosedUserHolder and ReSendEventArgs, each class derives from Java.Lang.Object, so
 * an instance can be handed to Android APIs that take a Java object.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.View;
using com.solredex.androidservice;
using ObvoNo.Messages;
using Android.Graphics;
using Java.Lang;
using SQLite;
using Obvono.Shared.LocalDb;
using Java.IO;
namespace com.solredex
{
    //以下：房间选择头像页面的holder
    public class ChoosedUserHolder {

        public bool IsMaster { get; set; }

        public Obvono.Shared.LRoomUserProfile Info { get; set; }

        public ImageView Head { get; set; }

        public bool IsLike{ get; set; }

        /// <summary>
        /// Only the avatar view is set at construction. IsMaster and IsLike start false and Info
        /// starts null until they are assigned.
        /// </summary>
        public ChoosedUserHolder(ImageView head)
        {
            Head = head;
        }

    }

    /// <summary>
    /// Bundles the values of one vote entry with a parent ViewGroup in public fields.
    /// </summary>
    public class VoteParameter:Java.Lang.Object
    {
        /// <summary>
        /// No field has an initializer, so a new instance holds null references and strings, zero
        /// numbers and false flags until each field is set.
        /// </summary>
        public Android.Views.ViewGroup parent;
        public int type;
        public string voteId;
        public bool isMe;
        public VoteResualt voteresult;
        public string votePeo;
        public bool isnanswered;
        public bool isforce;
        public string title;
        public string desmsg;
        public int votenum;
        public string reason;

    }
    #region 撤销界面

    /// <summary>
    /// Unlike CancelHolder_Other, this side keeps a TransState and a ProgressBar, so the row can
    /// reflect the send state.
    /// </summary>
    public class CancelHolder_Me : Java.Lang.Object
    {
        public TransState transtate;   //发送消息状态

        public string headImageUrl;
        public TextView ontime;   //消息发送的时间
        public ImageView resending;   //撤销消息状态：正在发送
        public LinearLayout layoutcancel;
        public TextView title;
        public TextView context;
        public ImageView headimg;
        public ProgressBar progress;   //消息发送状态  发送中
        public TextView bottom;
        public LinearLayout layoutbottomc;
    }

    /// <summary>
    /// Has no send-state fields; tvname and ivmark take their place.
    /// </summary>
    public class CancelHolder_Other : Java.Lang.Object
    {
        public string headImageUrl;
        public TextView ontime;   //消息发送的时间
        public LinearLayout layoutcancel;
        public TextView title;
        public TextView context;
        public ImageView headimg;
        public TextView tvname;
        public TextView bottom;
        public ImageView ivmark;
        public LinearLayout layoutbottomc;
    }

    #endregion

    #region 结束聊天界面Holder

    /// <summary>
    /// Its text field is named content, while FinishChatHolder_Other calls the same role context,
    /// so code that fills both must use each name as it stands.
    /// </summary>
    public class FinishChatHolder_Me : Java.Lang.Object
    {
        public TextView ontime; //消息发送时间
        public TextView title;
        public TextView content;
        public ProgressBar progress; //消息发送状态 转圈圈
        public ImageView resending;  //消息发送状态  转圈圈后的状态
        public ImageView redpackets;
        public ImageView headimg;
        public string headimgurl;
        public LinearLayout layoutchatbg;
        public TextView bottom;
        public LinearLayout layoutbottomc;
    }

    /// <summary>
    /// Shares the redpackets image view with FinishChatHolder_Me and adds the name view and the
    /// ivmark image.
    /// </summary>
    public class FinishChatHolder_Other : Java.Lang.Object
    {
        public TextView ontime;
        public TextView title;
        public TextView context;
        public ImageView headimg;
        public string headimgurl;
        public ImageView redpackets;
        public TextView nikcname;
        public ImageView ivmark;
        public LinearLayout layoutchatbg;
        public TextView bottom;
        public LinearLayout layoutbottomc;
    }

    public class FinishChatParameter : Java.Lang.Object    //结束聊天时的参数
    {
        /// <summary>
        /// The only field; it is null until it is assigned.
        /// </summary>
        public string taskId;
    }


    #endregion


    #region 离开聊天界面Holder（离开聊天界面只能在别人的聊天组内，没有发起人自己的）
    /// <summary>
    /// Uses leavechatbg as the background layout, as LeaveChatHolder_Other does, rather than a
    /// layoutchatbg field.
    /// </summary>
    public class LeaveChatHolder_Me : Java.Lang.Object
    {
        public TextView title;
        public TextView content;
        public ImageView headimg;
        public string headimageurl;
        public TextView ontime;  //消息发送时间
        public ProgressBar progress;
        public ImageView resending;
        public LinearLayout leavechatbg;
        public TextView bottom;
        public LinearLayout layoutbottomc;
    }

    /// <summary>
    /// Has no progress or resending views; tvnickname is its name view.
    /// </summary>
    public class LeaveChatHolder_Other : Java.Lang.Object
    {
        public TextView title;
        public TextView content;
        public ImageView headimg;
        public string headimageurl;
        public TextView ontime;
        public TextView tvnickname;
        public LinearLayout leavechatbg;
        public TextView bottom;
        public LinearLayout layoutbottomc;
    }
    #endregion



    #region 文本聊天界面Holder

    /// <summary>
    /// Unlike the other _Other holders, this one also has a ProgressBar. crown and circleroomer
    /// appear only in the text, photo and voice _Other holders.
    /// </summary>
    public class TextChatViewHolder_Other : Java.Lang.Object
    {
        public string ImageUrl;
        public TextView name;
        public ImageView image;
        public TextView txt;
        public ProgressBar progress;
        public TextView ontime;
        public ImageView crown;
        public LinearLayout circleroomer;
        public LinearLayout layoutbottomc;
    }

    /// <summary>
    /// Its send-state field is spelled transstate, while every other holder uses transtate.
    /// </summary>
    public class TextChatViewHolder_Me : Java.Lang.Object
    {
        public string ImageUrl;
        public ImageView image;
        public TextView txt;
        public ProgressBar progress;
        public TextView ontime;   //消息发送的时间
        public ImageView resending;  //消息发送状态
        public TransState transstate;   //发送消息状态
        public LinearLayout layoutbottomc;
    }
    #endregion
    
    #region 图片聊天界面Holder

    /// <summary>
    /// Keeps the avatar URL and the sent-image URL as strings next to their ImageViews, and also
    /// carries a TransState even though it is the _Other side.
    /// </summary>
    public class PhotoChatViewHolder_Other : Java.Lang.Object
    {
        public TransState transtate;

        public string headImageUrl;
        public string sendimgurl;
        public ImageView headimage;
        public ImageView sendimage;
        public TextView nickname;
        public TextView recivedtime;
        public LinearLayout layoutsendimg;
        public TextView ontime;   //消息发送时间
        public ImageView crown;
        public LinearLayout circleroomer;
        public LinearLayout layoutbottomc;
    }

    /// <summary>
    /// Has both a sendtime and an ontime TextView, so code that shows a time must pick the intended
    /// one.
    /// </summary>
    public class PhotoChatViewHolder_Me : Java.Lang.Object
    {
        public TransState transtate;

        public string headImageUrl;
        public string sendImageUrl;
        public ImageView headimg;
        public ImageView sendimage;
        public TextView sendtime;
        public ProgressBar progress;  //消息发送的ProgressBar
        public ImageView resending;
        public LinearLayout layoutsendimg;
        public TextView ontime; //消息发送时间
        public LinearLayout layoutbottomc;
    }
    #endregion

    #region 语音聊天界面Holder

    public class VoiceChatViewHolder_Other : Java.Lang.Object
    {
        /// <summary>
        /// The only field here with an initial value, so every new holder starts with isPlay false.
        /// </summary>
        public bool isPlay=false;
        public TransState transtate;

        public string headImgeUrl;
        public string sendImageUrl;
        public ImageView headimg;
        public TextView nickname;
        public TextView recordertime;
        public ImageView voiceimg;
        public ImageView ivmark;
        public TextView ontime;  //消息发送的时间
        public LinearLayout voicelayout;
        public ImageView crown;
        public LinearLayout circleroomer;
        public LinearLayout layoutbottomc;
    }

    /// <summary>
    /// Mirrors VoiceChatViewHolder_Other without the name, mark, crown and circleroomer views. It
    /// adds the progress and resending views for the send state.
    /// </summary>
    public class VoiceChatViewHolder_Me : Java.Lang.Object
    {
        public TransState transtate;

        public string headImageUrl;
        public ImageView headimg;
        public ImageView voiceimg;
        public TextView recordertime;
        public ProgressBar progress;
        public ImageView resending;
        public TextView ontime;
        public LinearLayout voicelayout;
        public LinearLayout layoutbottomc;
    }
    #endregion

    #region 系统消息Holder

    /// <summary>
    /// The smallest row holder: one text view plus the layoutbottomc layout that every row holder
    /// has.
    /// </summary>
    public class SysChatViewHolder : Java.Lang.Object
    {
        public TextView tvsysmsg;
        public LinearLayout layoutbottomc;
    }

    #endregion

    #region 踢出界面Holder

    public class KitoutChatViewHolder_Me : Java.Lang.Object
    {
        public TransState transtate;   //发送消息状态
        public string headImageUrl;
        public TextView ontime;   //消息发送的时间
        public ImageView resending;   //踢出消息状态  正在发送
        public LinearLayout layoutkitout;
        public TextView title;
        public TextView context;
        public ImageView headimg;
        public ProgressBar progress;   //消息发送状态  转圈圈
        public TextView bottom;
        public LinearLayout layoutbottomc;
    }

    /// <summary>
    /// Unlike most _Other holders, this one carries a resending view and a TransState, but it has
    /// no ProgressBar.
    /// </summary>
    public class KitoutChatViewHolder_Other : Java.Lang.Object
    {
        public string headImageUrl;
        public TextView ontime;   //消息发送的时间
        public ImageView resending;   //消息发送状态  转圈圈后的状态
        public LinearLayout layoutkitout;
        public TextView title;
        public TextView context;
        public ImageView headimg;
        public TransState transtate;
        public TextView tvname;
        public TextView bottom;
        public ImageView ivmark;
        public LinearLayout layoutbottomc;
    }
    #endregion



    /// <summary>
    /// Holds the same two values as ReSendEventArgs, but as a Java.Lang.Object, so it can be passed
    /// to Android APIs rather than raised through a C# event.
    /// </summary>
    public class ReSendParameter:Java.Lang.Object
    {
       public bool issend;
       public long msgid;
    }

    public class ReSendEventArgs:EventArgs
    {
        public bool IsSend;
        public long MsgId;
        /// <summary>
        /// Copies both arguments unchanged. msgid is not checked, so any long, including zero or a
        /// negative value, is accepted.
        /// </summary>
        public ReSendEventArgs(bool issend, long msgid)
        {
            IsSend = issend;
            MsgId = msgid;
        }
    }

    /// <summary>
    /// Holds only an image URL, which is null until it is set.
    /// </summary>
    public class ImageListHolder : Java.Lang.Object
    {
        public string url;
    }
}
