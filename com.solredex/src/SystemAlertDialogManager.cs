/*
 * Shows a two-button alert dialog built from the dialog_simple_alert layout and relays the button
 * taps as YesClicked and NoClicked events. Callers subscribe to the events, call
 * ShowRecordingDialog with the three texts, and later call CloseDialog; the taps themselves do not
 * close the dialog.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace com.solredex
{
    public class SystemAlertDialogManager
    {
        Dialog mDialog;
        TextView mRemind;
        Button mYes;
        Button mNo;
        Context mContext;

        public event EventHandler<EventArgs> YesClicked;
        public event EventHandler<EventArgs> NoClicked;



        public SystemAlertDialogManager(Context context)
        {
            mContext = context;
        }


        /// <summary>
        /// Builds a fresh Dialog on every call and overwrites mDialog, so CloseDialog only affects
        /// the most recent one.
        /// </summary>
        public void ShowRecordingDialog(string remind, string yes, string no)
        {
            mDialog = new Dialog(mContext,Resource.Style.Theme_audioDialog);
            mDialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
            LayoutInflater inflater = LayoutInflater.From(mContext);
            View view = inflater.Inflate(Resource.Layout.dialog_simple_alert, null);


            mDialog.SetContentView(view);


            mRemind = view.FindViewById<TextView>(Resource.Id.dialog_alert_remind);
            mYes = view.FindViewById<Button>(Resource.Id.dialog_alert_yes);
            mNo = view.FindViewById<Button>(Resource.Id.dialog_alert_no);

            mRemind.Text= remind; 
            mYes.Text = yes; 
            mNo.Text = no;
            mYes.Click += mYes_Click;
            mNo.Click += mNo_Click;


            mDialog.Show();
        }

        void mNo_Click(object sender, EventArgs e)
        {
            // Raised with the stored context as sender, not the button that was tapped.
            if(NoClicked!=null) NoClicked(mContext, e);
        }

        void mYes_Click(object sender, EventArgs e)
        {
            if (YesClicked != null) YesClicked(mContext, e);
        }


        /// <summary>
        /// Must follow ShowRecordingDialog, since mDialog is only assigned there and is set to null
        /// here.
        /// </summary>
        public void CloseDialog()
        {
            mDialog.Dismiss();
            mDialog.Dispose();
            mDialog = null;
        }


    }
}
