/*
 * Holds one weekly deal. Its amount and state are ints, unlike LTransactionItem, which keeps the
 * amount as a string.
 */
using System.Windows;

namespace Obvono.Shared
{
    public class LWeekDeal
    {
        public LWeekDeal() { }
        
        public string DealIcon { get; set; }

        public string DealName { get; set; }

        public int DealAmount { get; set; }

        public string DealTime { get; set; }

        public int DealState { get; set; }

        public string DealImg { get; set; }
        
    }
}
