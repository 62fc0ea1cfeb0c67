// Stand-in for the Unity engine: physics, rendering, audio, animation and UI components as plain data. There is no
// simulation, no rendering and no sound: contacts and visibility come from the host, and a played clip is logged.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public float mass = 1;
        public RigidbodyType2D bodyType;
        public Vector2 velocity;
    }

    public class PhysicsMaterial2D : Object { }

    public class Collider2D : Behaviour
    {
        public PhysicsMaterial2D sharedMaterial;
    }
    public class BoxCollider2D : Collider2D { }
    public class CircleCollider2D : Collider2D { }
    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];
    }
    public class PolygonCollider2D : Collider2D
    {
        List<Vector2[]> paths = new List<Vector2[]>();
        public int pathCount => paths.Count;
        /// <summary>
        /// Returns the stored array itself, and SetPath keeps the caller's array, so later edits to
        /// either change the path, unlike Unity, which copies both ways.
        /// </summary>
        public Vector2[] GetPath(int index) => paths[index];
        public void SetPath(int index, Vector2[] points)
        {
            while (paths.Count <= index) paths.Add(new Vector2[0]);
            paths[index] = points;
        }
    }

    public class HingeJoint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
    }

    public class Collision2D
    {
        public GameObject gameObject { get; }
        public Collision2D(GameObject other) { gameObject = other; }
    }

    public class Material : Object { }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Color[] colors = new Color[0];
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Renderer : Behaviour
    {
        public Material sharedMaterial;
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];
        public int positionCount
        {
            get { return positions.Length; }
            set { Array.Resize(ref positions, value); }
        }
        /// <summary>
        /// Replaces all positions, so positionCount becomes points.Length, unlike Unity, which
        /// keeps positionCount and takes that many points.
        /// </summary>
        public void SetPositions(Vector3[] points) => positions = (Vector3[])points.Clone();
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) => Debug.Log("PlayOneShot " + clip?.name);
    }

    public struct AnimatorStateInfo { }

    public class Animator : Behaviour
    {
        public string stateName;
        public void Play(string stateName) => this.stateName = stateName;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                try { call(); }
                catch (Exception e) { Engine.LogException(e); }
            }
        }

        /// <summary>For Instantiate: listeners whose target is in the copied hierarchy call the copy.</summary>
        internal UnityEvent Copy(Dictionary<Object, Object> map)
        {
            UnityEvent copy = (UnityEvent)Activator.CreateInstance(GetType());
            // Listeners added with AddListener are carried over to the copy, unlike Unity, whose
            // Instantiate keeps only listeners set in the Inspector.
            foreach (UnityAction call in listeners)
                copy.listeners.Add(call.Target is Object o && map.TryGetValue(o, out Object mapped)
                    ? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), mapped, call.Method) : call);
            return copy;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public void SetNativeSize()
        {
            if (sprite != null && transform is RectTransform rect) rect.sizeDelta = new Vector2(sprite.texture.width, sprite.texture.height);
        }
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content;
        public Vector2 normalizedPosition;
    }

    public class Canvas : Behaviour
    {
        /// <summary>There is no layout engine: the host places list items itself.</summary>
        public static void ForceUpdateCanvases() { }
    }
}
