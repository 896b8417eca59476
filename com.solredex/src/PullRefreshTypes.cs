/*
 * Shared types: a callback passed the PullRefreshView that triggered it, a
 * normal/dragging/refreshing status, and a PageFrom enum whose explicit values 0 to 5 tag which
 * list a page came from.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Runtime;
using Obvono.Shared;
using Android.Graphics.Drawables;

namespace com.solredex
{
    using Android.Util;
    using Obvono.Core;

    public interface RefreshListener
    {
        void onRefresh(PullRefreshView view);
    }

    public enum Status
    {
        NORMAL,//正常
        DRAGGING,//用户拖拽
        REFRESHING,//刷新
    }


    public enum PageFrom
    {
        NearyBy = 0,//附近的任务
        NearByPeo = 1,//附近的人
        AttentionTask = 2,//关注的推荐的任务
        Friend = 3,//好友
        Attention = 4,//关注的人
        Fans = 5,//粉丝
    }
}
