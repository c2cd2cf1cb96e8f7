/*
 * Runs end-to-end tests against MaeArchivo_Form.aspx over HTTP. The Sitio fixture deletes the
 * database file, starts the site with "bash start" and polls until it answers. Before each test,
 * Pruebas empties Documento, Indice and MaeArchivo. It then drives the page by posting the
 * previous response's hidden form state together with chosen fields. Each test checks the returned
 * HTML and the database, which it reads and writes through the sqlite3 command-line tool.
 */
using System.Diagnostics;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

public class Sitio : IDisposable
{
    /// <summary>
    /// Four folders up from the test build output is taken as the root that holds src and the start
    /// script.
    /// </summary>
    public static readonly string Raiz = Path.GetFullPath(AppContext.BaseDirectory + "../../../..");
    public static readonly string Base = Raiz + "/src/App_Data/SGCPD.db";
    readonly Process servidor;

    public Sitio()
    {
        // Deleting the file first means no data from an earlier run reaches the started site.
        File.Delete(Base);
        servidor = Process.Start(new ProcessStartInfo("bash", "start") { WorkingDirectory = Raiz });
        // Polls once a second for up to 120 tries; a refused connection counts as not ready, and
        // any success status ends the wait.
        for (int i = 0; i < 120; i++, Thread.Sleep(1000))
            try { if (Pruebas.Pedir("ana").IsSuccessStatusCode) return; } catch (HttpRequestException) { }
        throw new Exception("the site did not start");
    }

    public void Dispose() { Process.Start("kill", servidor.Id.ToString()).WaitForExit(); servidor.WaitForExit(); }
}

public class Pruebas : IClassFixture<Sitio>
{
    const string P = "ctl00$cph_Contenido$";
    static readonly HttpClient cliente = new HttpClient();

    /// <summary>
    /// xUnit builds a new instance for each test, so this runs before every test; Documento and
    /// Indice are emptied before MaeArchivo, whose ids they hold.
    /// </summary>
    public Pruebas(Sitio sitio) { Sql("DELETE FROM Documento; DELETE FROM Indice; DELETE FROM MaeArchivo"); }

    // A GET, or a postback as a browser sends it: the form's hidden state plus the given fields.
    public static HttpResponseMessage Pedir(string usuario, string html = null, params string[] campos)
    {
        // A null html means a GET; any html means a POST back to the same page.
        var pedido = new HttpRequestMessage(html == null ? HttpMethod.Get : HttpMethod.Post, "http://127.0.0.1:8080/MaeArchivo_Form.aspx");
        // Basic credentials are derived from the user name, and a null user sends no header, which
        // the access test expects to get 401.
        if (usuario != null) pedido.Headers.Authorization = new("Basic", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(usuario + ":" + usuario + "123")));
        if (html != null)
        {
            // Copies every hidden field whose name starts with two underscores, such as
            // __VIEWSTATE and __EVENTVALIDATION, from the previous response.
            var valores = Regex.Matches(html, "name=\"(__\\w+)\" id=\"\\w+\" value=\"([^\"]*)").ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value);
            // campos alternates names and values, and a given name overrides a copied one, which
            // is how __EVENTTARGET gets set.
            for (int i = 0; i < campos.Length; i += 2) valores[campos[i]] = campos[i + 1];
            pedido.Content = new FormUrlEncodedContent(valores);
        }
        return cliente.Send(pedido);
    }

    static string Enviar(string html, params string[] campos)
    {
        var respuesta = Pedir("ana", html, campos);
        Assert.Equal(HttpStatusCode.OK, respuesta.StatusCode);
        return respuesta.Content.ReadAsStringAsync().Result;
    }

    static string Abrir() => Enviar(null);
    /// <summary>
    /// Field names, at even positions, get the content placeholder prefix, and the button's name is
    /// added with any value, which ASP.NET treats as its click; ("txt_Descripcion", "Planillas")
    /// becomes ctl00$cph_Contenido$txt_Descripcion=Planillas.
    /// </summary>
    static string Boton(string html, string boton, params string[] campos) => Enviar(html, [.. campos.Select((c, i) => i % 2 == 0 ? P + c : c), P + boton, "x"]);
    /// <summary>
    /// Posts a grid event the way __doPostBack would, for example Page$2 for the second page or
    /// Select$0 for the first row shown.
    /// </summary>
    static string Grilla(string html, string argumento) => Enviar(html, "__EVENTTARGET", P + "gvw_Datos", "__EVENTARGUMENT", argumento);
    /// <summary>
    /// Matches only inputs whose value attribute comes before their name attribute, and decodes
    /// entities such as &amp;amp;.
    /// </summary>
    static string Valor(string html, string nombre) => WebUtility.HtmlDecode(Regex.Match(html, "value=\"([^\"]*)\"[^>]*name=\"" + Regex.Escape(P + nombre)).Groups[1].Value);

    static string Sql(string sql)
    {
        // sqlite3 prints rows on separate lines with columns joined by |, and the output is
        // trimmed.
        var proceso = Process.Start(new ProcessStartInfo("sqlite3", [Sitio.Base, sql]) { RedirectStandardOutput = true });
        return proceso.StandardOutput.ReadToEnd().Trim();
    }

    static void Insertar(params string[] descripciones)
    {
        // Each row gets IdUsuario 1 and IdGerencia 2, which the first test expects to render as
        // Ana Torres and Gerencia Comercial.
        foreach (string d in descripciones) Sql($"INSERT INTO MaeArchivo (Descripcion, IdUsuario, IdGerencia) VALUES ('{d}', 1, 2)");
    }

    [Fact]
    public void Abrir_muestra_ruta_grilla_y_listas()
    {
        Insertar("Actas");
        string html = Abrir();
        Assert.Contains("Parametros > Archivos", html);
        Assert.Matches("<td>Actas</td><td style=\"display:none;\">1</td><td>Ana Torres</td><td style=\"display:none;\">2</td><td>Gerencia Comercial</td>", html);
        // After btn_Nuevo, both lists must show the prompt at value 0, followed by the first user
        // and the first management.
        Assert.Matches("\"0\">-- Seleccione --</option>\\s*<option value=\"1\">Ana[\\s\\S]*\"0\">-- Seleccione --</option>\\s*<option value=\"1\">Gerencia", Boton(html, "btn_Nuevo"));
    }

    [Fact]
    public void Acceso_rechaza_al_usuario_sin_permiso_y_al_anonimo()
    {
        Assert.Equal(HttpStatusCode.Forbidden, Pedir("luis").StatusCode);
        // Reuses ana's rendered page so that the 403 is also checked on a postback, not only on a
        // GET.
        Assert.Equal(HttpStatusCode.Forbidden, Pedir("luis", Abrir(), P + "btn_Nuevo", "x").StatusCode);
        Assert.Equal(HttpStatusCode.Unauthorized, Pedir(null).StatusCode);
    }

    [Fact]
    public void Paginar_muestra_la_segunda_pagina()
    {
        for (int i = 1; i <= 11; i++) Insertar("Pagina " + i);
        string html = Grilla(Abrir(), "Page$2");
        Assert.Contains("<td>Pagina 11</td>", html);
        Assert.DoesNotContain("<td>Pagina 1</td>", html);
    }

    [Fact]
    public void Nuevo_inserta_y_rechaza_el_item_de_seleccion()
    {
        string html = Boton(Abrir(), "btn_Nuevo");
        Assert.DoesNotContain(P + "btn_Eliminar", html);
        // Value 0 is the Seleccione prompt, which the page is expected to refuse with the error
        // message.
        html = Boton(html, "btn_Aceptar", "txt_Descripcion", "Planillas", "ddl_Usuario", "0", "ddl_Gerencia", "1");
        Assert.Contains("alert('Ocurrio un error", html);
        html = Boton(html, "btn_Aceptar", "txt_Descripcion", "Planillas", "ddl_Usuario", "1", "ddl_Gerencia", "1");
        Assert.Contains("alert('El registro se inserto", html);
        Assert.Contains("<td>Planillas</td>", html);
        Assert.DoesNotContain(P + "txt_Descripcion", html);
    }

    [Fact]
    public void Editar_llena_el_formulario_y_actualiza_sin_codificar()
    {
        // The accent and ampersand check that the description survives HTML encoding and UTF-8
        // unchanged.
        Insertar("Gestión & Archivo");
        string id = Sql("SELECT IdArchivo FROM MaeArchivo");
        string html = Grilla(Abrir(), "Select$0");
        Assert.Contains("<meta charset=\"utf-8\"", html); // a browser posts in it
        Assert.Equal(id, Valor(html, "txt_Codigo"));
        Assert.Matches("selected=\"selected\" value=\"1\">Ana[\\s\\S]*selected=\"selected\" value=\"2\">Gerencia", html);
        Assert.Contains(P + "btn_Eliminar", html);
        // Sends the description back decoded, as a browser would post the rendered field.
        html = Boton(html, "btn_Aceptar", "txt_Descripcion", Valor(html, "txt_Descripcion"), "ddl_Usuario", "2", "ddl_Gerencia", "1");
        Assert.Contains("alert('El registro se actualizo", html);
        // Columns are IdArchivo, Descripcion, IdUsuario and IdGerencia, joined by |.
        Assert.Equal(id + "|Gestión & Archivo|2|1", Sql("SELECT * FROM MaeArchivo"));
    }

    [Fact]
    public void Cancelar_vuelve_a_la_grilla()
    {
        Insertar("Actas");
        string html = Boton(Grilla(Abrir(), "Select$0"), "btn_cancelar");
        Assert.Contains("<td>Actas</td>", html);
        Assert.DoesNotContain(P + "txt_Descripcion", html);
    }

    [Fact]
    public void Eliminar_borra_el_registro_y_vuelve_a_la_primera_pagina()
    {
        for (int i = 1; i <= 11; i++) Insertar("Pagina " + i);
        // Selects the first row of page 2, Pagina 11, so after the delete the grid is expected to
        // be back on page 1.
        string html = Boton(Grilla(Grilla(Abrir(), "Page$2"), "Select$0"), "btn_Eliminar");
        Assert.Contains("alert('El registro se elimino", html);
        Assert.Contains("<td>Pagina 1</td>", html);
        Assert.Equal("10", Sql("SELECT COUNT(*) FROM MaeArchivo"));
        // The grid is ordered by IdArchivo, so the lowest id is the first row, and giving it a
        // document makes its next delete refused.
        Sql("INSERT INTO Documento (IdArchivo) SELECT MIN(IdArchivo) FROM MaeArchivo");
        Assert.Contains("alert('Este registro tiene asociado documentos", Boton(Grilla(html, "Select$0"), "btn_Eliminar"));
    }

    static string EliminarMarcados()
    {
        string html = Abrir();
        // Pairs every grid row's chk_Eliminar name with "on", the value a checked box posts, so
        // every row is marked.
        var marcas = Regex.Matches(html, "name=\"" + Regex.Escape(P) + "([^\"]*chk_Eliminar)\"").SelectMany(m => new[] { m.Groups[1].Value, "on" });
        return Boton(html, "btn_Delete", marcas.ToArray());
    }

    [Fact]
    public void Eliminar_marcados_respeta_documentos_e_indices()
    {
        Insertar("Borrado", "Con documentos", "Con indices", "Siguiente");
        Sql("INSERT INTO Documento (IdArchivo) SELECT IdArchivo FROM MaeArchivo WHERE Descripcion = 'Con documentos'");
        Sql("INSERT INTO Indice (IdArchivo) SELECT IdArchivo FROM MaeArchivo WHERE Descripcion = 'Con indices'");
        string html = EliminarMarcados();
        Assert.Contains("alert('Este registro tiene asociado documentos", html);
        Assert.Contains("alert('Este registro tiene asociado indices", html);
        Assert.DoesNotContain("<td>Borrado</td>", html);
        // Siguiente has no references yet is expected to remain, while Borrado, which comes before
        // the refused rows, is gone.
        Assert.Equal("Con documentos\nCon indices\nSiguiente", Sql("SELECT Descripcion FROM MaeArchivo"));
    }

    [Fact]
    public void Actualizar_muestra_lo_que_tiene_la_base()
    {
        string html = Abrir();
        // The row is inserted after the page was rendered, so it can only appear if btn_Editar
        // reloads the grid from the database.
        Insertar("Recien llegado");
        Assert.Contains("<td>Recien llegado</td>", Boton(html, "btn_Editar"));
    }
}
