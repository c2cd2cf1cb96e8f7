/*
 * Holds one MaeArchivo row's fields, plus the Modo enum naming the form's new, edit and consult
 * states.
 */
namespace Caltavan.SGCPD.BE
{
    public enum Modo { Nuevo, Editar, Consulta }

    public class MaeArchivo
    {
        public int IdArchivo { get; set; }
        public string Descripcion { get; set; }
        public int IdUsuario { get; set; }
        public int IdGerencia { get; set; }
    }
}
