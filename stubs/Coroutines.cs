// Stand-in for Unity's coroutine handles and yield instructions.
namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal bool _done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;

        public WaitForSeconds(float aSeconds)
        {
            _seconds = aSeconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
