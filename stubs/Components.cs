// Stand-in for the Unity engine: renderers, animator, sound and camera. Nothing is drawn and no sound device is
// used: a sound prints its clip's name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
        public bool flipX;
    }

    public class Animator : Behaviour
    {
        // The triggers set and not yet taken by a transition; no state machine takes them here.
        public readonly HashSet<string> triggers = new HashSet<string>();

        public void SetTrigger(string name) => triggers.Add(name);
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("sound: " + clip.name);
    }

    // Orthographic, on a fixed screen of 1280 by 720 pixels.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main => Engine.Live.Where(o => o.tag == "MainCamera")
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unit = 2f * orthographicSize / 720f;
            Vector3 centre = transform.position;
            return new Vector3(centre.x + (position.x - 640f) * unit, centre.y + (position.y - 360f) * unit, centre.z + position.z);
        }
    }
}
