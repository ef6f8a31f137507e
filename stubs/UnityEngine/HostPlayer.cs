// Stand-in for the Unity engine: the host player, i.e. the engine's input and screen. It runs frames and turns typed
// commands, one a line, into pointer clicks, drags, typing and keys on active objects named by GameObject name
// ("Parent/Child" picks a child below a named ancestor), and prints the texts on screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine {
    public static class HostPlayer {
        /// <summary>The object the pointer was last over: the next command moves the pointer away from it.</summary>
        static GameObject s_over;

        /// <summary>Reads commands until "quit" or the end of the input, running a frame after each.</summary>
        public static void Run(TextReader input, TextWriter output) {
            Engine.Frame();
            string line;
            while ((line = input.ReadLine()) != null) {
                if (!Execute(line, output)) break;
            }
        }

        /// <summary>Carries out one command; false for quit.</summary>
        public static bool Execute(string line, TextWriter output) {
            var parts = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return true;
            Engine.StartPending();
            try {
                switch (parts[0]) {
                    case "quit": return false;
                    case "click": Click(Need(parts, 1)); break;
                    case "drag": Drag(Need(parts, 1), Need(parts, 2)); break;
                    case "type": Type(Need(parts, 1), parts.Length > 2 ? parts[2] : ""); break;
                    case "key": Key(Need(parts, 1)); break;
                    case "wait": Engine.Run(float.Parse(Need(parts, 1), CultureInfo.InvariantCulture), 1); return true;
                    case "show": Show(output); return true;
                    default: output.WriteLine("unknown command: " + parts[0]); return true;
                }
            } catch (ArgumentException e) {
                output.WriteLine(e.Message);
                return true;
            }
            Engine.Frame();
            return true;
        }

        static string Need(string[] parts, int i) {
            if (parts.Length <= i) throw new ArgumentException("usage: click NAME | drag FROM TO | type NAME TEXT | key escape | wait SECONDS | show | quit");
            return parts[i];
        }

        /// <summary>The first active object in hierarchy order with that name (or path ending); NAME#N picks the N-th (from 0).</summary>
        public static GameObject Find(string path) {
            int index = 0, hash = path.LastIndexOf('#');
            if (hash > 0 && int.TryParse(path.Substring(hash + 1), out index)) path = path.Substring(0, hash);
            var names = path.Split('/');
            var found = Engine.AllObjects().Where(g => g.activeInHierarchy && Matches(g, names)).Skip(index).FirstOrDefault();
            if (found == null) throw new ArgumentException("no active object named " + path + (index > 0 ? "#" + index : ""));
            return found;
        }
        static bool Matches(GameObject g, string[] names) {
            if (g.name != names[names.Length - 1]) return false;
            int i = names.Length - 2;
            for (var t = g.transform.parent; t != null && i >= 0; t = t.parent) if (t.name == names[i]) i--;
            return i < 0;
        }

        /// <summary>The nearest object from this one up that has a handler of the type.</summary>
        static GameObject HandlerOf<T>(GameObject go) {
            for (var t = go.transform; t != null; t = t.parent) if (t.gameObject.GetComponents<T>().Length > 0) return t.gameObject;
            return null;
        }
        static void Send<T>(GameObject go, Action<T> call) {
            if (go == null) return;
            foreach (var h in go.GetComponents<T>()) {
                if (h is Behaviour b && !b.isActiveAndEnabled) continue;
                try { call(h); } catch (Exception e) { Debug.LogException(e); }
            }
        }
        static List<GameObject> Chain(GameObject go) {
            var list = new List<GameObject>();
            for (var t = go == null ? null : go.transform; t != null; t = t.parent) list.Add(t.gameObject);
            return list;
        }
        static void MoveTo(GameObject from, GameObject to, PointerEventData e) {
            var left = Chain(from); var entered = Chain(to);
            s_over = to;
            foreach (var g in left.Where(g => !entered.Contains(g))) Send<IPointerExitHandler>(g, h => h.OnPointerExit(e));
            e.pointerEnter = to;
            e.position = to == null ? e.position : (Vector2)to.transform.position;
            Input.mousePosition = e.position;
            foreach (var g in entered.Where(g => !left.Contains(g)).Reverse()) Send<IPointerEnterHandler>(g, h => h.OnPointerEnter(e));
        }

        public static void Click(string name) {
            var target = Find(name);
            var e = new PointerEventData(EventSystem.current);
            MoveTo(s_over, target, e);
            var handler = HandlerOf<IPointerClickHandler>(target);
            if (handler == null) throw new ArgumentException(name + " takes no click");
            e.pointerPress = handler;
            Send<IPointerClickHandler>(handler, h => h.OnPointerClick(e));
        }

        public static void Drag(string fromName, string toName) {
            var from = Find(fromName);
            var to = Find(toName);
            var e = new PointerEventData(EventSystem.current);
            MoveTo(s_over, from, e);
            var dragged = HandlerOf<IDragHandler>(from) ?? HandlerOf<IBeginDragHandler>(from) ?? HandlerOf<IEndDragHandler>(from);
            e.pointerPress = e.pointerDrag = dragged;
            e.dragging = true;
            Send<IBeginDragHandler>(dragged, h => h.OnBeginDrag(e));
            Send<IDragHandler>(dragged, h => h.OnDrag(e));
            Engine.Frame();
            MoveTo(from, to, e);
            Send<IDragHandler>(dragged, h => h.OnDrag(e));
            Engine.Frame();
            Send<IDropHandler>(HandlerOf<IDropHandler>(to), h => h.OnDrop(e));
            Send<IEndDragHandler>(dragged, h => h.OnEndDrag(e));
            e.dragging = false;
        }

        public static void Type(string name, string text) {
            var field = Find(name).GetComponentInChildren<InputField>();
            if (field == null) throw new ArgumentException(name + " has no input field");
            field.text = text;
            field.onEndEdit.Invoke(text);
        }

        public static void Key(string name) {
            KeyCode key;
            if (!Enum.TryParse(name, true, out key)) throw new ArgumentException("unknown key " + name);
            Input.PressKey(key);
        }

        /// <summary>Every active, enabled Text in hierarchy order, as "name: text", and every Image with art as "name: [art]".</summary>
        public static void Show(TextWriter output) {
            foreach (var line in Screen()) output.WriteLine(line);
        }
        public static IEnumerable<string> Screen() {
            foreach (var g in Engine.AllObjects())
                if (g.activeInHierarchy)
                    foreach (var shown in Shows(g)) yield return g.name + ": " + shown;
        }

        /// <summary>What one object shows: its enabled, non-empty texts, then its art as "[art]".</summary>
        public static IEnumerable<string> Shows(GameObject g) {
            foreach (var t in g.GetComponents<Text>())
                if (t.enabled && t.text.Length > 0) yield return t.text.Replace("\n", " / ");
            foreach (var i in g.GetComponents<Image>())
                if (i.enabled && i.sprite != null) yield return "[" + i.sprite.name + "]";
        }
    }
}
