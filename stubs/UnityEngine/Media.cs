// Stand-in for what the Unity engine draws, sounds and animates (UnityEngine): nothing is drawn or
// heard; each class holds its state for a reader. An Animator plays the events of a clip that is
// named like the trigger set on it.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        public Texture mainTexture;
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Color GetColor(string propertyName)
        {
            Color color;
            colors.TryGetValue(propertyName, out color);
            return color;
        }

        public void SetColor(string propertyName, Color color)
        {
            colors[propertyName] = color;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public static class RenderSettings
    {
        public static Color ambientLight;
    }

    public class Camera : Behaviour
    {
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }
    }

    public static class Gizmos
    {
        /// <summary>
        /// The icon last drawn, for a reader.
        /// </summary>
        public static string lastIcon;

        public static void DrawIcon(Vector3 center, string name, bool allowScaling)
        {
            lastIcon = name;
        }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public float minDistance;
        public float maxDistance;
        public float spatialBlend;
        [System.NonSerialized] public List<AudioClip> oneShots = new List<AudioClip>();

        public bool isPlaying { get; private set; }
        /// <summary>
        /// Play only sets the flag and no clip time passes, so isPlaying stays true until Pause or
        /// Stop, while Unity clears it when a non-looping clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
        public void UnPause() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { oneShots.Add(clip); }
    }

    public struct AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class AnimationClip : Object
    {
        public float length;
        public AnimationEvent[] events = new AnimationEvent[0];
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip;
    }

    public class Animator : Behaviour
    {
        public AnimationClip[] clips = new AnimationClip[0];
        /// <summary>
        /// Every trigger set, in order; the state played last.
        /// </summary>
        [System.NonSerialized] public List<string> triggers = new List<string>();
        [System.NonSerialized] public Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public string state;

        public void SetTrigger(string name)
        {
            triggers.Add(name);
            foreach (AnimationClip clip in clips)
                if (clip.name == name)
                    Engine.StartRoutine(this, PlayEvents(clip), null);
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            // Always answers with the first clip, whatever trigger was set or state played,
            // whereas Unity answers with the clips of the current state.
            return clips.Length > 0 ? new[] { new AnimatorClipInfo { clip = clips[0] } } : new AnimatorClipInfo[0];
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            // Only records the state name, and unlike Unity no clip plays and none of its events
            // fire.
            state = stateName;
        }

        IEnumerator PlayEvents(AnimationClip clip)
        {
            float time = 0f;
            foreach (AnimationEvent e in clip.events)
            {
                yield return new WaitForSeconds(e.time - time);
                time = e.time;
                gameObject.SendMessage(e.functionName);
            }
        }
    }
}
