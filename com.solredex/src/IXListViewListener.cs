/*
 * Single no-argument callback, onRefresh, that signals a refresh request.
 */
namespace com.solredex
{
    public interface IXListViewListener
    {
        void onRefresh();
    }
}
