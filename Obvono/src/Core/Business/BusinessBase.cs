/*
 * Gives business classes the preference store and a local database for the logged-in user, both
 * fetched again on every property read.
 */
using Obvono.Shared.LocalDb;
using Obvono.AndroidDriver;

namespace Obvono.Core.Business
{
    public class BusinessBase
    {
        protected long XmUserId
        {
            get
            {
                // Returns 0 when no login id has been stored.
                var userId = ComponentManager.PreferenceProviderInstance().GetInt64("LoginXmUserId", 0);
                return userId;
            }
        }
        protected IPreferenceProvider Peference
        {
            get
            {
                return Obvono.AndroidDriver.ComponentManager.PreferenceProviderInstance();
            }
        }
        protected ObvonoDb UserDb
        {
            get
            {
                // The user id is read on every access, so a different login gets its own database.
                return ComponentManager.ObvonoDbInstance(XmUserId);
            }
        }
    }
}
