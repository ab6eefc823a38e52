// Stand-in for Unity's Animator: the played state lasts 1 s and advances with time x speed (controllers are missing art).
namespace UnityEngine
{
    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; internal set; }
    }

    public class Animator : Behaviour
    {
        private AnimatorUpdateMode mode;
        private float _speed = 1f, norm, last;
        private string state;

        private float Now => mode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledTime : Time.time;

        private void CatchUp()
        {
            if (state != null) norm += (Now - last) * _speed;
            last = Now;
        }

        public float speed
        {
            get => _speed;
            set { CatchUp(); _speed = value; }
        }

        public AnimatorUpdateMode updateMode
        {
            get => mode;
            set { CatchUp(); mode = value; last = Now; }
        }

        // As in Unity, playing the state that is already current does not restart it.
        public void Play(string stateName, int layer = -1)
        {
            CatchUp();
            if (state == stateName) return;
            state = stateName;
            norm = 0f;
        }

        public void SetBool(string name, bool value) { }
        public void SetLayerWeight(int layerIndex, float weight) { }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            CatchUp();
            return new AnimatorStateInfo { normalizedTime = norm };
        }
    }
}
