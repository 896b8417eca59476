/*
 * Pull-down header whose visible height XListView drives through setVisiableHeight and
 * getVisiableHeight, while setState swaps the arrow for the progress bar and picks one of three
 * hint strings. The inflated content is the only child, and the header's own size follows it.
 */
using Android.Content;
using Android.Views;
using Android.Widget;

namespace com.solredex
{
    /// <summary>
    /// Pull-down header of XListView. Its content (layout xlistview_header) starts at height 0;
    /// XListView grows it with the finger and sets the state: 0 normal, 1 ready to refresh on
    /// release, 2 refreshing.
    /// </summary>
    public class XListViewHeader : LinearLayout
    {
        public const int STATE_NORMAL = 0;
        public const int STATE_READY = 1;
        public const int STATE_REFRESHING = 2;

        View mContainer;
        ImageView mArrowImageView;
        ProgressBar mProgressBar;
        TextView mHintTextView;
        int mState = STATE_NORMAL;

        public XListViewHeader(Context context) : base(context)
        {
            mContainer = LayoutInflater.From(context).Inflate(Resource.Layout.xlistview_header, null);
            // The content starts collapsed at height 0, so nothing shows until XListView sets a
            // height.
            AddView(mContainer, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, 0));
            // Bottom gravity keeps the content pinned to the list's top edge as it grows, so it
            // seems to slide down with the finger.
            SetGravity(GravityFlags.Bottom);
            // These lookups find the views inside mContainer because it has just been added as a
            // child.
            mArrowImageView = FindViewById<ImageView>(Resource.Id.xlistview_header_arrow);
            mHintTextView = FindViewById<TextView>(Resource.Id.xlistview_header_hint_textview);
            mProgressBar = FindViewById<ProgressBar>(Resource.Id.xlistview_header_progressbar);
        }

        public void setState(int state)
        {
            // Repeating the current state does nothing. The first call with STATE_NORMAL also
            // returns here, leaving the views as the layout defines them.
            if (state == mState)
                return;
            // The progress bar replaces the arrow only while refreshing.
            mArrowImageView.Visibility = state == STATE_REFRESHING ? ViewStates.Invisible : ViewStates.Visible;
            mProgressBar.Visibility = state == STATE_REFRESHING ? ViewStates.Visible : ViewStates.Invisible;
            switch (state)
            {
                case STATE_NORMAL:
                    mHintTextView.Text = Context.GetString(Resource.String.xlistview_header_hint_normal);
                    break;
                case STATE_READY:
                    mHintTextView.Text = Context.GetString(Resource.String.xlistview_header_hint_ready);
                    break;
                case STATE_REFRESHING:
                    mHintTextView.Text = Context.GetString(Resource.String.xlistview_header_hint_loading);
                    break;
            }
            mState = state;
        }

        public void setVisiableHeight(int height)
        {
            // A negative height, for example from a drag back past the top, is clamped to 0.
            if (height < 0)
                height = 0;
            var lp = mContainer.LayoutParameters;
            lp.Height = height;
            // Assigning LayoutParameters again, not only changing Height, is what makes the view
            // lay itself out with the new height.
            mContainer.LayoutParameters = lp;
        }

        public int getVisiableHeight()
        {
            return mContainer.LayoutParameters.Height;
        }
    }
}
