/*
 * A pull-down header whose inflated content is added at height 0 and pinned to the bottom, so
 * raising the height reveals it from its lower edge; setState swaps the hint text and the spinner.
 */
using Android.Content;
using Android.Views;
using Android.Widget;

namespace com.solredex
{
    /// <summary>
    /// Pull-down header of chat_listview (layout chat_listview_header). It starts at height 0;
    /// chat_listview grows it with the finger and sets the state: 0 normal, 1 ready to load on
    /// release, 2 loading older messages.
    /// </summary>
    public class chat_listview_header : LinearLayout
    {
        View mContainer;
        ProgressBar mProgressBar;
        TextView mHintTextView;
        int mState;

        public chat_listview_header(Context context) : base(context)
        {
            mContainer = LayoutInflater.From(context).Inflate(Resource.Layout.chat_listview_header, null);
            AddView(mContainer, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, 0));
            SetGravity(GravityFlags.Bottom);
            mProgressBar = FindViewById<ProgressBar>(Resource.Id.header_progressbar);
            mHintTextView = FindViewById<TextView>(Resource.Id.header_hint_textview);
        }

        public void setState(int state)
        {
            // Repeated states are skipped; because mState starts at 0, a first setState(0) leaves
            // the layout's own hint text in place.
            if (state == mState)
                return;
            // The spinner shows only while loading, in state 2.
            mProgressBar.Visibility = state == 2 ? ViewStates.Visible : ViewStates.Gone;
            switch (state)
            {
                case 0:
                    mHintTextView.Text = "下拉查看更多消息";
                    break;
                case 1:
                    mHintTextView.Text = "松开查看更多消息";
                    break;
                case 2:
                    mHintTextView.Text = "加载中...";
                    break;
            }
            mState = state;
        }

        public void setVisiableHeight(int height)
        {
            // Negative heights are clamped to 0.
            if (height < 0)
                height = 0;
            var lp = mContainer.LayoutParameters;
            lp.Height = height;
            mContainer.LayoutParameters = lp;
        }

        public int getVisiableHeight()
        {
            // Reads back the height last set on the container, not a measured height.
            return mContainer.LayoutParameters.Height;
        }
    }
}
