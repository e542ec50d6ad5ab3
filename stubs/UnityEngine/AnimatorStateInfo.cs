// Stand-in for the Unity engine's AnimatorStateInfo: what Animator.GetCurrentAnimatorStateInfo
// reports about the current state of a layer. A default value matches no name.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        private readonly string _name;
        private readonly int _fullPathHash;
        private readonly int _shortNameHash;
        private readonly int _tagHash;
        private readonly float _normalizedTime;
        private readonly float _length;
        private readonly float _speed;

        internal AnimatorStateInfo(string name, string fullPath, string tag, float timeInState, float length, float speed)
        {
            _name = name;
            _fullPathHash = Animator.StringToHash(fullPath);
            _shortNameHash = Animator.StringToHash(name);
            _tagHash = Animator.StringToHash(tag ?? "");
            _length = length;
            _normalizedTime = length > 0f ? timeInState / length : 0f;
            _speed = speed;
        }

        public int fullPathHash { get { return _fullPathHash; } }
        public float normalizedTime { get { return _normalizedTime; } }
        public float length { get { return _length; } }
        public float speed { get { return _speed; } }
        public bool loop { get { return false; } }

        /// <summary>True for the state's name or its full path ("Base Layer.Name").</summary>
        public bool IsName(string name)
        {
            if (_name == null || name == null) return false;
            int hash = Animator.StringToHash(name);
            return hash == _fullPathHash || hash == _shortNameHash;
        }

        public bool IsTag(string tag) { return _name != null && Animator.StringToHash(tag ?? "") == _tagHash; }
    }
}
