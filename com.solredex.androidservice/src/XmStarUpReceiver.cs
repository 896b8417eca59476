/*
 * Starts XmTcpTxService in response to system broadcasts, passing an XmStartCmd value in the "cmd"
 * extra. A connectivity change asks for a forced reconnect, but only when the network in the
 * broadcast has the same type as the currently active, connected network. Boot completion always
 * forces a reconnect. Every other filtered action uses CheckAndConnection.
 */
using Android.App;
using Android.Content;
using Android.Net;

namespace com.solredex.androidservice
{
    [IntentFilter(new string[] {
        Android.Content.Intent.ActionBootCompleted,"android.net.conn.CONNECTIVITY_CHANGE", Android.Content.Intent.ActionUserPresent
        ,"android.intent.action.MEDIA_MOUNTED","android.intent.action.ACTION_POWER_CONNECTED","android.intent.action.ACTION_POWER_DISCONNECTED"})]
    [BroadcastReceiver(Name = "com.solredex.starupreceiver")]
    public class XmStarUpReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            var action = intent.Action;
            switch (action)
            {
                case "android.net.conn.CONNECTIVITY_CHANGE":
                    var connectivityManager = (ConnectivityManager)context.GetSystemService(Context.ConnectivityService);
                    // This is the network the broadcast is about. If it is missing, the method
                    // returns without starting the service.
                    NetworkInfo otherNetworkInfo = intent.GetParcelableExtra(ConnectivityManager.ExtraNetworkInfo) as NetworkInfo;
                    if (otherNetworkInfo == null)
                        return;//或只能移动网络和WiFi网络

                    NetworkInfo activeNetworkInfo = connectivityManager.ActiveNetworkInfo;
                    if (null == activeNetworkInfo)
                        return;   //或者没有网络
                    // For example, a broadcast about Wi-Fi while mobile data is the active network
                    // does nothing. A reconnect is requested only when the types match and the
                    // active network is available and connected.
                    if (null != activeNetworkInfo
                        && activeNetworkInfo.IsAvailable
                        && activeNetworkInfo.IsConnected && activeNetworkInfo.Type == otherNetworkInfo.Type)
                    {
                        //发来的和现在的都正常连着方能重连

                        Intent myIntent = new Intent(context, typeof(XmTcpTxService));
                        myIntent.PutExtra("cmd", (int)XmStartCmd.ForceReConnection);
                        context.StartService(myIntent);
                    }
                    break;

                case Android.Content.Intent.ActionBootCompleted:

                    Intent bootIntent = new Intent(context, typeof(XmTcpTxService));
                    bootIntent.PutExtra("cmd", (int)XmStartCmd.ForceReConnection);
                    context.StartService(bootIntent);
                    break;
                // Covers user present, media mounted and power connected or disconnected. These
                // only ask the service to check, not to force a reconnect.
                default:
                    Intent myIntent2 = new Intent(context, typeof(XmTcpTxService));
                    myIntent2.PutExtra("cmd", (int)XmStartCmd.CheckAndConnection);
                    context.StartService(myIntent2);
                    break;
            }
        }
    }
}
