/*
 * Runs the wallet, top-up and withdrawal screens end to end. Each test signs a user in on the
 * host, credits cents through the server state, opens the wallet and taps and types through the
 * Screen helpers. Amounts typed on screen are whole currency units, while balances are cents: a
 * top-up of "5" on 100 cents must leave 600. Payment outcomes are preset before the submit tap
 * through PayTask.NextResult or WXAPIFactory.NextPayResult. Expected toasts are compared against
 * the whole Device.Toasts list, in order, so each rejected submit must add exactly one toast.
 */
using System.Linq;
using Android.Host;
using Android.Widget;
using com.solredex;
using Com.Alipay.Sdk.App;
using Com.Tencent.MM.Sdk.Constants;
using Com.Tencent.MM.Sdk.Openapi;
using Obvono.Core;
using Xunit;
using static Obvono.Tests.Jobs.MineJobsTests;
using static Obvono.Tests.Jobs.Screen;

namespace Obvono.Tests.Jobs
{
    /// <summary>Wallet, top-up, withdrawal.</summary>
    [Collection("Device")]
    public class WalletJobsTests
    {
        /// <summary>
        /// Resets the device, signs the phone in, credits the given cents and reaches the wallet
        /// through the pocket entry on tab 3 of MainActivity. It waits until the balance text
        /// appears and returns the server user, so callers can check its Balance later.
        /// </summary>
        static Server.SUser OpenWallet(string phone, int cents)
        {
            Device.Reset();
            var me = AppHost.SignIn(phone);
            AppHost.State.GiveBalance(me.Id, cents);
            Device.Start(typeof(MainActivity));
            Tap(Tab(3).FindViewById(Resource.Id.layoutpocket));
            Assert.True(Shows<mywallet>("\"" + cents.ToMoneyStr() + "\""), Device.Dump());
            return me;
        }

        [Fact]
        public void Wallet_shows_balance_and_history()
        {
            OpenWallet("13830002501", 12345);
            // The GiveBalance credit is expected to show up as a history row with this text.
            Assert.True(Shows<mywallet>("系统调整"), Device.Dump());
        }

        [Fact]
        public void Load_more_tapped_twice_adds_the_next_page_once()
        {
            Device.Reset();
            var me = AppHost.SignIn("13830002502");
            // 45 credits of 100 cents make 45 history rows. With 20-row pages that is 20, then 40,
            // with 5 left over, so a third page is still there to load if the double tap wrongly
            // fetched twice.
            for (int i = 0; i < 45; i++)
                AppHost.State.GiveBalance(me.Id, 100);
            Device.Start(typeof(mywallet));
            var list = View<ListView>(Resource.Id.lvallrecord);
            // Reads the adapter count on the UI thread and counts a missing adapter as 0 rows,
            // since the list has none until the first page arrives.
            System.Func<int> rows = () => Device.Run(() => list.Adapter == null ? 0 : list.Adapter.Count);
            Assert.True(Device.WaitFor(() => rows() > 0), Device.Dump());
            int first = rows();
            // Both clicks run in one UI-thread callback, so the second lands before any completion
            // of the first load can run on that thread.
            Device.Run(() =>
            {
                var load = list.FindViewById(Resource.Id.layout_load);
                load.PerformClick();
                load.PerformClick();
            });
            Assert.True(Device.WaitFor(() => rows() >= first + 20), Device.Dump());
            // WaitFor returning false after 1500 means the count never went past first + 20 in
            // that time, so the second tap added no page.
            Assert.False(Device.WaitFor(() => rows() > first + 20, 1500), Device.Dump());
        }

        [Fact]
        public void Top_up_with_Alipay_and_WeChat()
        {
            var me = OpenWallet("13830002601", 100);
            Tap(Resource.Id.imgbtnrecharge);
            Assert.True(Device.WaitFor(() => Device.Current is activity_recharge), Device.Dump());
            Type(Resource.Id.charge_money, "5");
            // Preset Alipay result; the wait for the success screen below shows the app treats it
            // as paid.
            PayTask.NextResult = "resultStatus={9000};memo={};result={}";
            Tap(Resource.Id.charge_submit);
            Assert.True(Device.WaitFor(() => Device.Current is activity_withdrawals_ok), Device.Dump());
            Assert.Equal(600, me.Balance);
            // Finishing the success screen returns to the wallet, which must now show 600 cents.
            Tap(Resource.Id.btnfinish);
            Assert.True(Shows<mywallet>("\"" + 600.ToMoneyStr() + "\""), Device.Dump());

            Tap(Resource.Id.imgbtnrecharge);
            Assert.True(Device.WaitFor(() => Device.Current is activity_recharge), Device.Dump());
            // No pay way was chosen for the first top-up, which went through PayTask; here the
            // dialog switches to WeChat, whose result is preset through WXAPIFactory.
            Tap(Resource.Id.charge_layout_payway);
            Device.TapDialogButton("#paymore_layout_weixin");
            Type(Resource.Id.charge_money, "3");
            WXAPIFactory.NextPayResult = WXErrCode.ErrOk;
            Tap(Resource.Id.charge_submit);
            Assert.True(Device.WaitFor(() => Device.Current is activity_withdrawals_ok), Device.Dump());
            // 600 + 3 × 100 = 900 cents after the second top-up.
            Assert.Equal(900, me.Balance);
        }

        [Fact]
        public void Top_up_amount_bounds_and_an_unpaid_order()
        {
            var me = OpenWallet("13830002602", 100);
            Tap(Resource.Id.imgbtnrecharge);
            Assert.True(Device.WaitFor(() => Device.Current is activity_recharge), Device.Dump());
            Type(Resource.Id.charge_money, "1.99");
            Tap(Resource.Id.charge_submit);
            Type(Resource.Id.charge_money, "200.01");
            Tap(Resource.Id.charge_submit);
            // 1.99 is below the lower bound and 200.01 above the upper one; each gives one toast
            // and no payment, while 200 in the next step is accepted.
            Assert.Equal(new[] { "金额小于2元，程序员GG不让充", "土豪，您充值的金额大于200元，小芒不敢收!" }, Device.Toasts);
            Type(Resource.Id.charge_money, "200");
            Tap(Resource.Id.charge_submit);
            // This test presets no payment result. It expects this toast and the balance to stay
            // at 100 cents.
            Assert.True(Device.WaitFor(() => Device.Toasts.Contains("付款已取消")), Device.Dump());
            Assert.Equal(100, me.Balance);
        }

        [Fact]
        public void Withdraw_to_Alipay()
        {
            var me = OpenWallet("13830002701", 10000);
            Tap(Resource.Id.imgbtnwithdrawals);
            // The text on the withdrawal screen is checked before any field is filled in.
            Assert.True(Shows<activity_withdrawals>("本周还可提现3次"), Device.Dump());
            Type(Resource.Id.etname, "李四");
            Type(Resource.Id.etpayacount, "13830002701");
            Type(Resource.Id.etmoney, "50");
            Tap(Resource.Id.btnsubmit);
            // Withdrawing 50 from 10000 cents leaves 5000, which the success screen must show.
            Assert.True(Shows<activity_withdrawals_ok>(5000.ToMoneyStr()), Device.Dump());
            Assert.Equal(5000, me.Balance);
        }

        [Fact]
        public void Withdrawal_input_checks()
        {
            // 1000 cents is 10.00, so 10.01 fails on the balance check and 1.99 on the 2.00
            // minimum. The first submit fails first on its 10-digit account. The e-mail style
            // account typed next gets past the account check, which is why the second toast is
            // about the balance. The balance stays 1000 through all three.
            var me = OpenWallet("13830002702", 1000);
            Tap(Resource.Id.imgbtnwithdrawals);
            Assert.True(Shows<activity_withdrawals>("本周还可提现3次"), Device.Dump());
            Type(Resource.Id.etname, "李四");
            Type(Resource.Id.etpayacount, "1383000270");
            Type(Resource.Id.etmoney, "5");
            Tap(Resource.Id.btnsubmit);
            Type(Resource.Id.etpayacount, "li4@example.com");
            Type(Resource.Id.etmoney, "10.01");
            Tap(Resource.Id.btnsubmit);
            Type(Resource.Id.etmoney, "1.99");
            Tap(Resource.Id.btnsubmit);
            Assert.Equal(new[] { "请输入正确的支付宝账号", "余额不足", "金额小于2元，程序员GG不让转" }, Device.Toasts);
            Assert.Equal(1000, me.Balance);
        }
    }
}
