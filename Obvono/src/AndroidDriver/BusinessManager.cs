/*
 * Static factory for the shared business services. Every call builds a fresh service object, so
 * two calls never return the same instance, and a caller must keep its own reference to reuse one.
 */
using Obvono.Shared.Business;
using Obvono.Shared.Messages;

namespace Obvono.AndroidDriver
{
    public static class BusinessManager
    {
        public static HelpTaskService HelpTaskServiceInstance()
        {
            return new HelpTaskService();
        }

        public static UserService UserServiceInstance()
        {
            return new UserService();
        }

        public static RoomService RoomServiceInstance()
        {
            return new RoomService();
        }

        public static ChatService ChatServiceInstance()
        {
            return new ChatService();
        }
    }
}
