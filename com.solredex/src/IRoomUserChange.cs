/*
 * Async callbacks for when a user is selected or deselected, or removed from the task group.
 */
using System.Threading.Tasks;
using Obvono.Shared;

namespace com.solredex
{
    public interface IRoomUserChange
    {
        Task<bool> OnSelectUser(long xmUserId, bool isSelected);

        /// <summary>
        /// 你被移除了这个任务群
        /// </summary>
        Task OnRemoveUser(long xmUserId);
    }
}
