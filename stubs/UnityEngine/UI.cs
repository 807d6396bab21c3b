/*
 * Stand-in for Unity's UI (UnityEngine.UI): Graphic with color, raycastTarget and a mesh hook,
 * Image, Text, Button with onClick holding the layout's persistent calls.
 * Nothing is drawn; the host lists what is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.UI
{
    public class VertexHelper
    {
        /// <summary>
        /// Clear does nothing in this stub, unlike Unity's, which empties the helper's vertices and
        /// indices.
        /// </summary>
        public void Clear() { }
    }

    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;

        protected virtual void OnPopulateMesh(VertexHelper vh) { }
    }

    public class Image : Graphic
    {
        public Sprite sprite;

        public void SetNativeSize()
        {
            if (sprite != null) GetComponent<RectTransform>().sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    /// <summary>One call that a layout wires: "Type.Method(argument)" on the object at a path.</summary>
    [Serializable]
    public class PersistentCall
    {
        public GameObject target;
        public string typeName;
        public string methodName;
        public string argument;
        public Object argumentObject;

        public PersistentCall(string spec)
        {
            int open = spec.IndexOf('(');
            string head = open < 0 ? spec : spec.Substring(0, open);
            argument = open < 0 ? null : spec.Substring(open + 1, spec.LastIndexOf(')') - open - 1);
            int dot = head.LastIndexOf('.');
            typeName = head.Substring(0, dot);
            methodName = head.Substring(dot + 1);
        }

        internal MethodInfo Method(System.Type type)
        {
            return type.GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .First(x => x.Name == methodName && x.GetParameters().Length == (argument == null ? 0 : 1));
        }

        public void Invoke()
        {
            Component c = target.GetComponent(Layout.FindType(typeName));
            if (c == null) { Debug.LogError("No " + typeName + " on " + target.name); return; }
            MethodInfo m = Method(c.GetType());
            object[] args = argument == null ? new object[0]
                : argumentObject != null ? new object[] { argumentObject }
                : new[] { Layout.Parse(m.GetParameters()[0].ParameterType, argument) };
            Engine.Call(c, m, args);
        }
    }

    [Serializable]
    public class UnityEventBase
    {
        public List<PersistentCall> persistentCalls = new List<PersistentCall>();

        /// <summary>
        /// Only persistent calls run here; Unity's event also runs listeners added at runtime.
        /// </summary>
        public void Invoke()
        {
            foreach (PersistentCall call in persistentCalls.ToList()) call.Invoke();
        }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEventBase { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}
