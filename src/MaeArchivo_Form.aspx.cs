/*
 * Lists file records in a grid and lets the user create, edit and delete them through one edit
 * panel. The current mode lives in ViewState through modoForm, and CambiarVista uses it to switch
 * between the grid panel and the edit panel. Selecting a grid row copies its cells into the edit
 * controls and enters Editar mode. btn_Aceptar_Click then builds an entity with LeerEntidad and
 * inserts or updates it according to the mode. Deletion works either on the record in txt_Codigo
 * or on every checked row of the grid.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Caltavan.SGCPD.BL;
using Caltavan.Comun.BL;
using Caltavan.SGCPD.BE;

public partial class Maestros_MaeArchivo_Form : System.Web.UI.Page
{
    /// <summary>
    /// Created anew in Page_Load on every request, postbacks included, so each event handler has a
    /// business object to call; it is not kept between requests.
    /// </summary>
    private MaeArchivoBL objMaeArchivoBL;

    public MasterPages_Logon Master
    {
        get { return (MasterPages_Logon)base.Master; }
    }

    public Modo modoForm
    {
        get
        {
            // When nothing has been stored, as on the first request, the mode defaults to
            // Consulta; the value is parsed back from its string form.
            return ViewState["_modoForm_"] == null ? Modo.Consulta : (Modo)Enum.Parse(typeof(Modo), ViewState["_modoForm_"].ToString());
        }
        set
        {
            ViewState["_modoForm_"] = value;
        }
    }

    /// <summary>
    /// Each Util.AgregarSeleccione call comes after its DataBind, because a later DataBind would
    /// rebuild the item list.
    /// </summary>
    private void CargarCombos()
    {
        ddl_Usuario.DataTextField = "Nombre";
        ddl_Usuario.DataValueField = "IdUsuario";
        ddl_Usuario.DataSource = new UsuariosBL().ListarUsuarios();
        ddl_Usuario.DataBind();
        Util.AgregarSeleccione(ddl_Usuario);


        ddl_Gerencia.DataTextField = "Descripcion";
        ddl_Gerencia.DataValueField = "IdGerencia";
        ddl_Gerencia.DataSource = new GerenciaBL().ListarGerencia();
        ddl_Gerencia.DataBind();
        Util.AgregarSeleccione(ddl_Gerencia);
    }

    protected void Page_Load(object sender, EventArgs e)
    {

        // The access check runs on every request, before any data is loaded.
        Util.ValidarUsuarioAcceso("MaeArchivo_Form.aspx");
        Master.SetMapPath("Parametros > Archivos");
        objMaeArchivoBL = new MaeArchivoBL();
        // The grid and dropdowns are bound only on the first request; on postbacks their contents
        // come back from ViewState.
        if (!IsPostBack)
        {
            CargarData();
            CargarCombos();
        }
    }
    public void gvw_Datos_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        // Setting PageIndex alone does not change the rows shown, so the grid is rebound right
        // after.
        gvw_Datos.PageIndex = e.NewPageIndex;
        CargarData();
    }
    private void CargarData()
    {
        gvw_Datos.DataSource = objMaeArchivoBL.ListarMaeArchivo();
        gvw_Datos.DataBind();

    }
    protected void btn_Nuevo_Click(object sender, EventArgs e)
    {
        modoForm = Modo.Nuevo;
        CambiarVista();
        LimpiarControles();
        btn_Eliminar.Visible = false;
        btn_Eliminar.UpdateAfterCallBack = true;
    }

    private void CambiarVista()
    {
        // Nuevo and Consulta clear the inputs, but Editar keeps them, so a row's values must
        // already be in the controls before switching to Editar.
        switch (modoForm)
        {
            case Modo.Nuevo:
                pnl_EditGrid.Visible = true;
                pnl_Grid.Visible = false;
                ActualizarDespuesDeCallBack();
                LimpiarDatos();

                break;
            case Modo.Editar:
                pnl_EditGrid.Visible = true;
                pnl_Grid.Visible = false;
                ActualizarDespuesDeCallBack();
                break;

            case Modo.Consulta:
                pnl_EditGrid.Visible = false;
                pnl_Grid.Visible = true;
                ActualizarDespuesDeCallBack();
                LimpiarDatos();
                break;

        }
    }

    private void LimpiarDatos()
    {
        txt_Codigo.Text = "";
        txt_Descripcion.Text = "";
        // Index 0 requires each dropdown to hold at least one item.
        ddl_Usuario.SelectedIndex = 0;
        ddl_Gerencia.SelectedIndex = 0;
        txt_Codigo.UpdateAfterCallBack = true;
        txt_Descripcion.UpdateAfterCallBack = true;
        ddl_Usuario.UpdateAfterCallBack = true;
        ddl_Gerencia.UpdateAfterCallBack = true;

    }
    private void ActualizarDespuesDeCallBack()
    {

        pnl_EditGrid.UpdateAfterCallBack = true;
        pnl_Grid.UpdateAfterCallBack = true;
    }
    protected void TextBox6_TextChanged(object sender, EventArgs e)
    {

    }

    private MaeArchivo LeerEntidad()
    {
        MaeArchivo objEntidad = new MaeArchivo();
        objEntidad.Descripcion = txt_Descripcion.Text;
        objEntidad.IdUsuario = Convert.ToInt32(ddl_Usuario.SelectedValue);
        // An empty code marks a new record: "" gives IdArchivo 0, while "15" gives 15. Text that
        // is not numeric makes Convert.ToInt32 throw, which lands in the caller's catch.
        objEntidad.IdArchivo = (txt_Codigo.Text.Equals(String.Empty)) ? 0 : Convert.ToInt32(txt_Codigo.Text);
        objEntidad.IdGerencia = Convert.ToInt32(ddl_Gerencia.SelectedValue);
        return objEntidad;

    }

    protected void btn_Aceptar_Click(object sender, EventArgs e)
    {
        try
        {
            // These are two separate checks, so in Consulta mode nothing is saved, but the form is
            // still reset and the grid rebound.
            if (modoForm == Modo.Nuevo)
            {
                objMaeArchivoBL.InsertarMaeArchivo(LeerEntidad());
                Mensaje.MessageBox(Constantes.TraerMensajeInsercion(), this);
            }
            if (modoForm == Modo.Editar)
            {
                objMaeArchivoBL.ActualizarMaeArchivo(LeerEntidad());
                Mensaje.MessageBox(Constantes.TraerMensajeActualizacion(), this);
            }
            // These steps are reached only on success; after an exception the mode is unchanged
            // and the edit panel stays open.
            LimpiarControles();
            modoForm = Modo.Consulta;
            CambiarVista();
            CargarData();
        }
        catch (Exception)
        {
            Mensaje.MessageBox(Constantes.TraerMensajeError(), this);
        }

    }

    private void LimpiarControles()
    {
        txt_Codigo.Text = string.Empty;
        txt_Descripcion.Text = string.Empty;
        ddl_Usuario.SelectedIndex = -1;
    }
    protected void btn_cancelar_Click(object sender, EventArgs e)
    {
        modoForm = Modo.Consulta;
        CambiarVista();
    }
    protected void gvw_Datos_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Cell 1 holds the code, cell 2 the description, cell 3 the user id and cell 5 the
        // gerencia id. Cell 2 is HTML-decoded because bound cell text is rendered encoded.
        txt_Codigo.Text = gvw_Datos.Rows[gvw_Datos.SelectedIndex].Cells[1].Text;
        txt_Descripcion.Text = Server.HtmlDecode(gvw_Datos.Rows[gvw_Datos.SelectedIndex].Cells[2].Text);

        if (ddl_Usuario.Items.FindByValue(gvw_Datos.Rows[gvw_Datos.SelectedIndex].Cells[3].Text) != null)
        {
            // The old selection is cleared first, since a DropDownList throws when more than one
            // item is marked Selected. If the value is not found, the previous selection is left
            // in place.
            ddl_Usuario.SelectedIndex = -1;
            ddl_Usuario.Items.FindByValue(gvw_Datos.Rows[gvw_Datos.SelectedIndex].Cells[3].Text).Selected = true;
        }
        if (ddl_Gerencia.Items.FindByValue(gvw_Datos.Rows[gvw_Datos.SelectedIndex].Cells[5].Text ) != null)
        {
            ddl_Gerencia.SelectedIndex = -1;
            ddl_Gerencia.Items.FindByValue(gvw_Datos.Rows[gvw_Datos.SelectedIndex].Cells[5].Text).Selected = true;
        }
        modoForm = Modo.Editar;
        CambiarVista();
        btn_Eliminar.Visible = true;
        btn_Eliminar.UpdateAfterCallBack = true;
    }

    public void gvw_Datos_RowCreated(object sender, GridViewRowEventArgs e)
    {
        // Cells 3 and 5 are hidden with CSS rather than made invisible, so their text is still
        // rendered and can be read when a row is selected.
        if (e.Row.RowType == DataControlRowType.DataRow || e.Row.RowType == DataControlRowType.Header)
        {
            e.Row.Cells[3].Style.Add(HtmlTextWriterStyle.Display, "none");
            e.Row.Cells[5].Style.Add(HtmlTextWriterStyle.Display, "none");
        }
    }

    private void ActualizarData()
    {
        // Goes back to the first page so a shorter list after a deletion cannot leave the grid on
        // a page past its end.
        gvw_Datos.PageIndex = 0;
        CargarData();
        gvw_Datos.UpdateAfterCallBack = true;
    }

    protected void btn_Editar_Click(object sender, EventArgs e)
    {
        ActualizarData();
    }

    protected void btn_Eliminar_Click(object sender, EventArgs e)
    {
        int idBorrar = Convert.ToInt32(txt_Codigo.Text);
        try
        {
            // A result of -1 means the record has documents linked to it; any other result is
            // reported as a successful deletion.
            if (objMaeArchivoBL.EliminarMaeArchivo(idBorrar).Equals(-1))
                Mensaje.MessageBox("Este registro tiene asociado documentos, eliminelos y vuelva a intentarlo", this);
            else
                Mensaje.MessageBox(Constantes.TraerMensajeEliminacion(), this);
            modoForm = Modo.Consulta;
            CambiarVista();
            ActualizarData();
        }
        catch (Exception)
        {
            Mensaje.MessageBox(Constantes.TraerMensajeError(), this);
        }
        

    }

    protected void btn_Delete_Click(object sender, EventArgs e)
    {
        // Only the rows of the current grid page are visited, and each checked row is deleted on
        // its own. A -1 result shows a message and the loop goes on, while an exception shows a
        // message and stops the loop, so later checked rows are left untouched.
        for (int i = 0; i < gvw_Datos.Rows.Count; i++)
        {
            if (((CheckBox)gvw_Datos.Rows[i].Cells[7].Controls[1]).Checked)
            {
                try
                {
                    if (objMaeArchivoBL.EliminarMaeArchivo(Convert.ToInt32(gvw_Datos.Rows[i].Cells[1].Text)).Equals(-1))
                    {
                        Mensaje.MessageBox("Este registro tiene asociado documentos, eliminelos y vuelva a intentarlo", this);
                    }
                }
                catch (Exception) { Mensaje.MessageBox("Este registro tiene asociado indices, eliminelos y vuelva a intentarlo", this); break; }
            }
        }
        // Reloads the grid after the loop so deleted rows are no longer shown.
        CargarData();
    }
}
