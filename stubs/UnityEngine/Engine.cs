// Stand-in for the Unity engine's runtime: the registered scenes and prefabs, the scene objects, and the frame loop
// (Start, Update, Invoke, coroutines, clips, destroys, scene loads) in a fixed step of game time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Game time of one frame, before Time.timeScale.</summary>
        public const float FrameTime = 0.02f;

        internal static long creationCounter;
        internal static List<GameObject> sceneObjects = new List<GameObject>();
        internal static bool loading, copying, buildingPrefab;
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Object> toDestroy = new List<Object>();
        static List<InvokeCall> invokes = new List<InvokeCall>();
        static List<Action> deferred = new List<Action>();
        static List<string> sceneNames = new List<string>();
        static List<Action> sceneBuilders = new List<Action>();
        static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static int pendingLevel = -1;
        internal static double time;
        internal static int loadedLevel;

        /// <summary>Set by Application.Quit: the run ends.</summary>
        public static bool quit;

        /// <summary>Exceptions thrown by the game's scripts; the engine logs them and goes on, as Unity does.</summary>
        public static List<string> errors = new List<string>();

        class InvokeCall
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
            public float rate;
        }

        public static void RegisterScene(string nombre, Action construir)
        {
            sceneNames.Add(nombre);
            sceneBuilders.Add(construir);
        }

        /// <summary>A prefab is no part of the scene: no Awake, Start or Update, and Find does not see it.</summary>
        public static void RegisterPrefab(string nombre, Func<GameObject> construir)
        {
            buildingPrefab = true;
            try { prefabs[nombre] = construir(); prefabs[nombre].name = nombre; }
            finally { buildingPrefab = false; }
        }

        internal static Object LoadPrefab(string nombre)
        {
            GameObject go;
            return prefabs.TryGetValue(nombre, out go) ? go : null;
        }

        internal static string LevelName(int indice) { return sceneNames[indice]; }

        internal static void RequestLevel(string nombre) { pendingLevel = sceneNames.IndexOf(nombre); }

        internal static void RequestLevel(int indice) { pendingLevel = indice; }

        public static void Defer(Action accion) { deferred.Add(accion); }

        /// <summary>Creates all the scene's objects and sets their fields, then calls Awake and OnEnable on the
        /// active ones.</summary>
        public static void LoadScene(int indice)
        {
            // The old scene's objects are only marked destroyed: OnDisable and OnDestroy are not
            // called, as Unity does when it unloads a scene.
            foreach (GameObject go in sceneObjects) MarkDestroyed(go);
            sceneObjects.Clear();
            coroutines.Clear();
            invokes.Clear();
            deferred.Clear();
            toDestroy.Clear();
            loadedLevel = indice;
            loading = true;
            try { sceneBuilders[indice](); }
            finally { loading = false; }
            foreach (GameObject go in sceneObjects.ToArray())
                if (go.activeInHierarchy && !go.destroyed)
                    foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray()) Awaken(mb);
        }

        /// <summary>True while the game still has work under way: a coroutine waiting, a one-shot Invoke
        /// pending, a clip playing, a destroy or a scene load to come.</summary>
        public static bool Busy
        {
            get
            {
                return pendingLevel >= 0 || deferred.Count > 0 || toDestroy.Count > 0
                    || coroutines.Any(c => !c.done && Alive(c.owner) && c.owner.gameObject.activeInHierarchy)
                    || invokes.Any(i => i.rate < 0 && Alive(i.owner))
                    || ActiveComponents<Animation>().Any(a => a.isPlaying)
                    || ActiveComponents<MonoBehaviour>().Any(mb => mb.enabled && !mb.started);
            }
        }

        public static void Frame()
        {
            Time.frameCount++;
            // Every frame advances game time by the same fixed step, unlike Unity, where deltaTime
            // follows the real time each frame takes.
            Time.deltaTime = FrameTime * Time.timeScale;
            time += Time.deltaTime;
            Time.time = (float)time;

            Action[] acciones = deferred.ToArray();
            deferred.Clear();
            foreach (Action a in acciones) Protect(a);

            foreach (MonoBehaviour mb in ActiveComponents<MonoBehaviour>())
                if (Alive(mb) && mb.enabled && !mb.started && mb.gameObject.activeInHierarchy)
                {
                    mb.started = true;
                    IEnumerator rutina = Call(mb, "Start", null) as IEnumerator;
                    if (rutina != null) mb.StartCoroutine(rutina);
                }
            foreach (MonoBehaviour mb in ActiveComponents<MonoBehaviour>())
                if (Alive(mb) && mb.enabled && mb.started && mb.gameObject.activeInHierarchy) Call(mb, "Update", null);

            foreach (InvokeCall inv in invokes.ToArray())
            {
                if (!Alive(inv.owner)) { invokes.Remove(inv); continue; }
                if (time + 1e-6 < inv.due) continue;
                if (inv.rate < 0) invokes.Remove(inv); else inv.due += inv.rate;
                Call(inv.owner, inv.method, null);
            }

            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || !Alive(co.owner) || !co.owner.gameObject.activeInHierarchy) { coroutines.Remove(co); continue; }
                if (co.lastFrame >= Time.frameCount || time + 1e-6 < co.resumeAt) continue;
                if (co.waitingFor != null && !co.waitingFor.done) continue;
                co.lastFrame = Time.frameCount;
                Step(co);
                if (co.done) coroutines.Remove(co);
            }

            foreach (Animation a in ActiveComponents<Animation>()) a.Advance(Time.deltaTime);

            Object[] destruir = toDestroy.ToArray();
            toDestroy.Clear();
            // Objects and components go without any OnDisable or OnDestroy call, which Unity sends
            // to the behaviours it destroys.
            foreach (Object o in destruir)
            {
                GameObject go = o as GameObject;
                if (go != null)
                {
                    if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                    MarkDestroyed(go);
                }
                else if (o is Component && !o.destroyed)
                {
                    o.destroyed = true;
                    ((Component)o).gameObject.components.Remove((Component)o);
                }
            }
            if (destruir.Length > 0) sceneObjects.RemoveAll(go => go.destroyed);

            if (pendingLevel >= 0)
            {
                int nivel = pendingLevel;
                pendingLevel = -1;
                LoadScene(nivel);
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            Walk(go, g =>
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
            });
        }

        internal static bool Alive(Component c) { return c != null && c.gameObject != null; }

        internal static List<T> ActiveComponents<T>() where T : class
        {
            List<T> lista = new List<T>();
            foreach (GameObject go in sceneObjects)
                if (!go.destroyed && go.activeInHierarchy) lista.AddRange(go.components.OfType<T>());
            return lista;
        }

        internal static void Walk(GameObject go, Action<GameObject> accion)
        {
            accion(go);
            foreach (Transform hijo in go.transform.children.ToArray()) Walk(hijo.gameObject, accion);
        }

        /// <summary>As Unity's serializer leaves them, public arrays and strings that nothing set are empty.</summary>
        internal static void FillEmptyFields(Component c)
        {
            if (!(c is MonoBehaviour)) return;
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.GetValue(c) != null) continue;
                if (f.FieldType == typeof(string)) f.SetValue(c, "");
                else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
            }
        }

        internal static void Awaken(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.awoken) return;
            mb.awoken = true;
            Call(mb, "Awake", null);
            if (mb.enabled && Alive(mb)) Call(mb, "OnEnable", null);
        }

        internal static void Activated(GameObject go)
        {
            Walk(go, g =>
            {
                if (!g.activeInHierarchy) return;
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (!mb.awoken) Awaken(mb);
                    else if (mb.enabled) Call(mb, "OnEnable", null);
                }
            });
        }

        /// <summary>Deactivating an object stops its behaviours' coroutines, as in Unity.</summary>
        internal static void Deactivated(GameObject go)
        {
            HashSet<GameObject> apagados = new HashSet<GameObject>();
            Walk(go, g => apagados.Add(g));
            // Only the coroutines stop; OnDisable is not called, though Unity calls it on each
            // enabled behaviour that deactivation turns off.
            coroutines.RemoveAll(c => apagados.Contains(c.owner.gameObject));
        }

        /// <summary>Deep-copies a GameObject with its children and components, then wakes the copy.</summary>
        internal static GameObject Instantiate(GameObject original, Vector3 posicion)
        {
            Dictionary<Object, Object> copias = new Dictionary<Object, Object>();
            GameObject raiz;
            copying = true;
            try
            {
                raiz = CopyTree(original, null, copias);
                foreach (KeyValuePair<Object, Object> par in copias)
                    if (par.Key is Component) ((Component)par.Value).CopyFrom((Component)par.Key, copias);
                raiz.name = original.name + "(Clone)";
                raiz.transform.position = posicion;
            }
            finally { copying = false; }
            Walk(raiz, g =>
            {
                if (g.activeInHierarchy && !g.destroyed)
                    foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray()) Awaken(mb);
            });
            return raiz;
        }

        static GameObject CopyTree(GameObject origen, Transform padre, Dictionary<Object, Object> copias)
        {
            GameObject go = new GameObject(origen.name);
            go.tag = origen.tag;
            go.layer = origen.layer;
            go.SetActive(origen.activeSelf);
            copias[origen] = go;
            copias[origen.transform] = go.transform;
            foreach (Component c in origen.components.Skip(1)) copias[c] = go.AddComponentInternal(c.GetType());
            if (padre != null) go.transform.Attach(padre);
            foreach (Transform hijo in origen.transform.children) CopyTree(hijo.gameObject, go.transform, copias);
            return go;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator rutina)
        {
            if (rutina == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Console.Error.WriteLine("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, lastFrame = Time.frameCount };
            co.stack.Push(rutina);
            Step(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            while (true)
            {
                IEnumerator e = co.stack.Peek();
                bool sigue;
                try { sigue = e.MoveNext(); }
                catch (Exception ex) { LogError(ex); co.done = true; return; }
                if (!sigue)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { co.done = true; return; }
                    continue;
                }
                object actual = e.Current;
                if (actual is IEnumerator) { co.stack.Push((IEnumerator)actual); continue; }
                WaitForSeconds espera = actual as WaitForSeconds;
                // Any yield other than WaitForSeconds or a coroutine, WaitForEndOfFrame included,
                // resumes on a later frame; Unity resumes WaitForEndOfFrame at the end of the same
                // frame.
                co.resumeAt = espera != null ? time + espera.seconds : 0;
                co.waitingFor = actual as Coroutine;
                return;
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string metodo, float tiempo, float intervalo)
        {
            invokes.Add(new InvokeCall { owner = owner, method = metodo, due = time + tiempo, rate = intervalo });
        }

        /// <summary>Calls a method by name, private ones too, as Unity's messages do.</summary>
        internal static object Call(MonoBehaviour mb, string metodo, object[] argumentos)
        {
            int cantidad = argumentos == null ? 0 : argumentos.Length;
            string clave = mb.GetType().FullName + "." + metodo + "/" + cantidad;
            MethodInfo m;
            if (!methods.TryGetValue(clave, out m))
            {
                for (Type t = mb.GetType(); m == null && t != null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == metodo && x.GetParameters().Length == cantidad);
                methods[clave] = m;
            }
            if (m == null) return null;
            try { return m.Invoke(mb, argumentos); }
            catch (TargetInvocationException ex) { LogError(ex.InnerException); return null; }
        }

        static void Protect(Action a)
        {
            try { a(); }
            catch (Exception ex) { LogError(ex); }
        }

        static void LogError(Exception ex)
        {
            errors.Add(ex.ToString());
            Console.Error.WriteLine(ex);
        }
    }
}
