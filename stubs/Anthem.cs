// Stand-in for Anthem.NET, which no registry serves: the Web Forms controls plus the flag the page sets.
// They post back in full, which renders every control, so the flag needs no more.
namespace Anthem
{
    public class Button : System.Web.UI.WebControls.Button { public bool UpdateAfterCallBack { get; set; } }
    public class TextBox : System.Web.UI.WebControls.TextBox { public bool UpdateAfterCallBack { get; set; } }
    public class DropDownList : System.Web.UI.WebControls.DropDownList { public bool UpdateAfterCallBack { get; set; } }
    public class Panel : System.Web.UI.WebControls.Panel { public bool UpdateAfterCallBack { get; set; } }
    public class GridView : System.Web.UI.WebControls.GridView { public bool UpdateAfterCallBack { get; set; } }
}
