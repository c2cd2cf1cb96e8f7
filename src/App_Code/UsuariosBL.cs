/*
 * Lists every user's id and name from Usuario through Util.Consultar.
 */
using System.Data;

namespace Caltavan.Comun.BL
{
    public class UsuariosBL
    {
        public DataTable ListarUsuarios()
        {
            return Util.Consultar("SELECT IdUsuario, Nombre FROM Usuario");
        }
    }
}
