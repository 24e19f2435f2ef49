// Stand-in for Unity's audio (UnityEngine.AudioClip, AudioSource): nothing is heard; playing
// prints "sound: <clip>" (" (muted)" when muted). Clips are blank placeholders of length 0.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }

        public float length
        {
            get { return 0f; }
        }
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private bool m_Loop;
        [SerializeField] private bool m_Mute;
        [SerializeField] private float m_Pitch = 1f;

        private bool playing;
        private float playedTime;

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        public bool mute
        {
            get { return m_Mute; }
            set { m_Mute = value; }
        }

        public float pitch
        {
            get { return m_Pitch; }
            set { m_Pitch = value; }
        }

        public bool isPlaying
        {
            get { return playing; }
        }

        public void Play()
        {
            if (m_Clip == null) return;
            System.Console.WriteLine("sound: " + m_Clip.name + (m_Mute ? " (muted)" : ""));
            playing = true;
            playedTime = 0f;
        }

        public void Stop()
        {
            playing = false;
            playedTime = 0f;
        }

        public void Pause()
        {
            playing = false;
        }

        // A non-looping clip ends once its length has played; a blank clip (length 0) ends in
        // the frame it started.
        private void LateUpdate()
        {
            if (!playing || m_Loop) return;
            if (m_Clip == null)
            {
                playing = false;
                return;
            }
            playedTime += Time.deltaTime * Mathf.Abs(m_Pitch);
            if (playedTime >= m_Clip.length) playing = false;
        }

        private void OnDisable()
        {
            playing = false;
        }
    }
}
