namespace Obvono.Enums
{
    /// <summary>
    /// Only one member, HelpTask, with implicit value 0.
    /// </summary>
    public enum AppealType
    {
        /// <summary>
        /// 帮我申述
        /// </summary>
        HelpTask,

    }
}
