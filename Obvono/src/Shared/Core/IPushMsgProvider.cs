/*
 * Declares a disposable push service to start, report a client id, and turn push on or off.
 * SetSilentTime takes a begin hour and a duration.
 */
using System;

namespace Obvono.Shared.Core
{
    public interface IPushMsgProvider : IDisposable
    {
        void InitService();
        string GetClientid();

        void TurnOnPush();

        void TurnOffPush();

        bool IsPushTurnedOn();

        bool SetSilentTime(int beginHour, int duration);
    }
}
