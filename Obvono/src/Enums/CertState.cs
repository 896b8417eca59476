/*
 * Certification states. Denyed follows Accept = 3, so its value is 4.
 */
namespace Obvono.Enums
{
    public enum CertState
    {
        None,
        Auditing = 1,
        Accept = 3,
        Denyed
    }
}
