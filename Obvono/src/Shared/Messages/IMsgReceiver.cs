using System.Threading.Tasks;
using System.Collections.Generic;

namespace Obvono.Shared.Messages
{
    /// <summary>
    /// 消息接收接口
    /// </summary>
    public interface IMsgReceiver
    {
        /// <summary>
        /// 接收消息
        /// </summary>
        /// <param name="msgIntent"></param>
        /// <returns></returns>
        Task<Dictionary<string, object>> ReceiveMsg(MsgIntent msgIntent);

        /// <summary>
        /// 优先级顺序 0-->n
        /// </summary>
        int Priority { get; }
    }

}
