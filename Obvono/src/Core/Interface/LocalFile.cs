/*
 * Declares an empty internal class with no members or behavior.
 */
namespace Obvono.Core.Interface
{
    class LocalFile
    {

    }
}
