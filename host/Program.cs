using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Does what Unity's player does: builds the scene "Main", runs frames, and passes on the
    /// player's taps, drags and keys, read as commands one a line (see README.md).
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if ((args.Length == 2 || args.Length == 3) && args[0] == "--config-server")
            {
                // An optional third argument serves that document in place of the sample one.
                ConfigServer server = new ConfigServer(int.Parse(args[1]), args.Length == 3 ? args[2] : ConfigServer.DocumentPath);
                server.Start();
                Console.WriteLine("config server on 127.0.0.1:" + server.Port);
                Thread.Sleep(Timeout.Infinite);
            }
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--screen") SetScreen(args[i + 1]);
            }
            Start(Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? "save");
            string line;
            while (!Player.quitRequested && (line = Console.ReadLine()) != null)
            {
                try
                {
                    Console.Write(Execute(line));
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + line + ": " + e.Message);
                }
            }
            Quit();
            return 0;
        }

        /// <summary>A launch of the app: the scene "Main" is built and its first frame runs.</summary>
        public static void Start(string dataPath)
        {
            Player.Reset(dataPath);
            Player.sceneBuilder = Scene.Build;
            Player.LoadScene("Main");
            Player.Frame();
        }

        /// <summary>Screen size as WIDTHxHEIGHT@DPI, e.g. 1536x2048@264 for a tablet.</summary>
        public static void SetScreen(string spec)
        {
            string[] parts = spec.Split('x', '@');
            Screen.screenWidth = int.Parse(parts[0]);
            Screen.screenHeight = int.Parse(parts[1]);
            Screen.screenDpi = float.Parse(parts[2], CultureInfo.InvariantCulture);
        }

        /// <summary>Runs one command and returns what it prints.</summary>
        public static string Execute(string line)
        {
            // A comment starts at a '#' that begins a word; "Type#n.Method" keeps its index.
            System.Text.RegularExpressions.Match hash = System.Text.RegularExpressions.Regex.Match(line, @"(?<!\S)#");
            string[] words = (hash.Success ? line.Substring(0, hash.Index) : line).Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return "";
            switch (words[0])
            {
                case "click":
                    Click(words[1], words.Skip(2).ToArray());
                    Input.tapped = true;
                    Player.Frame();
                    return "";
                case "drag":
                    Drag(int.Parse(words[1]), int.Parse(words[2]));
                    Player.Frame();
                    return "";
                case "key":
                    Input.keysDown.Add((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                    Player.Frame();
                    return "";
                case "wait":
                    Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                    return "";
                case "show":
                    return Show(words.Length > 1 ? string.Join(" ", words.Skip(1)) : null);
                case "pause":
                    Player.Broadcast("OnApplicationPause", true);
                    return "";
                case "resume":
                    Player.Broadcast("OnApplicationPause", false);
                    Player.Frame();
                    return "";
                case "quit":
                    Player.quitRequested = true;
                    return "";
                default:
                    return "unknown command: " + words[0] + "\n";
            }
        }

        /// <summary>Frame by frame, that many seconds of the device's clock.</summary>
        public static void Wait(float seconds)
        {
            double end = Player.unscaledTime + seconds - 1e-6;
            while (Player.unscaledTime < end && !Player.quitRequested) Player.Frame();
        }

        /// <summary>Closing the app: OnApplicationQuit, then PlayerPrefs are written.</summary>
        public static void Quit()
        {
            Player.Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
            Player.quitRequested = true;
        }

        /// <summary>
        /// A tap on a button: calls the public method on the n-th active instance of the component
        /// ("Type.Method" or "Type#n.Method"), its arguments converted to the parameter types; or,
        /// given an object's name, runs its Button's onClick listeners.
        /// </summary>
        public static void Click(string target, string[] args)
        {
            int dot = target.LastIndexOf('.');
            if (dot < 0)
            {
                // An object's name: a tap on its Button runs the button's listeners.
                Player.FindActive<Button>().First(b => b.gameObject.name == target).onClick.Invoke();
                return;
            }
            string typeName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
            int index = 0;
            int sharp = typeName.IndexOf('#');
            if (sharp >= 0)
            {
                index = int.Parse(typeName.Substring(sharp + 1));
                typeName = typeName.Substring(0, sharp);
            }
            MonoBehaviour component = Player.FindActive<MonoBehaviour>()
                .Where(b => b.GetType().Name == typeName || b.GetType().FullName == typeName)
                .ElementAtOrDefault(index);
            if (component == null) throw new ArgumentException("no active " + typeName + "#" + index);
            MethodInfo method = component.GetType().GetMethods()
                .First(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            object[] values = method.GetParameters()
                .Select((p, i) => p.ParameterType.IsEnum ? Enum.Parse(p.ParameterType, args[i]) : Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture))
                .ToArray();
            try
            {
                method.Invoke(component, values);
            }
            catch (TargetInvocationException e)
            {
                Player.LogException(e.InnerException);
            }
        }

        /// <summary>
        /// One finger drags what stands on one cell onto another, through the drag interfaces as the
        /// EventSystem sends them: begin drag and drag on the topmost handler of the first cell, then
        /// the target cell's OnDrop before the dragged object's OnEndDrag.
        /// </summary>
        public static void Drag(int from, int to)
        {
            GameObject source = Map.Instance.Cells[from].gameObject, target = Map.Instance.Cells[to].gameObject;
            IBeginDragHandler handler = Player.Components<IBeginDragHandler>(source, false).LastOrDefault();
            if (handler == null) return;
            GameObject dragged = ((Component)handler).gameObject;
            PointerEventData data = new PointerEventData(dragged);
            Input.touches = 1;
            try
            {
                handler.OnBeginDrag(data);
                Input.pointer = target.transform.position;
                if (data.pointerDrag != null) (handler as IDragHandler)?.OnDrag(data);
                if (data.pointerDrag == null) return;
                foreach (IDropHandler drop in target.components.OfType<IDropHandler>().ToArray()) drop.OnDrop(data);
                (handler as IEndDragHandler)?.OnEndDrag(data);
            }
            catch (Exception e)
            {
                Player.LogException(e);
            }
        }

        /// <summary>
        /// The screen: each active object under the scene's roots (or under the named object) with
        /// its text, its sprite and its animator's last trigger.
        /// </summary>
        public static string Show(string name)
        {
            StringBuilder output = new StringBuilder();
            foreach (GameObject root in Player.Roots())
            {
                GameObject start = name == null ? root : Player.Components<Transform>(root, false).Select(t => t.gameObject).FirstOrDefault(go => go.name == name);
                if (start != null) Describe(start, 0, output);
            }
            return output.ToString();
        }

        private static void Describe(GameObject go, int depth, StringBuilder output)
        {
            if (!go.activeInHierarchy) return;
            List<string> parts = new List<string>();
            foreach (Component c in go.components)
            {
                Text text = c as Text;
                Image image = c as Image;
                Animator animator = c as Animator;
                if (text != null && text.enabled && text.text != "") parts.Add("\"" + text.text.Replace("\n", " | ") + "\"");
                // Unity draws an Image's override sprite in place of its sprite.
                Sprite sprite = image == null ? null : image.overrideSprite != null ? image.overrideSprite : image.sprite;
                if (image != null && image.enabled && sprite != null) parts.Add("[" + sprite.name + "]");
                if (animator != null && animator.triggers.Count > 0) parts.Add("<" + animator.triggers[animator.triggers.Count - 1] + ">");
            }
            output.Append(new string(' ', depth * 2)).Append(go.name).Append(parts.Count > 0 ? ": " : "").Append(string.Join(" ", parts)).Append('\n');
            foreach (Transform child in go.transform.children.ToArray()) Describe(child.gameObject, depth + 1, output);
        }
    }
}
