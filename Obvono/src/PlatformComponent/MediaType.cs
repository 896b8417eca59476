/*
 * Media kinds with fixed values 0, 1 and 2, used to tell uploads apart.
 */
namespace Obvono.PlatformComponent
{
    public enum MediaType
    {
        HeadImg = 0,
        PersonalPic = 1,
        PersonalMedia = 2,
    }
}
