// Stand-in for the phone's screen and touch: reads one command a line, feeds the engine's input, runs frames until
// the game waits for the player, and prints the screen as text (the camera's X, the texts shown meanwhile, the
// visible texts and images, and a numbered list of what can be tapped).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Player
    {
        /// <summary>The most game time run while waiting for the game to wait.</summary>
        public const float MaxWait = 60;

        static List<Collider2D> lastList = new List<Collider2D>();

        /// <summary>Texts shown while a command runs, in the order they appeared; null between commands.</summary>
        static List<string> shown;
        static HashSet<string> known;

        public static void Run(TextReader entrada, TextWriter salida)
        {
            salida.WriteLine(Start());
            string linea;
            while (!Engine.quit && (linea = entrada.ReadLine()) != null)
            {
                if (linea.Trim() == "") continue;
                string pantalla = Execute(linea);
                if (!Engine.quit) salida.WriteLine(pantalla);
            }
        }

        /// <summary>Loads scene 0 and prints it; the first command goes on from there.</summary>
        public static string Start()
        {
            Engine.LoadScene(0);
            return Describe();
        }

        /// <summary>tocar N|NAME, arrastrar N|NAME DY, atras, esperar S, ver.</summary>
        public static string Execute(string orden)
        {
            string[] p = orden.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            shown = new List<string>();
            known = new HashSet<string>(Texts());
            switch (p[0])
            {
                case "tocar": Tap(Target(p[1])); break;
                case "arrastrar": Drag(Target(p[1]), float.Parse(p[2], CultureInfo.InvariantCulture)); break;
                case "atras": Back(); break;
                case "esperar": Wait(float.Parse(p[1], CultureInfo.InvariantCulture)); break;
                case "ver": break;
                default: shown = null; return "unknown command: " + orden;
            }
            RunUntilIdle();
            string pantalla = Describe();
            shown = null;
            return pantalla;
        }

        static Collider2D Target(string cual)
        {
            int n;
            if (int.TryParse(cual, out n)) return n >= 1 && n <= lastList.Count ? lastList[n - 1] : null;
            return Tappables().FirstOrDefault(c => ("/" + Path(c.gameObject)).EndsWith("/" + cual));
        }

        public static void Tap(Collider2D c)
        {
            if (c == null) { Console.WriteLine("[Player] nothing to tap there"); return; }
            Vector2 punto = Camera.main.WorldToScreenPoint(c.bounds.center);
            TouchFrame(punto, TouchPhase.Began);
            TouchFrame(punto, TouchPhase.Ended);
        }

        /// <summary>Drags from the object's centre by dy world units over a few frames.</summary>
        public static void Drag(Collider2D c, float dy)
        {
            if (c == null) { Console.WriteLine("[Player] nothing to drag there"); return; }
            Vector3 centro = c.bounds.center;
            TouchFrame(Camera.main.WorldToScreenPoint(centro), TouchPhase.Began);
            const int pasos = 5;
            for (int i = 1; i <= pasos; i++)
                TouchFrame(Camera.main.WorldToScreenPoint(centro + new Vector3(0, dy * i / pasos, 0)), TouchPhase.Moved);
            TouchFrame(Camera.main.WorldToScreenPoint(centro + new Vector3(0, dy, 0)), TouchPhase.Ended);
        }

        static void TouchFrame(Vector2 punto, TouchPhase fase)
        {
            Input.Feed(new Touch { position = punto, phase = fase }, KeyCode.None);
            Frame();
            Input.Feed(null, KeyCode.None);
            // The finger is up for a frame after the touch ends.
            if (fase == TouchPhase.Ended) Frame();
        }

        /// <summary>One frame; while a command runs, notes the texts that it showed.</summary>
        static void Frame()
        {
            Engine.Frame();
            if (shown == null) return;
            foreach (string t in Texts())
                if (known.Add(t)) shown.Add(t);
        }

        /// <summary>The phone's back key, for one frame.</summary>
        public static void Back()
        {
            Input.Feed(null, KeyCode.Escape);
            Frame();
            Input.Feed(null, KeyCode.None);
        }

        public static void Wait(float segundos)
        {
            for (int i = 0; i < Math.Round(segundos / Engine.FrameTime) && !Engine.quit; i++) Frame();
        }

        public static void RunUntilIdle()
        {
            for (int i = 0; i < MaxWait / Engine.FrameTime && Engine.Busy && !Engine.quit; i++) Frame();
        }

        /// <summary>Active, with an enabled collider, and in the camera's view.</summary>
        public static List<Collider2D> Tappables()
        {
            Camera camara = Camera.main;
            return Engine.ActiveComponents<Collider2D>()
                .Where(c => c.enabled && c.bounds.size.x > 0 && c.bounds.size.y > 0 && camara.Sees(c.bounds)).ToList();
        }

        /// <summary>Visible texts: TextMesh and UI Text in view, and active GUITexts.</summary>
        public static List<string> Texts()
        {
            Camera camara = Camera.main;
            List<string> textos = new List<string>();
            foreach (GameObject go in Engine.sceneObjects)
            {
                if (!go.activeInHierarchy) continue;
                string texto = Text(go);
                bool enVista = go.GetComponent<GUIText>() != null
                    || (go.transform.lossyScale.x != 0 && camara.Sees(new Bounds(go.transform.position, Vector3.zero)));
                if (!string.IsNullOrEmpty(texto) && enVista) textos.Add(Path(go) + ": " + texto);
            }
            return textos;
        }

        static string Text(GameObject go)
        {
            TextMesh tm = go.GetComponent<TextMesh>();
            UI.Text ui = go.GetComponent<UI.Text>();
            GUIText gt = go.GetComponent<GUIText>();
            return tm != null ? tm.text : (ui != null ? ui.text : (gt != null && gt.enabled ? gt.text : null));
        }

        static IEnumerable<string> TextsWithin(GameObject go)
        {
            return go.GetComponentsInChildren<Component>().Select(c => Text(c.gameObject)).Where(t => !string.IsNullOrEmpty(t)).Distinct();
        }

        public static string Path(GameObject go)
        {
            Transform padre = go.transform.parent;
            return padre == null ? go.name : Path(padre.gameObject) + "/" + go.name;
        }

        /// <summary>Visible sprites in view that can't be tapped, as their path and sprite's name.</summary>
        public static List<string> Images()
        {
            Camera camara = Camera.main;
            return Engine.ActiveComponents<SpriteRenderer>()
                .Where(r => r.enabled && r.sprite != null && r.color.a > 0 && r.material.color.a > 0 && r.bounds.size.x > 0 && r.bounds.size.y > 0
                    && camara.Sees(r.bounds) && !lastList.Any(c => c.gameObject == r.gameObject))
                .Select(r => Path(r.gameObject) + " [" + r.sprite.name + "]").ToList();
        }

        public static string Describe()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("== screen x=" + Camera.main.transform.position.x.ToString(CultureInfo.InvariantCulture));
            List<string> visibles = Texts();
            List<string> idos = shown == null ? new List<string>() : shown.Where(t => !visibles.Contains(t)).ToList();
            if (idos.Count > 0) sb.AppendLine("  shown meanwhile:");
            foreach (string t in idos) sb.AppendLine("    " + t);
            foreach (string t in visibles) sb.AppendLine("  " + t);
            lastList = Tappables();
            foreach (string i in Images()) sb.AppendLine("  " + i);
            for (int i = 0; i < lastList.Count; i++)
            {
                GameObject go = lastList[i].gameObject;
                SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
                List<string> textos = TextsWithin(go).ToList();
                if (textos.Count == 0 && go.transform.parent != null)
                    textos = go.transform.parent.children.Select(c => Text(c.gameObject)).Where(t => !string.IsNullOrEmpty(t)).ToList();
                sb.AppendLine(string.Format("  {0}. {1} [{2}]{3}", i + 1, Path(go), sr != null && sr.sprite != null ? sr.sprite.name : "",
                    textos.Count > 0 ? " \"" + string.Join("\" \"", textos) + "\"" : ""));
            }
            return sb.ToString().TrimEnd();
        }
    }
}
