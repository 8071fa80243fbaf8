/*
 * Stand-in for the Unity engine: the UI the scripts use. Text and Image keep their text, colour,
 * sprite and fill; a graphic's mesh is one quad of its size that passes through the BaseMeshEffect
 * components on its object, as Unity's canvas rebuild does, so a mesh effect really recolours its
 * vertices. Also Gradient, UIVertex, InputField with its end-edit event, Button, UnityEvent and
 * the EventSystem's selected object, which the host sets on a click.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    public struct GradientAlphaKey
    {
        public float alpha, time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    [Serializable]
    public class Gradient
    {
        public GradientColorKey[] colorKeys = { new GradientColorKey(Color.white, 0), new GradientColorKey(Color.white, 1) };
        public GradientAlphaKey[] alphaKeys = { new GradientAlphaKey(1, 0), new GradientAlphaKey(1, 1) };

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys;
            this.alphaKeys = alphaKeys;
        }

        /// <summary>Blends linearly between the keys either side of time, held at the first and last key.</summary>
        public Color Evaluate(float time)
        {
            Color color = Blend(colorKeys.Select(k => (k.time, k.color)), time, Color.Lerp);
            color.a = Blend(alphaKeys.Select(k => (k.time, k.alpha)), time, Mathf.Lerp);
            return color;
        }

        static T Blend<T>(IEnumerable<(float time, T value)> keys, float time, Func<T, T, float, T> lerp)
        {
            var sorted = keys.OrderBy(k => k.time).ToArray();
            if (time <= sorted[0].time) return sorted[0].value;
            for (int i = 1; i < sorted.Length; i++)
            {
                if (time <= sorted[i].time) return lerp(sorted[i - 1].value, sorted[i].value, (time - sorted[i - 1].time) / (sorted[i].time - sorted[i - 1].time));
            }
            return sorted[sorted.Length - 1].value;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        /// <summary>The size of its rectangle.</summary>
        public Vector2 size = new Vector2(160, 40);

        /// <summary>The vertices drawn: the quad after every mesh effect on the object.</summary>
        public List<UIVertex> BuildMesh()
        {
            var helper = new VertexHelper();
            float w = size.x / 2, h = size.y / 2;
            foreach (Vector3 corner in new[] { new Vector3(-w, -h), new Vector3(-w, h), new Vector3(w, h), new Vector3(w, -h) })
            {
                helper.AddVert(new UIVertex { position = corner, color = color });
            }
            helper.AddTriangle(0, 1, 2);
            helper.AddTriangle(2, 3, 0);
            foreach (BaseMeshEffect effect in GetComponents<BaseMeshEffect>()) effect.ModifyMesh(helper);
            return helper.vertices.ToList();
        }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Type type;
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Button : MonoBehaviour { }

    public class InputField : MonoBehaviour
    {
        public class SubmitEvent : UnityEvent<string> { }
        public string text = "";
        public SubmitEvent onEndEdit = new SubmitEvent();
    }

    public abstract class BaseMeshEffect : MonoBehaviour
    {
        public bool IsActive() => isActiveAndEnabled;
        public abstract void ModifyMesh(VertexHelper vh);
    }

    public class VertexHelper
    {
        internal readonly List<UIVertex> vertices = new List<UIVertex>();
        readonly List<int> indices = new List<int>();

        public int currentVertCount => vertices.Count;
        public void AddVert(UIVertex v) => vertices.Add(v);
        public void AddTriangle(int idx0, int idx1, int idx2) => indices.AddRange(new[] { idx0, idx1, idx2 });
        public void PopulateUIVertex(ref UIVertex vertex, int i) => vertex = vertices[i];
        public void SetUIVertex(UIVertex vertex, int i) => vertices[i] = vertex;

        /// <summary>The vertices of every triangle in turn, shared corners repeated.</summary>
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            stream.AddRange(indices.Select(i => vertices[i]));
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg0) => calls.ToList().ForEach(call => call(arg0));
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current { get; set; } = new EventSystem();
        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    }
}
