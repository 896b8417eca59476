/*
 * Declares a class with only an empty constructor and no state or behaviour.
 */
namespace Obvono.PlatformComponent
{
    class LocalFileProvider
    {
        public LocalFileProvider()
        {

        }
    }
}
