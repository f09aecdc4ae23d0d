// Stand-in for the Unity engine's platform services: Time, Screen, Input fed by the player, Application,
// Handheld, Resources, PlayerPrefs in a text file, and WWW over .NET's HttpClient.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
    public static class Time
    {
        public static float time;
        public static float deltaTime;
        public static float timeScale = 1;
        public static int frameCount;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed numbers here, whereas Unity reports the real screen or window size in pixels.
        /// </summary>
        public static int width = 480;
        public static int height = 800;
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
        public int fingerId;
    }

    /// <summary>Fed one frame at a time by the player (or a test) and cleared after that frame.</summary>
    public static class Input
    {
        internal static Touch? touch;
        internal static KeyCode key;

        public static void Feed(Touch? toque, KeyCode tecla)
        {
            touch = toque;
            key = tecla;
        }

        public static int touchCount { get { return touch.HasValue ? 1 : 0; } }
        public static Touch GetTouch(int indice) { return touch.Value; }
        public static bool GetKeyDown(KeyCode k) { return k != KeyCode.None && key == k; }
        /// <summary>
        /// True on the same frame as GetKeyDown, the frame the key is fed; Unity reports a key's up
        /// only on the frame it is released.
        /// </summary>
        public static bool GetKeyUp(KeyCode k) { return k != KeyCode.None && key == k; }
        /// <summary>
        /// The button number is ignored, so any button reads as the touch; Unity tells the mouse
        /// buttons apart.
        /// </summary>
        public static bool GetMouseButtonDown(int boton) { return touch.HasValue && touch.Value.phase == TouchPhase.Began; }
        public static bool GetMouseButtonUp(int boton) { return touch.HasValue && touch.Value.phase == TouchPhase.Ended; }
        /// <summary>
        /// Zero on frames with no touch fed, whereas Unity keeps the last pointer position.
        /// </summary>
        public static Vector3 mousePosition { get { return touch.HasValue ? (Vector3)touch.Value.position : Vector3.zero; } }
    }

    public static class Application
    {
        public static bool isEditor { get { return false; } }
        public static int loadedLevel { get { return Engine.loadedLevel; } }
        public static string loadedLevelName { get { return Engine.LevelName(Engine.loadedLevel); } }

        public static void OpenURL(string url) { Console.WriteLine("[Application] OpenURL: " + url); }

        public static void Quit()
        {
            Console.WriteLine("[Application] Quit");
            Engine.quit = true;
        }

        /// <summary>Loads at the end of the frame.</summary>
        public static void LoadLevel(string nombre) { Engine.RequestLevel(nombre); }

        public static void LoadLevel(int indice) { Engine.RequestLevel(indice); }
    }

    public static class Handheld
    {
        /// <summary>
        /// Only prints a line, whereas Unity makes the device vibrate.
        /// </summary>
        public static void Vibrate() { Console.WriteLine("[Handheld] Vibrate"); }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Engine.LoadPrefab(path); }
    }

    /// <summary>Kept in a plain text file, one "int|string key value" line each, whose path the environment
    /// variable PLAYERPREFS_FILE names (PlayerPrefs.txt in the working folder by default).</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> valores;

        static Dictionary<string, object> Valores
        {
            get
            {
                if (valores != null) return valores;
                valores = new Dictionary<string, object>();
                if (File.Exists(Archivo))
                    foreach (string linea in File.ReadAllLines(Archivo))
                    {
                        string[] partes = linea.Split('\t');
                        if (partes.Length == 3) valores[partes[1]] = partes[0] == "int" ? (object)int.Parse(partes[2]) : partes[2];
                    }
                return valores;
            }
        }

        static string Archivo
        {
            get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.txt"; }
        }

        static void Guardar()
        {
            File.WriteAllLines(Archivo, Valores.Select(p => (p.Value is int ? "int" : "string") + "\t" + p.Key + "\t" + p.Value));
        }

        public static int GetInt(string clave) { object v; return Valores.TryGetValue(clave, out v) && v is int ? (int)v : 0; }
        public static string GetString(string clave) { object v; return Valores.TryGetValue(clave, out v) && v is string ? (string)v : ""; }
        public static bool HasKey(string clave) { return Valores.ContainsKey(clave); }

        public static void SetInt(string clave, int valor) { Valores[clave] = valor; Guardar(); }
        public static void SetString(string clave, string valor) { Valores[clave] = valor; Guardar(); }

        public static void DeleteAll()
        {
            Valores.Clear();
            Guardar();
        }
    }

    public class WWWForm
    {
        internal List<KeyValuePair<string, string>> campos = new List<KeyValuePair<string, string>>();

        public void AddField(string clave, string valor) { campos.Add(new KeyValuePair<string, string>(clave, valor)); }
        public void AddField(string clave, int valor) { AddField(clave, valor.ToString()); }
    }

    /// <summary>A download over HttpClient (which honours http_proxy); the request is finished when the
    /// constructor returns, so the coroutine that yields it goes on at the next frame.</summary>
    public class WWW
    {
        static HttpClient cliente;
        byte[] datos = new byte[0];
        public string error;
        public readonly string url;

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            if (cliente == null) cliente = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
            try
            {
                HttpResponseMessage respuesta = form == null ? cliente.GetAsync(url).Result
                    : cliente.PostAsync(url, new FormUrlEncodedContent(form.campos)).Result;
                datos = respuesta.Content.ReadAsByteArrayAsync().Result;
                if (!respuesta.IsSuccessStatusCode) error = (int)respuesta.StatusCode + " " + respuesta.ReasonPhrase;
            }
            catch (Exception ex)
            {
                error = (ex.InnerException ?? ex).Message;
            }
        }

        public bool isDone { get { return true; } }
        public byte[] bytes { get { return datos; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(datos); } }

        /// <summary>The PNG's own width and height, named after the file of its address.</summary>
        public Texture2D texture
        {
            get
            {
                bool png = datos.Length >= 24 && datos[1] == 'P' && datos[2] == 'N' && datos[3] == 'G';
                Texture2D t = png ? new Texture2D(BigEndian(16), BigEndian(20)) : new Texture2D(8, 8);
                t.name = Path.GetFileName(new Uri(url).AbsolutePath);
                return t;
            }
        }

        int BigEndian(int i) { return (datos[i] << 24) | (datos[i + 1] << 16) | (datos[i + 2] << 8) | datos[i + 3]; }
    }
}
