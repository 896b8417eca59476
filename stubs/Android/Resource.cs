// Stand-in for Mono.Android's Android.Resource: the platform's own resource ids the code names.
namespace Android
{
    public sealed partial class Resource
    {
        public sealed class Animation
        {
            public const int FadeIn = 17432576;
            public const int FadeOut = 17432577;
        }
    }
}
