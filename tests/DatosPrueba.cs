/*
 * Writes a content folder for tests in the layout the content server reads: categorias.json and
 * one questions file per category under the package folder, apps.json at the top, and PNG copies
 * under img. Every category gets the same nine answers, so a test knows each level's word
 * beforehand.
 */
using System.IO;
using System.Linq;
using System.Text.Json;

/// <summary>
/// Datos de prueba para el servidor de contenido: n categorias de nueve preguntas con las mismas
/// respuestas, la primera con imagen, informacion y link, la segunda de dos palabras; y diez apps, mas
/// de las que entran en la pantalla.
/// </summary>
public static class DatosPrueba {

	/// <summary>
	/// Index 0 carries the image, info and link, index 1 has two words, and index 2 has an empty
	/// tipo.
	/// </summary>
	public static readonly string[] respuestas = { "sol", "mar azul", "nube", "rio", "pez", "flor", "arbol", "casa", "tren" };

	public const string INFO = "El sol es una estrella";
	public const string LINK = "https://info.example/sol";

	public static void escribir (string carpeta, int categorias) {
		string paquete = Path.Combine(carpeta, "com.exampleapps.adivinaLaPalabra");
		Directory.CreateDirectory(Path.Combine(paquete, "preguntas"));
		Directory.CreateDirectory(Path.Combine(carpeta, "img", "adivina-la-palabra"));
		Directory.CreateDirectory(Path.Combine(carpeta, "img", "apps"));
		guardar(Path.Combine(paquete, "categorias.json"), new {
			categorias = Enumerable.Range(1, categorias).Select(c => new { id = c.ToString(), nombre = "Categoria " + c, puntaje_preguntas = "20" })
		});
		for(int c = 1; c <= categorias; c++) {
			// The file is named after the category id written above, and question ids are c * 100
			// + i, so category 2's third question is "202".
			guardar(Path.Combine(paquete, "preguntas", c + ".json"), new {
				preguntas = respuestas.Select((r, i) => new {
					id = (c * 100 + i).ToString(), respuesta = r, img = i == 0 ? "sol.png" : "", tipo = i == 2 ? "" : "Cosa",
					info = i == 0 ? INFO : "", link = i == 0 ? LINK : "", tiempo_respuesta = "30"
				})
			});
		}
		guardar(Path.Combine(carpeta, "apps.json"), new {
			apps = Enumerable.Range(1, 10).Select(a => new { nombre = "App " + a, comentario = "Comentario " + a, url = "market://details?id=com.prueba.app" + a, img = "app" + a + ".png" })
		});
		string imagen = Path.Combine(raiz(), "stubs", "servidor", "datos", "img", "adivina-la-palabra", "perro.png");
		// File.Copy throws when the target exists, so escribir needs a folder not written before.
		File.Copy(imagen, Path.Combine(carpeta, "img", "adivina-la-palabra", "sol.png"));
		for(int a = 1; a <= 10; a++) {
			File.Copy(imagen, Path.Combine(carpeta, "img", "apps", "app" + a + ".png"));
		}
	}

	static void guardar (string archivo, object valor) {
		File.WriteAllText(archivo, JsonSerializer.Serialize(valor));
	}

	/// <summary>
	/// Climbs from the working directory until a folder holds Juego.csproj, so the image is found
	/// from whatever folder the tests run in.
	/// </summary>
	static string raiz () {
		string d = Directory.GetCurrentDirectory();
		while(!File.Exists(Path.Combine(d, "Juego.csproj"))) {
			d = Path.GetDirectoryName(d);
		}
		return d;
	}
}
