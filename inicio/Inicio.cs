using System;
using UnityEngine;

/// <summary>
/// Arranque del juego: hace la parte del motor de cargar las escenas (registra la intro, "Main" y los
/// prefabs), fija la pantalla vertical, carga la escena 0 y juega con las ordenes que lee de la entrada.
/// </summary>
public static class Inicio {

	public static void Main (string[] args) {
		Registrar();
		Player.Run(Console.In, Console.Out);
	}

	public static void Registrar () {
		Screen.width = 480;
		Screen.height = 800;
		Engine.RegisterScene("Intro", Escenas.crearIntro);
		Engine.RegisterScene("Main", Escenas.crearMain);
		Prefabs.registrar();
	}
}
