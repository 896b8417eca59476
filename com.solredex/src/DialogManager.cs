/*
 * Manages the recording popup used by AudioRecorderButton. ShowRecordingDialog builds a fresh
 * dialog and caches its icon, level and label views, and the other methods restyle those views for
 * recording, cancelling, too-short or a new voice level. Each update first checks that a dialog
 * exists and is showing, so calls made before ShowRecordingDialog or after DismissDialog do
 * nothing. DismissDialog drops the reference, so the next popup is inflated again from the layout.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace com.solredex
{
    public class DialogManager
    {
        private Dialog mDialog;

        private ImageView mIcon;
        private ImageView mVoice;
        private TextView mLabel;

        private Context mContext;

        public DialogManager(Context context)
        {
            mContext = context;
        }
        /// <summary>
        /// 显示录音框
        /// </summary>
        public void ShowRecordingDialog()
        {
            // Each call inflates a new dialog and replaces the cached view references; an earlier
            // dialog is not dismissed here.
            mDialog = new Dialog(mContext, Resource.Style.dialog_recorder);
            LayoutInflater inflater = LayoutInflater.From(mContext);
            View view = inflater.Inflate(Resource.Layout.activity_dialog_recorder, null);
            mDialog.SetContentView(view);

            mIcon = mDialog.FindViewById<ImageView>(Resource.Id.recorder_dialog_icon);
            mVoice = mDialog.FindViewById<ImageView>(Resource.Id.recorder_dialog_voice);
            mLabel = mDialog.FindViewById<TextView>(Resource.Id.recorder_dialog_label);

            mDialog.Show();
        }
        /// <summary>
        /// 录音状态，手指按住是手指向上滑动显示的消息状态
        /// </summary>
        public void Recording()
        {
            if (mDialog != null && mDialog.IsShowing)
            {
                mIcon.Visibility = ViewStates.Visible;
                mVoice.Visibility = ViewStates.Visible;
                mLabel.Visibility = ViewStates.Visible;
                mIcon.SetImageResource(Resource.Drawable.recorder);
                mLabel.SetText("手指上滑,取消发送", TextView.BufferType.Normal);
            }
        }
        /// <summary>
        /// 录音取消状态
        /// </summary>
        public void WantToCancel()
        {
            if (mDialog != null && mDialog.IsShowing)
            {
                mIcon.Visibility = ViewStates.Visible;
                // The level view is hidden so only the cancel icon and label remain.
                mVoice.Visibility = ViewStates.Gone;
                mLabel.Visibility = ViewStates.Visible;
                mIcon.SetImageResource(Resource.Drawable.cancel);
                mLabel.SetText("松开手指,取消发送", TextView.BufferType.Normal);
            }
        }
        public void TooShort()
        {
            if (mDialog != null && mDialog.IsShowing)
            {
                mIcon.Visibility = ViewStates.Visible;
                // Same layout as the cancel state, but with the too-short icon and label.
                mVoice.Visibility = ViewStates.Gone;
                mLabel.Visibility = ViewStates.Visible;
                mIcon.SetImageResource(Resource.Drawable.voice_to_short);
                mLabel.SetText("录音时间过短", TextView.BufferType.Normal);
            }
        }
        public void DismissDialog()
        {
            // The reference is cleared only when the dialog was showing.
            if (mDialog != null && mDialog.IsShowing)
            {
                mDialog.Dismiss();
                mDialog = null;
            }
        }
        public void UpdateVoiceLevel(int level)
        {
            if (mDialog != null && mDialog.IsShowing)
            {
                mIcon.Visibility = ViewStates.Visible;
                mLabel.Visibility = ViewStates.Visible;
                mVoice.Visibility = ViewStates.Visible;
                // Picks the drawable by name, "v" plus the level, so level 4 loads v4;
                // GetIdentifier returns 0 when no drawable has that name.
                int resId =mContext.Resources.GetIdentifier("v" + level, "drawable", mContext.PackageName);
                mVoice.SetImageResource(resId);
            }
        }
    }
}
