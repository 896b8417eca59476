/*
 * Renders a message as its MessageType, a semicolon and its JSON from ToJson, or an empty string
 * for null.
 */
using System.Linq;
using Obvono.Messages;

namespace Obvono.Core
{
    public static class MessageExtenssion
    {
        public static string GetString(this MessageBase data)
        {
            if (data == null) return string.Empty;
            return string.Concat(data.MessageType, ";", data.ToJson());
        }
    }
}
