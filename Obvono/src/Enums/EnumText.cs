/*
 * Turns relation flags and task states into checks and display text. Has tests whether two flag
 * values share a bit, and the two ToStr methods give a short and a longer Chinese label for each
 * task state.
 */
namespace Obvono.Enums
{
    public static class RelationOptionExtenssion
    {
        public static bool Has(this RelationOption data, RelationOption input)
        {
            // True when any bit is shared: for example 5 (1|4) against 4 gives 4 > 0. An input of
            // zero always gives false.
            return (((int)data) & ((int)input)) > 0;
        }
    }
    public static class EnumText
    {
        public static string ToStr(this ETaskState tastState)
        {
            switch (tastState)
            {
                case ETaskState.Bidding:
                    return "等待中";
                case ETaskState.Running:
                    return "进行中";
                case ETaskState.Finished:
                    return "已完成";
                case ETaskState.Canceled:
                    return "已取消";
                // Any state outside the four cases is shown with the Finished label.
                default:
                    return "已完成"; ;
            }
        }

        public static string ToStr1(this ETaskState tastState)
        {
            switch (tastState)
            {
                case ETaskState.Bidding:
                    return "在等待中";
                case ETaskState.Running:
                    return "已经开始";
                case ETaskState.Finished:
                    return "已经完成";
                case ETaskState.Canceled:
                    return "已经取消";
                // Unknown states fall back to the longer Finished label here too.
                default:
                    return "已经完成"; ;
            }
        }
    }
}
