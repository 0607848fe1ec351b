// Stand-in for the Unity engine: components with no engine behind them. Animations play no curve
// and sounds make no noise; they only remember what they were told.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AnimationState
    {
        public float length;
    }

    public sealed class Animation : Behaviour
    {
        Dictionary<string, AnimationState> clips = new Dictionary<string, AnimationState>();
        string playing;

        /// <summary>
        /// A clip never added is a blank one of length 0.
        /// </summary>
        public AnimationState this[string name]
        {
            get
            {
                if (!clips.TryGetValue(name, out AnimationState state)) clips[name] = state = new AnimationState();
                return state;
            }
        }

        /// <summary>
        /// The host gives a clip its length; there are no clip assets.
        /// </summary>
        public void AddClip(string name, float length) => clips[name] = new AnimationState { length = length };

        /// <summary>
        /// The clip counts as playing until Stop or another Play.
        /// </summary>
        public bool Play(string name)
        {
            playing = name;
            return true;
        }

        public void Stop() => playing = null;
        public bool IsPlaying(string name) => playing == name;

        internal override void CopyFrom(Component original) => clips = new Dictionary<string, AnimationState>(((Animation)original).clips);
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;

        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public sealed class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public sealed class TextMesh : Component
    {
        public string text = "";
    }

    public sealed class LineRenderer : Component
    {
        Vector3[] positions = new Vector3[2];
        public Color startColor = Color.white;
        public Color endColor = Color.white;

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];

        internal override void CopyFrom(Component original) => positions = (Vector3[])((LineRenderer)original).positions.Clone();
    }

    public sealed class Camera : Behaviour
    {
        public RenderTexture targetTexture;
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }
}
