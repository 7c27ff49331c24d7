// Stand-in for Unity's sound (AudioSource, AudioClip) and Resources loading: nothing is heard, the play state follows the clip's length.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string aName, float aLength)
        {
            // Takes the length in seconds and holds no samples; Unity's AudioClip.Create takes a
            // sample count, channels and frequency instead.
            return new AudioClip { name = aName, length = aLength };
        }
    }

    public class AudioSource : Behaviour
    {
        [field: SerializeField] public AudioClip clip { get; set; }
        [field: SerializeField] public float volume { get; set; } = 1f;
        [field: SerializeField] public float pitch { get; set; } = 1f;
        [field: SerializeField] public bool loop { get; set; }
        /// <summary>
        /// Only stored: nothing here starts the clip when the object wakes, while Unity plays it on
        /// awake when this is set.
        /// </summary>
        [field: SerializeField] public bool playOnAwake { get; set; } = true;
        private bool _playing;
        private bool _paused;
        private float _startTime;
        private float _pausedAfter;

        public bool isPlaying
        {
            // Playback is a clock on scaled Time.time. Pitch does not change how long the clip
            // lasts, and a time scale of 0 holds it, unlike Unity's audio.
            get { return _playing && !_paused && clip != null && (loop || Time.time - _startTime < clip.length); }
        }

        public void Play()
        {
            _playing = true;
            _paused = false;
            _startTime = Time.time;
        }

        public void Pause()
        {
            if (isPlaying)
            {
                _paused = true;
                _pausedAfter = Time.time - _startTime;
            }
        }

        public void UnPause()
        {
            if (_paused)
            {
                _paused = false;
                _startTime = Time.time - _pausedAfter;
            }
        }

        public void Stop()
        {
            _playing = false;
            _paused = false;
        }
    }

    public static class Resources
    {
        /// <summary>Audio clips: one per file in Resources/aPath next to the program, named after the file.</summary>
        public static T[] LoadAll<T>(string aPath) where T : Object
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", aPath);
            // Any type but AudioClip gives an empty array here, where Unity would load assets of
            // that type.
            if (typeof(T) != typeof(AudioClip) || !Directory.Exists(folder))
            {
                return new T[0];
            }
            List<T> clips = new List<T>();
            string[] files = Directory.GetFiles(folder);
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
            {
                // Every file becomes a clip of length 0, so isPlaying is false right after Play
                // unless loop is set. Unity loads Resources assets built into the game, not files
                // beside it.
                clips.Add((T)(Object)AudioClip.Create(Path.GetFileNameWithoutExtension(file), 0f));
            }
            return clips.ToArray();
        }
    }
}
