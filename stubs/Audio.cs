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
        public AudioClip clip;
        public bool loop;
        public bool mute;
        public float pitch = 1f;

        private bool playing;
        private float playedTime;

        public bool isPlaying
        {
            get { return playing; }
        }

        public void Play()
        {
            if (clip == null) return;
            System.Console.WriteLine("sound: " + clip.name + (mute ? " (muted)" : ""));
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
            if (!playing || loop) return;
            if (clip == null)
            {
                playing = false;
                return;
            }
            playedTime += Time.deltaTime * Mathf.Abs(pitch);
            if (playedTime >= clip.length) playing = false;
        }

        private void OnDisable()
        {
            playing = false;
        }
    }
}
