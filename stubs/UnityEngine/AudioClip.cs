// Stands in for Unity (the host), which can't be had here.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }
}
