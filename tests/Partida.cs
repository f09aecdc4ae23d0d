using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Una partida por prueba, arrancada como la arranca el programa: el estado estatico como al abrirlo,
/// un archivo de preferencias propio y el servidor de contenido en un puerto propio con datos de prueba.
/// Se juega solo con la entrada del reproductor (toques, arrastres, la tecla atras y el tiempo).
/// </summary>
public sealed class Partida : IDisposable {

	static readonly Dictionary<FieldInfo, object> estadoInicial = capturar();

	public readonly string carpeta = Path.Combine(Path.GetTempPath(), "partida-" + Guid.NewGuid().ToString("N"));
	public readonly StringWriter salida = new StringWriter();
	public string pantalla;
	readonly TextWriter consola = Console.Out;
	readonly int puerto = puertoLibre();
	WebApplication servidor;

	public Partida (int categorias = 3, bool conServidor = true) {
		DatosPrueba.escribir(Path.Combine(carpeta, "datos"), categorias);
		Console.SetOut(salida);
		if(conServidor) {
			servidor = Servidor.Crear(Path.Combine(carpeta, "datos"), "http://127.0.0.1:" + puerto);
			servidor.StartAsync().Wait();
		}
	}

	/// <summary>
	/// Abre el programa: estado de recien abierto, escena 0 y a jugar hasta que el juego espera.
	/// </summary>
	public Partida abrir (Action antes = null) {
		preparar(antes);
		Player.Start();
		Player.RunUntilIdle();
		pantalla = Player.Describe();
		return this;
	}

	/// <summary>
	/// Deja el programa como recien abierto, con la escena 0 sin cargar todavia.
	/// </summary>
	public void preparar (Action antes = null) {
		foreach(KeyValuePair<FieldInfo, object> campo in estadoInicial) {
			object valor = campo.Value;
			if(valor is Array) {
				valor = ((Array)valor).Clone();
			} else if(valor is ICollection) {
				valor = Activator.CreateInstance(valor.GetType());
			}
			campo.Key.SetValue(null, valor);
		}
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(carpeta, "prefs.txt"));
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + puerto);
		Inicio.Registrar();
		if(antes != null) {
			antes();
		}
	}

	/// <summary>
	/// Abre el programa ya pasada la pregunta de inicio de sesion (salteada).
	/// </summary>
	public Partida abrirSinLogin () {
		abrir(() => PlayerPrefs.SetInt("aceptaLogueo", 0));
		return this;
	}

	public string hacer (string orden) {
		pantalla = Player.Execute(orden);
		return pantalla;
	}

	public bool seImprimio (string texto) {
		return salida.ToString().Contains(texto);
	}

	public GameObject objeto (string nombre) {
		return GameObject.Find(nombre);
	}

	/// <summary>
	/// Toca las teclas activas que llevan cada letra de la palabra.
	/// </summary>
	public void escribir (string palabra) {
		foreach(char letra in palabra.Replace(" ", "")) {
			GameObject tecla = ControladorTeclado.instancia.teclas.First(t => t != null && t.activeInHierarchy
				&& t.GetComponent<BoxCollider2D>().enabled && t.transform.Find("Letra").GetComponent<TextMesh>().text == letra.ToString());
			Player.Tap(tecla.GetComponent<BoxCollider2D>());
			Player.RunUntilIdle();
		}
		pantalla = Player.Describe();
	}

	/// <summary>
	/// De la pantalla de titulo a la grilla de niveles de la categoria n (0 es la primera).
	/// </summary>
	public void irACategoria (int n) {
		hacer("tocar BotonJugar");
		Player.Tap(ControladorCategorias.instancia.bloquesCategoria[n].transform.Find("Contenedor/FondoCategoria").GetComponent<BoxCollider2D>());
		Player.RunUntilIdle();
		pantalla = Player.Describe();
	}

	/// <summary>
	/// Desde la grilla: toca el nivel y deja pasar el anuncio hasta el cartel de accion.
	/// </summary>
	public void alCartel (int nivel) {
		hacer("tocar Pantallas/" + nivel + "/Fondo");
		hacer("esperar 3");
	}

	/// <summary>
	/// Desde la grilla: el nivel, pasado el anuncio, con su pregunta en pantalla.
	/// </summary>
	public void jugarNivel (int nivel) {
		alCartel(nivel);
		hacer("tocar cartelAccion");
	}

	/// <summary>
	/// Responde bien la pregunta en pantalla; el juego sigue solo hasta el cartel del nivel siguiente.
	/// </summary>
	public void responder () {
		escribir(GameManager.respuestaCorrecta);
	}

	/// <summary>
	/// Desde el cartel de accion: deja pasar el anuncio si lo hay, toca el cartel y responde bien.
	/// </summary>
	public void resolverNivel () {
		if(objeto("ads(Clone)") != null) {
			hacer("esperar 3");
		}
		hacer("tocar cartelAccion");
		responder();
	}

	/// <summary>
	/// Desde la grilla de niveles, los nueve niveles de la categoria.
	/// </summary>
	public void jugarCategoria () {
		jugarNivel(0);
		responder();
		for(int i = 1; i < 9; i++) {
			resolverNivel();
		}
	}

	public void Dispose () {
		Console.SetOut(consola);
		if(servidor != null) {
			servidor.StopAsync().Wait();
		}
		Directory.Delete(carpeta, true);
		Assert.Empty(Engine.errors);
	}

	static Dictionary<FieldInfo, object> capturar () {
		Dictionary<FieldInfo, object> estado = new Dictionary<FieldInfo, object>();
		foreach(Type tipo in typeof(GameManager).Assembly.GetTypes()) {
			if(tipo.IsGenericTypeDefinition) {
				continue;
			}
			foreach(FieldInfo f in tipo.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				if(!f.IsLiteral && !f.IsInitOnly) {
					estado[f] = f.GetValue(null);
				}
			}
		}
		return estado;
	}

	static int puertoLibre () {
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int p = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return p;
	}
}
