/*
 * Carries the outcome of an operation as a success flag, an error code and a user-facing message,
 * and ProcessResult<T> adds a payload. The static factories build a new object on every call, and
 * ErrorReuslt without a code sets the code to 1. The instance methods Error and Success instead
 * change the object they are called on and return it for chaining.
 */
namespace Obvono.Core
{
    //打包两个状态
    public class ProcessResult
    {
        /// <summary>
        /// 处理成功与否（系统级提示）
        /// </summary>
        public bool Successed { get; set; }
        /// <summary>
        /// 错误码 默认使用http错误码
        /// </summary>
        public int ErrorCode { get; set; }
        /// <summary>
        /// 错误消息（给前端用户看）
        /// </summary>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// An expression-bodied property, so each read creates a fresh instance that callers may
        /// modify without affecting others.
        /// </summary>
        public static ProcessResult SuccessedReuslt => new ProcessResult { Successed = true };
        public static ProcessResult ErrorReuslt(int errorCode, string errorMessage) => new ProcessResult { Successed = false, ErrorCode = errorCode, ErrorMessage = errorMessage };

        public static ProcessResult ErrorReuslt(string errorMessage) => new ProcessResult { Successed = false, ErrorCode = 1, ErrorMessage = errorMessage };

        /// <summary>
        /// The same failure as the result type a caller expects.
        /// </summary>
        public static T ErrorReuslt<T>(int errorCode, string errorMessage) where T : ProcessResult, new() => new T { Successed = false, ErrorCode = errorCode, ErrorMessage = errorMessage };

    }

    public class ProcessResult<T> : ProcessResult
    {
        public T Data { get; set; }

        /// <summary>
        /// Leaves ErrorCode as it was; the two-argument form sets it.
        /// </summary>
        public ProcessResult<T> Error(string errorMessage)
        {
            Successed = false;
            ErrorMessage = errorMessage;
            return this;
        }

        public ProcessResult<T> Error(int errorCode, string errorMessage)
        {
            Successed = false;
            ErrorCode = errorCode;
            ErrorMessage = errorMessage;
            return this;
        }

        /// <summary>
        /// ErrorCode and ErrorMessage keep any earlier values.
        /// </summary>
        public ProcessResult<T> Success(T data)
        {
            Successed = true;
            Data = data;
            return this;
        }

        /// <summary>
        /// new hides the base members, so calls made through ProcessResult&lt;T&gt; return the
        /// typed result.
        /// </summary>
        public static new ProcessResult<T> SuccessedReuslt() => new ProcessResult<T> { Successed = true };
        public static ProcessResult<T> SuccessedReuslt(T data) => new ProcessResult<T> { Successed = true, Data = data };
        public static new ProcessResult<T> ErrorReuslt(int errorCode, string errorMessage) => new ProcessResult<T> { Successed = false, ErrorCode = errorCode, ErrorMessage = errorMessage };
        public static new ProcessResult<T> ErrorReuslt(string errorMessage) => new ProcessResult<T> { Successed = false, ErrorCode = 1, ErrorMessage = errorMessage };

    }
}
