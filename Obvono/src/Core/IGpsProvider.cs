/*
 * Declares a disposable location source with a void GetLocation call, a GetLocationCompleted event
 * carrying LocationEventArgs, and GetLastLocation.
 */
using System;
using System.Windows;
using Obvono.TransModel;

namespace Obvono.Core
{
    public interface IGpsProvider : IDisposable
    {
        void GetLocation(bool needAddress = false, bool requestAsync = true);

        bool LocationIsOpened();

        event EventHandler<LocationEventArgs> GetLocationCompleted;

        Location2D GetLastLocation();
    }
}
