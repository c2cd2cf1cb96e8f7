public partial class MasterPages_Logon : System.Web.UI.MasterPage
{
    /// <summary>Shows where the open page stands in the menu.</summary>
    public void SetMapPath(string ruta)
    {
        lbl_MapPath.Text = ruta;
    }
}
