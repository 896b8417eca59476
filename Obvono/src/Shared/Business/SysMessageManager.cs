using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Obvono.AndroidDriver;
using Obvono.Core.Business;
using Obvono.Core;
using Obvono.Message.HTTP;
using Obvono.Shared.Core;
using Obvono.Shared.HttpRemote;
using Obvono.Shared.LocalDb;
using Obvono.Shared.Messages;
using Obvono.TransModel;
namespace Obvono.Shared.Business
{
    /// <summary>
    /// 聊天管理器
    /// </summary>
    public class SysMessageManager : BusinessBase
    {
    }
}
