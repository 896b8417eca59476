using Obvono.Enums;

namespace Obvono.Shared.Business
{
    /// <summary>
    /// Task states ChatService writes into MyTaskRecord.TaskState (an ETaskState column).
    /// </summary>
    public enum TaskStatus
    {
        /// <summary>
        /// Cancelled while running: a forced cancel, or a leave or kick that cancels the task.
        /// </summary>
        RequestLeaving = ETaskState.RunningCanceled,

        Finish = ETaskState.Finished,
    }
}
