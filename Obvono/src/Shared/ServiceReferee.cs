using System.Collections.Generic;
using Obvono.TransModel;

namespace Obvono.Shared
{
    /// <summary>
    /// 调度服务的返回
    /// </summary>
    public class ServiceReferees
    {
        /// <summary>
        /// 更新的时间间隔
        /// </summary>
        public int UpdateInterval { get; set; }


        /// <summary>
        /// 最新版本
        /// </summary>
        public int LastVersion { get; set; }

        /// <summary>
        /// 兼容状态 true兼容 false不兼容
        /// </summary>
        public bool Compatible { get; set; }

        /// <summary>
        /// 服务节点的列表
        /// </summary>
        public IList<ServiceReferee> ServiceNodes { get; set; }

        /// <summary>
        /// CDN列表
        /// </summary>
        public IList<CdnReferee> CdnList { get; set; }

        /// <summary>
        /// 服务器的地址
        /// </summary>
        public IList<string> IpList { get; set; }
    }

    /// <summary>
    /// 返回的单个服务的节点
    /// </summary>
    public class ServiceReferee
    {
        /// <summary>
        /// 服务的域名
        /// </summary>
        public string Domain { get; set; }

        /// <summary>
        /// 服务的服务器节点列表
        /// </summary>
        public IList<ServerNode> Nodes { get; set; }
    }

    /// <summary>
    /// One host of a service, with its weight among the other hosts.
    /// </summary>
    public class ServerNode
    {
        /// <summary>
        /// 节点的地址
        /// </summary>
        public string Host { get; set; }

        /// <summary>
        /// 服务的权重
        /// </summary>
        public int Weight { get; set; }
    }

    /// <summary>
    /// A CDN domain and the host addresses it points to.
    /// </summary>
    public class CdnReferee
    {
        /// <summary>
        /// CDN的域名
        /// </summary>
        public string Domain { get; set; }

        /// <summary>
        /// CDN指向的地址列表
        /// </summary>
        public IList<string> Hosts { get; set; }
    }
}
