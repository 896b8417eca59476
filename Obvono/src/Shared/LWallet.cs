/*
 * Wallet figures stored as ints (balance, week income and expense), plus bank card strings and a
 * flag for whether a card is bound.
 */
using System.Windows;

namespace Obvono.Shared
{
    public class LWallet
    {
        public LWallet() { }

        public int Balance { get; set; }

        public int WeekInCome { get; set; }

        public int WeekExpend { get; set; }

        public string BankName { get; set; }

        public string BankCardType { get; set; }

        public string BankCardNum { get; set; }

        public bool IfBindCard { get; set; }
    }
}
