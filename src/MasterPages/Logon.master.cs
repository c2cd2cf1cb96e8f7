public partial class MasterPages_Logon : System.Web.UI.MasterPage
{
    /// <summary>
    /// Puts the given text into lbl_MapPath, which this master page renders.
    /// </summary>
    public void SetMapPath(string ruta)
    {
        lbl_MapPath.Text = ruta;
    }
}
