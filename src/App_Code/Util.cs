/*
 * Gives the pages SQLite access and shared helpers. Consultar and Ejecutar each open a fresh
 * connection with foreign keys enforced, bind their values by position as @p0, @p1 and so on, and
 * close the connection before returning. ValidarUsuarioAcceso runs through Consultar to check the
 * signed-in login against its page grants.
 */
using System.Configuration;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using Mono.Data.Sqlite;

namespace Caltavan.Comun.BL
{
    public static class Util
    {
        public static void AgregarSeleccione(DropDownList ddl)
        {
            // Index 0 puts the prompt first, and its value "0" is what the form posts when nothing
            // real is chosen.
            ddl.Items.Insert(0, new ListItem("-- Seleccione --", "0"));
        }

        /// <summary>The signed-in user must have the page in UsuarioPagina, else HTTP 403.</summary>
        public static void ValidarUsuarioAcceso(string pagina)
        {
            HttpContext contexto = HttpContext.Current;
            if (Consultar("SELECT 1 FROM UsuarioPagina p JOIN Usuario u ON u.IdUsuario = p.IdUsuario WHERE u.Login = @p0 AND p.Pagina = @p1",
                contexto.Request.ServerVariables["REMOTE_USER"], pagina).Rows.Count == 0)
            {
                contexto.Response.StatusCode = 403;
                // Response.End stops the rest of the request, so the page renders nothing after
                // the 403.
                contexto.Response.End();
            }
        }

        public static DataTable Consultar(string sql, params object[] valores)
        {
            DataTable tabla = new DataTable();
            using (SqliteConnection cn = Conectar())
                tabla.Load(Comando(cn, sql, valores).ExecuteReader());
            return tabla;
        }

        public static int Ejecutar(string sql, params object[] valores)
        {
            using (SqliteConnection cn = Conectar())
                return Comando(cn, sql, valores).ExecuteNonQuery();
        }

        private static SqliteConnection Conectar()
        {
            SqliteConnection cn = new SqliteConnection(ConfigurationManager.ConnectionStrings["SGCPD"].ConnectionString);
            cn.Open();
            // SQLite enables foreign keys per connection, so every new connection must turn them
            // on before deletes are checked against them.
            new SqliteCommand("PRAGMA foreign_keys = ON", cn).ExecuteNonQuery();
            return cn;
        }

        private static SqliteCommand Comando(SqliteConnection cn, string sql, object[] valores)
        {
            SqliteCommand cmd = new SqliteCommand(sql, cn);
            for (int i = 0; i < valores.Length; i++)
                cmd.Parameters.AddWithValue("@p" + i, valores[i]);
            return cmd;
        }
    }
}
