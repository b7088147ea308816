// Stand-in for the Unity engine: materials and renderers, audio that notes what it plays, and WWW
// for web requests. Nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;

        public Material(string name) { this.name = name; }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
        }
    }

    public class Renderer : Component
    {
        Material shared;
        bool instanced;

        public Material sharedMaterial
        {
            get => shared;
            set { shared = value; instanced = false; }
        }

        /// <summary>As in Unity, reading it gives this renderer its own copy of the material.</summary>
        public Material material
        {
            get
            {
                if (!instanced && shared != null)
                {
                    shared = new Material(shared) { name = shared.name + " (Instance)" };
                    instanced = true;
                }
                return shared;
            }
            set => sharedMaterial = value;
        }

        internal override Component CloneFor(GameObject owner)
        {
            var r = (Renderer)base.CloneFor(owner);
            r.instanced = false;
            return r;
        }
    }

    public class MeshRenderer : Renderer { }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    /// <summary>Keeps what it plays; each one-shot clip is noted so the start program can show it.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public bool isPlaying { get; private set; }
        public readonly List<string> oneShots = new List<string>();

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) => oneShots.Add(clip?.name);
    }

    /// <summary>A real HTTP GET, made when it is created; HttpClient honours the http_proxy setting.</summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public string text { get; } = "";
        public string error { get; }

        public WWW(string url)
        {
            try
            {
                using var response = client.GetAsync(url).GetAwaiter().GetResult();
                string body = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                if (response.IsSuccessStatusCode) text = body;
                else error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        /// <summary>Encodes as a form value: a space becomes '+'.</summary>
        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
    }
}
