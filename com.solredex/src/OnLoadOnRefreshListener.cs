/*
 * A no-argument refresh callback, plus an Android scroll listener extended with a per-view
 * scrolling hook.
 */
namespace com.solredex
{
    public interface OnRefreshListener
    {
        void onRefresh();
    }

    public interface OnXScrollListener : Android.Widget.AbsListView.IOnScrollListener
    {
        void onXScrolling(Android.Views.View view);
    }
}
