/*
 * Read-only header and body pair. The out keyword makes both type parameters covariant.
 */
namespace Obvono.TcpMessage
{
    /// <summary>
    /// 定义一个用户发送请求的最小包
    /// </summary>
    public interface IRequestInfo<out TRequestHeader, out TRequestBody>
    {
        TRequestHeader Header { get; }
        TRequestBody Body { get; }
    }
}
