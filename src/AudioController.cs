/*
 * Plays game audio through one persistent controller. The instance property finds an existing
 * AudioController or adds one to a "Utilities" object that is kept across scene loads. Awake loads
 * every clip under Resources "Sounds/" into a name-keyed dictionary and builds a fixed pool of
 * child sources plus one looping background source. Play and the stop and mute methods work on
 * that pool, reusing a source that already holds the clip or else the first idle one. Mute states
 * come from UserPreferences, which is cached in Awake; while that cache is null, several sound and
 * music calls return without acting.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioController : MonoBehaviour
{
    private GameObject[] soundObjects;
    private GameObject background;
    private UserPreferences userPreferences;

    private static AudioController _instance;

    Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

    /// <summary>
    /// Read only in Awake, where it fixes the pool size.
    /// </summary>
    private int maxClipsAtOnce = 15;

    public static AudioController instance
    {
        get
        {
            return GetInstance();
        }
        private set { _instance = value; }
    }

    /// <summary>
    /// Resolves the singleton on first access. Later calls return the cached component until it is
    /// destroyed, when Unity's null check makes it resolve again.
    /// </summary>
    private static AudioController GetInstance()
    {
        if (_instance == null) FindOrCreateInstance();
        return _instance;
    }

    private static void FindOrCreateInstance()
    {
        var audioController = FindObjectOfType<AudioController>();
        if (audioController != null)
        {
            _instance = audioController;
        }
        else
        {
            CreateNewAudioController();
        }
    }

    private static void CreateNewAudioController()
    {
        var utilitesGameObject = GetUtilitiesGameObject();
        var audioController = utilitesGameObject.AddComponent<AudioController>();
        _instance = audioController;
    }

    private static GameObject GetUtilitiesGameObject()
    {
        // Reuses an object already named "Utilities" in the scene; only a newly created one is
        // marked to survive scene loads.
        var utilities = GameObject.Find("Utilities");
        if (utilities == null)
        {
            utilities = new GameObject("Utilities");
            DontDestroyOnLoad(utilities);
        }

        return utilities; 
    }

    public GameObject GetBackground()
    {
        return background;
    }

    public GameObject[] GetSounds()
    {
        return soundObjects;
    }

    private void Awake()
    {
        soundObjects = new GameObject[maxClipsAtOnce];


        AudioClip[] allAudioClips = Resources.LoadAll<AudioClip>("Sounds/");
        foreach (AudioClip _clip in allAudioClips)
        {
            // Clip names must be unique, since Dictionary.Add throws on a duplicate key.
            clips.Add(_clip.name, _clip);
        }

        // Each pooled object gets an AudioSource for playback and a SoundController that records
        // the multiple-scenes flag set by Play.
        for (int i = 0; i < soundObjects.Length; i++)
        {
            soundObjects[i] = new GameObject();
            soundObjects[i].name = "EmptyAudioClip";
            soundObjects[i].AddComponent<AudioSource>();
            soundObjects[i].AddComponent<SoundController>();
            soundObjects[i].transform.SetParent(transform);
        }

        background = new GameObject();
        background.AddComponent<AudioSource>();
        background.transform.SetParent(transform);
        background.name = "background";

        // Cached only once, here; if UserPreferences is not ready at this point, the methods that
        // check this field keep skipping their work.
        userPreferences = UserPreferences.instance;
    }

    /// <summary>
    /// The pool is built from this field in Awake, so the new count affects only a pool created
    /// after this call.
    /// </summary>
    public void SetMaxClipc(int count)
    {
        maxClipsAtOnce = count;
    }

    public void PlayBackground(string name)
    {
        if (clips.ContainsKey(name) == false) return;

        // Restarts only when nothing is playing or a different clip is loaded, so calling again
        // with the track already playing keeps its position.
        if ((background.GetComponent<AudioSource>().isPlaying == false) || (background.GetComponent<AudioSource>().clip != clips[name]))
        {
            background.GetComponent<AudioSource>().clip = clips[name];
            background.GetComponent<AudioSource>().loop = true;
            background.GetComponent<AudioSource>().Play();
        }

        if ( userPreferences == null) return;
        background.GetComponent<AudioSource>().mute = !userPreferences.playerData.music;
    }

    public void MuteBackgroundMusic()
    {
        background.GetComponent<AudioSource>().mute = true;
    }

    public void PauseBackground()
    {
        background.GetComponent<AudioSource>().Pause();
    }
    public void UnPauseBackground()
    {
        // Reads the preference singleton directly instead of the cached field, and leaves the
        // music paused while music is switched off.
        if (!UserPreferences.instance.playerData.music) return;
        background.GetComponent<AudioSource>().Play();
    }

    public void EnableDisableMusic()
    {
        if (userPreferences == null) return;
        background.GetComponent<AudioSource>().mute = !userPreferences.playerData.music;
    }

    public void EnableDisableAllSounds()
    {
        if (userPreferences == null) return;
        foreach (GameObject obj in soundObjects)
        {
            // Sets every pooled source's mute from the sound preference; sources that are playing
            // keep running.
            obj.GetComponent<AudioSource>().mute = !userPreferences.playerData.sound;
        }
    }

    public void DisableAllSounds()
    {
        foreach (GameObject obj in soundObjects)
        {
            obj.GetComponent<AudioSource>().mute = true;
        }
    }

    public void StopAllSounds()
    {
        foreach (GameObject obj in soundObjects)
        {
            obj.GetComponent<AudioSource>().Stop();
        }
    }

    /// <summary>
    /// Matches by clip name, so every pooled source holding that clip stops, whichever object
    /// started it.
    /// </summary>
    public void StopSounds(string clipName)
    {
        for (int i = 0; i < soundObjects.Length; i++)
        {
            GameObject source = soundObjects[i];
            AudioSource audioSource = source.GetComponent<AudioSource>();
            if (audioSource != null && audioSource.clip != null && audioSource.clip.name == clipName)
            {
                audioSource.Stop();
            }

            
        }
    }

    /// <summary>
    /// Returns the object that plays the sound, or null when preferences are missing, sound is off
    /// or the name is not a loaded clip.
    /// </summary>
    public GameObject Play(string name, GameObject obj = null, bool multipleScenes = false, bool loop = false)
    {
        if (userPreferences == null) return null;
        if (userPreferences.playerData == null) return null;

        if (userPreferences.playerData.sound == false) return null;
        if (clips.ContainsKey(name) == false) return null;

        // Prefers the source that already holds this clip, so repeated plays of one sound reuse
        // it.
        GameObject objToPlay = Exist(name);
        AudioClip clip = clips[name];

        // if missing or busy => take the first free one
        if ((objToPlay == null) || (objToPlay.GetComponent<AudioSource>().isPlaying))
        {
            // Scans in pool order and takes the first idle source. If all 15 are busy and Exist
            // found a busy source, that source is kept and restarted below; if Exist found none,
            // nothing plays and null is returned.
            for (int j = 0; j < soundObjects.Length; j++)
            {
                if (soundObjects[j].GetComponent<AudioSource>().isPlaying == false)
                {
                    objToPlay = soundObjects[j];
                    SoundController sc = objToPlay.GetComponent<SoundController>();
                    AudioSource source = objToPlay.GetComponent<AudioSource>();

                    objToPlay.name = name;

                    // The source is only placed at obj; it stays under this controller, so it
                    // outlives obj.
                    if (obj != null)
                    {
                        objToPlay.transform.position = obj.transform.position;
                    }

                    sc.SetMultipleScenes(multipleScenes);
                    source.loop = loop;
                    source.clip = clip;

                    break;
                }
            }
        }


        // play selected sound
        if (objToPlay != null)
        {
            // The settings are applied again here because a source reused from Exist skips the
            // loop above.
            SoundController sc = objToPlay.GetComponent<SoundController>();
            AudioSource source = objToPlay.GetComponent<AudioSource>();

            objToPlay.name = name;

            if (obj != null)
            {
                objToPlay.transform.position = obj.transform.position;
            }

            sc.SetMultipleScenes(multipleScenes);
            source.loop = loop;
            source.clip = clip;

            objToPlay.GetComponent<AudioSource>().Play();
        }

        return objToPlay;
    }


    /// <summary>
    /// Returns the first pooled source whose current clip has this name, whether playing or not;
    /// sources with no clip are skipped.
    /// </summary>
    public GameObject Exist(string name)
    {
        foreach (GameObject obj in soundObjects)
        {
            if (obj.GetComponent<AudioSource>().clip == null) continue;
            if (obj.GetComponent<AudioSource>().clip.name == name) return obj;
        }

        return null;
    }

    public void SetVolume(float level, GameObject obj)
    {
    }

    public void SetPitch(float level, GameObject obj)
    {
        obj.GetComponent<AudioSource>().pitch = level;
    }



    /// <summary>
    /// Moves the pitch one step per call toward goalLevel, so it has to be called every frame to
    /// ramp. The step is deltaTime × |goalLevel| / time: with goal 2, time 1 and a 0.02 s frame,
    /// the pitch moves 0.04 per call.
    /// </summary>
    public void SetPitch(float goalLevel, float time, AudioSource obj)
    {
        if (obj.pitch > goalLevel)
        {
            obj.pitch -= Time.deltaTime * Mathf.Abs(goalLevel) / time;
        }
        else if (obj.pitch < goalLevel)
        {
            obj.pitch += Time.deltaTime * Mathf.Abs(goalLevel) / time;
        }
    }

    /// <summary>
    /// Throws KeyNotFoundException for a name that is not loaded, unlike Play, which returns null.
    /// </summary>
    public AudioClip GetClip(string name)
    {
        return clips[name];
    }

    public bool isBackgroundPlaying(string name)
    {
        AudioSource t_audioSource = background.GetComponent<AudioSource>();

        if (t_audioSource == null)
        {
            return false;
        }

        if  (t_audioSource.clip == null)
        {
            return false;
        }

        // True only when the named clip is loaded, playing and not muted.
        if (t_audioSource.clip.name == name && t_audioSource.isPlaying && !t_audioSource.mute) {
            return true;
        }
        return false;
    }

    public bool BackgroundExists(string name)
    {
        AudioSource t_audioSource = background.GetComponent<AudioSource>();
        
        if (t_audioSource == null)
        {
            return false;
        }

        if (t_audioSource.clip == null)
        {
            return false;
        }
        // Checks only the name of the loaded clip, whether or not it is playing.
        return t_audioSource.clip.name == name;
    }
}
