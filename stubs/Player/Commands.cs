// Stand-in for the Unity player's screen and mouse: a line of text stands for what the player sees or touches.
//   "<object path> <method>"  sends that message to the object, as a button bound in the scene would (OnClick goes through NGUI);
//   "<object path> tap"       puts the finger (touch 0, mouse button 0) on the object for two frames, "<object path> press" for a second:
//                             the screen point is the object's (its collider's centre) as its camera sees it (see Touch);
//   "<object path>=<text>"    sets the value of the UIInput on that object (or of its UISlider, a number 0..1, as a drag would);
//   ""                        lists the active objects, with the text of their labels.
// A path takes the first active object it names; "<object path>#N" takes the Nth, in the order the list shows them.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace StandInHost
{
    public static class Commands
    {
        public static string Run(string line)
        {
            if (string.IsNullOrWhiteSpace(line)) return Show();
            int eq = line.IndexOf('=');
            if (eq > 0)
            {
                GameObject input = Find(line.Substring(0, eq).Trim());
                UIInput[] inputs = input != null ? input.GetComponents<UIInput>() : new UIInput[0];
                UISlider[] sliders = input != null ? input.GetComponents<UISlider>() : new UISlider[0];
                if (inputs.Length == 0 && sliders.Length > 0 && float.TryParse(line.Substring(eq + 1), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float v))
                {
                    sliders[0].value = v;
                    return "ok";
                }
                if (inputs.Length == 0) return "no UIInput at " + line.Substring(0, eq).Trim();
                inputs[0].value = line.Substring(eq + 1);
                return "ok";
            }
            int sp = line.TrimEnd().LastIndexOf(' ');
            if (sp <= 0) return "? <object path> <method> | <object path> tap | <object path> press | <object path>=<text> | empty line";
            string path = line.Substring(0, sp).Trim(), method = line.Substring(sp + 1).Trim();
            GameObject go = Find(path);
            if (go == null) return "no active object " + path;
            if (method == "tap" || method == "press") return Touch(go, method == "tap" ? 2 : (int)(1f / StandInPlayer.FrameTime));
            if (method == "OnClick") UICamera.Notify(go, method, null);
            else go.SendMessage(method);
            return "ok";
        }

        // "<path>#N": the Nth active object of that path (from 1), in Show's order; without it, GameObject.Find's first.
        static GameObject Find(string path)
        {
            int hash = path.LastIndexOf('#'), n;
            if (hash < 0 || !int.TryParse(path.Substring(hash + 1), out n) || n < 1) return GameObject.Find(path);
            string[] parts = path.Substring(0, hash).Trim('/').Split('/');
            var found = new List<GameObject>();
            foreach (GameObject go in Object.FindObjectsOfType<GameObject>())
                if (go.transform.parent == null) Collect(go.transform, parts, found);
            return n <= found.Count ? found[n - 1] : null;
        }

        static void Collect(Transform t, string[] parts, List<GameObject> found)
        {
            if (!t.gameObject.activeSelf) return;
            Transform p = t;
            int i = parts.Length - 1;
            while (i >= 0 && p != null && p.name == parts[i]) { p = p.parent; i--; }
            if (i < 0) found.Add(t.gameObject);
            foreach (Transform c in t) Collect(c, parts, found);
        }

        // A widget under a UICamera is seen through that camera and is NGUI's hovered object while the finger is down; anything else
        // is seen through Camera.main, so that a ray from it through the point hits the object's collider.
        static string Touch(GameObject go, int frames)
        {
            UICamera ui = go.GetComponentInParent<UICamera>();
            Camera cam = ui != null ? ui.GetComponent<Camera>() : Camera.main;
            Collider[] colliders = go.GetComponents<Collider>();
            Vector3 p = colliders.Length > 0 ? colliders[0].bounds.center : go.transform.position;
            Input.StandInTouch(cam != null ? cam.WorldToScreenPoint(p) : Vector3.zero, frames);
            UICamera.hoveredObject = ui != null ? go : null;
            return "ok";
        }

        // Every active object, indented under its parent, with the text of the labels on it.
        public static string Show()
        {
            var sb = new StringBuilder();
            foreach (GameObject go in Object.FindObjectsOfType<GameObject>())
                if (go.transform.parent == null) Print(go.transform, 0, sb);
            return sb.ToString();
        }

        static void Print(Transform t, int depth, StringBuilder sb)
        {
            if (!t.gameObject.activeSelf) return;
            sb.Append(' ', depth * 2).Append(t.name);
            foreach (UILabel label in t.gameObject.GetComponents<UILabel>())
                if (label.text.Length > 0) sb.Append("  \"").Append(label.text).Append('"');
            sb.Append('\n');
            foreach (Transform c in t) Print(c, depth + 1, sb);
        }
    }
}
