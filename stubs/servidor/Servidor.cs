// Stand-in for the game's content server: not the real server rebuilt, just a small plain server answering from a data folder.
using System;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

/// <summary>
/// Answers what Datos requests from GameManager.urlWebServer. The game reaches it as an HTTP
/// proxy, so requests arrive in absolute form and are routed by their path alone. Layout of the
/// data folder: paquete/categorias.json, paquete/preguntas/categoria.json, apps.json and
/// img/carpeta/archivo. An unknown package or category answers false; a missing image, 404.
/// </summary>
public class Servidor {
	
	private const string FALLA = "false";
	
	private static readonly JsonSerializerOptions opciones = new JsonSerializerOptions {
		Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
	};
	
	/// <summary>Usage: Servidor puerto carpetaDatos. Listens on 127.0.0.1 only.</summary>
	public static void Main(string[] args) {
		int puerto;
		if (args.Length != 2 || !int.TryParse(args[0], out puerto)) {
			Console.Error.WriteLine("Uso: Servidor <puerto> <carpetaDatos>");
			Environment.ExitCode = 2;
			return;
		}
		WebApplication app = Crear(args[1], "http://127.0.0.1:" + puerto);
		Console.WriteLine("Servidor de contenido en http://127.0.0.1:" + puerto + " con datos de " + Path.GetFullPath(args[1]));
		app.Run();
	}
	
	/// <summary>
	/// Builds the app bound to url (for example "http://127.0.0.1:5005") with its routes mapped;
	/// it is returned not yet started.
	/// </summary>
	public static WebApplication Crear(string carpetaDatos, string url) {
		string raiz = Path.GetFullPath(carpetaDatos);
		WebApplicationBuilder constructor = WebApplication.CreateSlimBuilder(new WebApplicationOptions {
			Args = new[] { "--hostBuilder:reloadConfigOnChange=false" },
			ContentRootPath = raiz
		});
		constructor.Logging.SetMinimumLevel(LogLevel.Warning);
		WebApplication app = constructor.Build();
		app.Urls.Add(url);
		
		app.MapGet("/apps/paquetes/request/categorias/{paquete}", (string paquete) => Json(Leer(raiz, paquete, "categorias.json")));
		
		app.MapGet("/apps/paquetes/request/apps", () => Json(Leer(raiz, "apps.json")));
		
		// Answers the first cantidad questions of the posted category, in file order.
		app.MapPost("/apps/paquetes/request/preguntas/{paquete}", async (string paquete, HttpRequest pedido) => {
			if (!pedido.HasFormContentType) {
				return Json(FALLA);
			}
			IFormCollection form = await pedido.ReadFormAsync();
			string texto = Leer(raiz, paquete, "preguntas", form["categoria"].ToString() + ".json");
			int cantidad;
			if (texto == FALLA || !int.TryParse(form["cantidad"].ToString(), out cantidad) || cantidad < 0) {
				return Json(FALLA);
			}
			JsonArray todas = JsonNode.Parse(texto)["preguntas"].AsArray();
			JsonArray primeras = new JsonArray();
			for (int i = 0; i < Math.Min(cantidad, todas.Count); i++) {
				primeras.Add(todas[i].DeepClone());
			}
			return Json(new JsonObject { ["preguntas"] = primeras }.ToJsonString(opciones));
		});
		
		app.MapGet("/apps/paquetes/img/{carpeta}/{archivo}", (string carpeta, string archivo) => {
			string ruta = Ruta(raiz, "img", carpeta, archivo);
			return ruta != null && File.Exists(ruta) ? Results.Bytes(File.ReadAllBytes(ruta), "image/png") : Results.NotFound();
		});
		
		return app;
	}
	
	private static IResult Json(string texto) {
		return Results.Text(texto, "application/json; charset=utf-8");
	}
	
	/// <summary>The file's text as stored, or false when it does not exist.</summary>
	private static string Leer(string raiz, params string[] partes) {
		string ruta = Ruta(raiz, partes);
		return ruta != null && File.Exists(ruta) ? File.ReadAllText(ruta).Trim() : FALLA;
	}
	
	/// <summary>Joins plain names under raiz; null if any part could leave the folder.</summary>
	private static string Ruta(string raiz, params string[] partes) {
		foreach (string parte in partes) {
			if (string.IsNullOrEmpty(parte) || parte == ".." || parte != Path.GetFileName(parte)) {
				return null;
			}
		}
		return Path.Combine(raiz, Path.Combine(partes));
	}
}
