/*
 * Display record for one transaction. The icon, name, time and amount are strings, and it also
 * carries an AccountCType and a PayType that may be null.
 */
using System.Windows;
using Obvono.Enums;

namespace Obvono.Shared
{
    public class LTransactionItem
    {
        public LTransactionItem() { }

        public string DealIcon { get; set; }

        public string DealName { get; set; }

        public string DealTime { get; set; }

        public string DealAmount { get; set; }

        public AccountCType CType { get; set; }

        public PayType? PayType { get; set; }
    }
}
