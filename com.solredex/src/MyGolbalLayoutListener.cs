/*
 * Once the XListView header has been laid out, copies its content height into mHeaderViewHeight,
 * then unregisters so this runs only once.
 */
using Android.Views;

namespace com.solredex
{

    

    public class MyGolbalLayoutListener : Java.Lang.Object, ViewTreeObserver.IOnGlobalLayoutListener
    {
        private XListView lv;

        public MyGolbalLayoutListener(XListView lv)
        {
            this.lv = lv;
        }
        public void OnGlobalLayout() {
            lv.mHeaderViewHeight = lv.mHeaderViewContent.Height;
            lv.mHeaderView.ViewTreeObserver.RemoveGlobalOnLayoutListener(this);
        }
    }
}
