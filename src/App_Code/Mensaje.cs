/*
 * Shows text in a browser alert when the page loads, escaping it so it fits inside a JavaScript
 * string literal.
 */
using System.Web;
using System.Web.UI;

namespace Caltavan.Comun.BL
{
    public static class Mensaje
    {
        public static void MessageBox(string texto, Page pagina)
        {
            pagina.ClientScript.RegisterStartupScript(pagina.GetType(), texto,
                "alert('" + HttpUtility.JavaScriptStringEncode(texto) + "');", true);
        }
    }
}
