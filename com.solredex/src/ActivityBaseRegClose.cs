/*
 * Activities derived from this one register with the local message center when created and
 * unregister when destroyed; on message type 10001 they close themselves with a Canceled result on
 * the UI thread.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using System;
using System.Collections.Generic;
using Obvono.Shared.Business;
using Obvono.Shared.Messages;
using Obvono.AndroidDriver;
using System.Threading.Tasks;

namespace com.solredex
{
    public class ActivityBaseRegClose : ActivityBase, IMsgReceiver
    {
        Guid regId;
        public ActivityBaseRegClose()
            : base()
        { }
        public ActivityBaseRegClose(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        { }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            regId = LocalMsgCenter.Instance.RegistMsgReceiver(this, RegMessageTypes());
        }

        /// <summary>
        /// Message types to subscribe to; ReceiveMsg acts on no type but 10001, so an override that
        /// leaves it out gives up the close-on-message behaviour.
        /// </summary>
        protected virtual int[] RegMessageTypes()
        {
            return new int[] { 10001 };
        }

        protected override void OnDestroy()
        {
            // Empty when no registration id was obtained, in which case there is nothing to
            // remove.
            if (regId != Guid.Empty)
                LocalMsgCenter.Instance.RemoveReceiver(regId);
            base.OnDestroy();
        }

        public async Task<Dictionary<string, object>> ReceiveMsg(MsgIntent msgIntent)
        {
            Action attackAction = null;
            if (msgIntent.Msg.MessageType == 10001)
            {
                attackAction = () => { XmFinish(false); };
                XmRunOnUiThread(attackAction);
            }
            // Returns null in every case.
            return null;
        }

        public int Priority
        {
            get
            {
                return 8;
            }
        }
    }
}
