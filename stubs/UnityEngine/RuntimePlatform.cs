// Stand-in for UnityEngine.RuntimePlatform (Unity engine).
namespace UnityEngine
{
    public enum RuntimePlatform
    {
        IPhonePlayer,
        Android,
        LinuxPlayer,
        tvOS
    }
}
