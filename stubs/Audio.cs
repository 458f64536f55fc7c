// Stand-in for Unity audio (AudioClip, AudioSource, UnityEngine.Audio.AudioMixer) and for the
// AudioController sound manager plug-in: silent clips, sources that only keep their state, and
// volumes kept in PlayerPrefs. Every sound played is recorded in AudioController.played, and each
// sound or track that starts prints a line ("sound NAME VOLUME") through Debug.Log.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>
        /// Every clip lasts one second unless the host sets length, whereas a Unity AudioClip's
        /// length comes from its audio data and cannot be set.
        /// </summary>
        public float length = 1;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public AudioMixerGroup outputAudioMixerGroup;
        [System.NonSerialized] float end = -1;
        public bool isPlaying => end > Time.time;
        public void Play()
        {
            end = loop ? float.MaxValue : Time.time + (clip == null ? 0 : clip.length);
            if (clip != null) Debug.Log("sound " + clip.name + " " + volume.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }
        public void Stop() => end = -1;
    }

    namespace Audio
    {
        public class AudioMixerGroup : Object { }

        public class AudioMixer : Object
        {
            public List<AudioMixerGroup> groups = new List<AudioMixerGroup>();
            readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
            /// <summary>
            /// Any name is accepted and true is returned, whereas Unity returns false for a name
            /// that is not an exposed parameter.
            /// </summary>
            public bool SetFloat(string name, float value) { parameters[name] = value; return true; }
            public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);
            public AudioMixerGroup[] FindMatchingGroups(string subPath) => groups.Where(g => g.name.Contains(subPath)).ToArray();
        }
    }
}

public class AudioCaseCustom
{
    public AudioSource source;
    public AudioController.AudioType type;
}

public static class AudioController
{
    public enum AudioType { MusicType_Custom, Sound, UI, Effect, upSound }

    public static readonly List<AudioSource> played = new List<AudioSource>();
    static readonly List<AudioCaseCustom> streams = new List<AudioCaseCustom>();

    static float VolumeOf(AudioType type) => type == AudioType.MusicType_Custom ? GetMusicVolume() : GetSoundVolume();

    public static void PlaySound(AudioClip clip, AudioType type = AudioType.Sound, float volume = 1f, float pitch = 1f)
    {
        var source = new AudioSource { clip = clip, volume = volume * VolumeOf(type) };
        source.Play();
        played.Add(source);
    }

    public static AudioCaseCustom GetCustomSource(bool preload, AudioType type)
    {
        var custom = new AudioCaseCustom { source = new AudioSource { volume = VolumeOf(type) }, type = type };
        streams.Add(custom);
        return custom;
    }

    public static void ReleaseStreams()
    {
        foreach (AudioCaseCustom s in streams) s.source.Stop();
        streams.Clear();
    }

    public static float GetMusicVolume() => PlayerPrefs.GetFloat("music_volume", 1f);
    public static float GetSoundVolume() => PlayerPrefs.GetFloat("sound_volume", 1f);
    public static void SetMusicVolume(float volume) { PlayerPrefs.SetFloat("music_volume", volume); UpdateStreams(); }
    public static void SetSoundVolume(float volume) { PlayerPrefs.SetFloat("sound_volume", volume); UpdateStreams(); }
    static void UpdateStreams() { foreach (AudioCaseCustom s in streams) s.source.volume = VolumeOf(s.type); }
}
