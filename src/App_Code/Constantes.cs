/*
 * Supplies the fixed Spanish messages shown after an insert, update or delete succeeds, or after
 * an operation fails, each returned by its own static method.
 */
namespace Caltavan.Comun.BL
{
    public static class Constantes
    {
        public static string TraerMensajeInsercion() { return "El registro se inserto correctamente"; }
        public static string TraerMensajeActualizacion() { return "El registro se actualizo correctamente"; }
        public static string TraerMensajeEliminacion() { return "El registro se elimino correctamente"; }
        public static string TraerMensajeError() { return "Ocurrio un error, vuelva a intentarlo"; }
    }
}
