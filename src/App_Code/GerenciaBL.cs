/*
 * Lists every Gerencia row's id and description through Util.Consultar, in no set order.
 */
using System.Data;

namespace Caltavan.Comun.BL
{
    public class GerenciaBL
    {
        public DataTable ListarGerencia()
        {
            return Util.Consultar("SELECT IdGerencia, Descripcion FROM Gerencia");
        }
    }
}
