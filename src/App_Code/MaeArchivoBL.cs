/*
 * Reads and writes MaeArchivo rows through Util, passing entity properties in argument order so
 * they bind to @p0, @p1 and so on. The list uses inner joins on Usuario and Gerencia to get
 * display names, so a row whose user or management has no match is left out of it.
 */
using System;
using System.Data;
using Caltavan.Comun.BL;
using Caltavan.SGCPD.BE;

namespace Caltavan.SGCPD.BL
{
    public class MaeArchivoBL
    {
        public DataTable ListarMaeArchivo()
        {
            return Util.Consultar("SELECT a.IdArchivo, a.Descripcion, a.IdUsuario, u.Nombre, a.IdGerencia, g.Descripcion AS Gerencia FROM MaeArchivo a JOIN Usuario u ON u.IdUsuario = a.IdUsuario JOIN Gerencia g ON g.IdGerencia = a.IdGerencia ORDER BY a.IdArchivo");
        }

        public int InsertarMaeArchivo(MaeArchivo objEntidad)
        {
            // IdArchivo is not in the column list, so the stored row's id does not come from the
            // entity; the call returns the affected row count.
            return Util.Ejecutar("INSERT INTO MaeArchivo (Descripcion, IdUsuario, IdGerencia) VALUES (@p0, @p1, @p2)",
                objEntidad.Descripcion, objEntidad.IdUsuario, objEntidad.IdGerencia);
        }

        public int ActualizarMaeArchivo(MaeArchivo objEntidad)
        {
            // IdArchivo is the fourth argument and so binds to @p3; an id with no row changes
            // nothing and returns 0.
            return Util.Ejecutar("UPDATE MaeArchivo SET Descripcion = @p0, IdUsuario = @p1, IdGerencia = @p2 WHERE IdArchivo = @p3",
                objEntidad.Descripcion, objEntidad.IdUsuario, objEntidad.IdGerencia, objEntidad.IdArchivo);
        }

        /// <summary>
        /// Returns -1 and deletes nothing while a document names the category; an index that names it
        /// breaks its foreign key, so the delete throws.
        /// </summary>
        public int EliminarMaeArchivo(int idArchivo)
        {
            // Rows[0][0] is the single COUNT(*) cell, which SQLite returns as a 64-bit integer,
            // hence the conversion.
            if (Convert.ToInt32(Util.Consultar("SELECT COUNT(*) FROM Documento WHERE IdArchivo = @p0", idArchivo).Rows[0][0]) > 0)
                return -1;
            return Util.Ejecutar("DELETE FROM MaeArchivo WHERE IdArchivo = @p0", idArchivo);
        }
    }
}
