// Stand-in for the Unity engine's animation components (Animator, AnimatorStateInfo, legacy Animation).
// Nothing is animated: they keep the state asked for, and every state counts as played to its end.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();
        private string _state;

        public float speed { get; set; } = 1f;

        public static int StringToHash(string name)
        {
            return (int)Crc32.Compute(Encoding.UTF8.GetBytes(name ?? string.Empty));
        }

        public void Play(string stateName)
        {
            _state = stateName;
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            _state = stateName;
        }

        // Stops the animator's updates; nothing updates here.
        public void Stop()
        {
        }

        // Triggers stay set: no controller transition consumes them.
        public void SetTrigger(string name)
        {
            _bools[name] = true;
        }

        public bool GetBool(string name)
        {
            bool value;
            return _bools.TryGetValue(name, out value) && value;
        }

        public bool IsInTransition(int layerIndex)
        {
            return false;
        }

        // The state last played, already at its end (normalizedTime 1).
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(_state == null ? 0 : StringToHash(_state), 1f);
        }

        // Empty, since no transition runs.
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(0, 0f);
        }
    }

    public struct AnimatorStateInfo
    {
        private readonly int _nameHash;
        private readonly float _normalizedTime;

        internal AnimatorStateInfo(int nameHash, float normalizedTime)
        {
            _nameHash = nameHash;
            _normalizedTime = normalizedTime;
        }

        public int nameHash { get { return _nameHash; } }
        public float normalizedTime { get { return _normalizedTime; } }

        // Seconds of the state's clip: none here.
        public float length { get { return 0f; } }

        public bool IsName(string name)
        {
            return _nameHash != 0 && Animator.StringToHash(name) == _nameHash;
        }
    }

    public enum PlayMode
    {
        StopSameLayer = 0,
        StopAll = 4
    }

    // Legacy animation: the clips hold no keys here, so a played clip ends at once.
    public class Animation : Behaviour
    {
        public bool Play(string animation, PlayMode mode)
        {
            return true;
        }

        public bool IsPlaying(string name)
        {
            return false;
        }
    }
}
