// Stand-in for UnityEngine's Animator, Animation, AnimationClip, AudioSource and AudioClip: they record what they are told;
// nothing is animated or heard. Animation events are methods that a test calls itself.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length;
        public bool legacy;
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public struct AnimatorStateInfo
    {
        internal string stateName;

        public float length { get; internal set; }
        public float normalizedTime { get; internal set; }
        public float speed { get { return 1f; } }
        public int shortNameHash { get { return Animator.StringToHash(stateName ?? ""); } }
        public int fullPathHash { get { return shortNameHash; } }

        public bool IsName(string name) { return stateName == name; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        double stateStart;

        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;
        public bool applyRootMotion;

        /// <summary>The state last played (a test reads it).</summary>
        public string CurrentState { get; private set; }

        /// <summary>Every trigger set since the object was made, in order (a test reads it).</summary>
        public readonly List<string> TriggerHistory = new List<string>();

        /// <summary>
        /// Uses the .NET string hash, so values need not match Unity's hash of the same name and
        /// may differ between processes.
        /// </summary>
        public static int StringToHash(string name) { return name.GetHashCode(); }

        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }

        /// <summary>
        /// Layer and normalizedTime are ignored: the state always restarts at the current time,
        /// unlike Unity, which starts it at the given normalizedTime.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            CurrentState = stateName;
            stateStart = Time.timeD;
        }

        public void SetTrigger(string name) { TriggerHistory.Add(name); }
        /// <summary>
        /// Does nothing in this stub, unlike Unity, where it clears a trigger that is still set.
        /// </summary>
        public void ResetTrigger(string name) { }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out float v) ? v : 0f; }
        public void SetInteger(string name, int value) { ints[name] = value; }
        public int GetInteger(string name) { return ints.TryGetValue(name, out int v) ? v : 0; }

        public void Rebind() { stateStart = Time.timeD; }

        /// <summary>
        /// Does nothing in this stub, unlike Unity, which advances the animator by deltaTime.
        /// </summary>
        public void Update(float deltaTime) { }

        /// <summary>The length comes from the controller's clip named like the current state (0 without one).</summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            float length = 0f;
            if (runtimeAnimatorController != null && CurrentState != null)
            {
                foreach (AnimationClip clip in runtimeAnimatorController.animationClips)
                {
                    if (clip != null && clip.name == CurrentState) length = clip.length;
                }
            }
            // Elapsed time ignores Animator.speed here, unlike Unity, where speed scales how fast
            // normalizedTime grows.
            float elapsed = (float)(Time.timeD - stateStart);
            return new AnimatorStateInfo
            {
                stateName = CurrentState,
                length = length,
                normalizedTime = length > 0 ? elapsed / length : 1f
            };
        }
    }

    /// <summary>Legacy animation component: records the clip it plays.</summary>
    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public bool playAutomatically = true;

        public bool isPlaying { get; private set; }
        public string PlayingClip { get; private set; }

        public bool Play() { isPlaying = true; PlayingClip = clip != null ? clip.name : null; return true; }
        public bool Play(string animation) { isPlaying = true; PlayingClip = animation; return true; }
        public void Stop() { isPlaying = false; }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    /// <summary>Keeps clip, volume, loop and whether it plays; a one-shot clip stops playing after its length.</summary>
    public class AudioSource : Behaviour
    {
        bool playing;
        double playStart;

        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public float time;

        /// <summary>Every clip played with PlayOneShot, in order (a test reads it).</summary>
        public readonly List<AudioClip> OneShots = new List<AudioClip>();

        public bool isPlaying
        {
            get
            {
                if (!playing) return false;
                if (loop || clip == null || clip.length <= 0) return true;
                return Time.realtimeD - playStart < clip.length;
            }
        }

        public void Play() { playing = true; playStart = Time.realtimeD; }
        /// <summary>
        /// The delay is ignored in this stub and playback starts at once, unlike Unity, which waits
        /// first.
        /// </summary>
        public void Play(ulong delay) { Play(); }
        public void PlayDelayed(float delay) { Play(); }
        public void Stop() { playing = false; }
        public void Pause() { playing = false; }
        public void UnPause() { playing = true; }
        public void PlayOneShot(AudioClip clip) { OneShots.Add(clip); }
        public void PlayOneShot(AudioClip clip, float volumeScale) { OneShots.Add(clip); }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
}
