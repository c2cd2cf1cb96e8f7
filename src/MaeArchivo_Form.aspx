<%@ Page Language="C#" MasterPageFile="~/MasterPages/Logon.master" CodeFile="MaeArchivo_Form.aspx.cs" Inherits="Maestros_MaeArchivo_Form" %>
<%@ Reference VirtualPath="~/MasterPages/Logon.master" %>
<%@ Register Assembly="Anthem" Namespace="Anthem" TagPrefix="anthem" %>
<asp:Content ID="cnt_Archivo" ContentPlaceHolderID="cph_Contenido" runat="server">
    <anthem:Panel ID="pnl_Grid" runat="server">
        <anthem:Button ID="btn_Nuevo" runat="server" Text="Nuevo" OnClick="btn_Nuevo_Click" />
        <anthem:Button ID="btn_Editar" runat="server" Text="Actualizar" OnClick="btn_Editar_Click" />
        <anthem:Button ID="btn_Delete" runat="server" Text="Eliminar marcados" OnClick="btn_Delete_Click" />
        <anthem:GridView ID="gvw_Datos" runat="server" AutoGenerateColumns="false" AllowPaging="true"
            OnPageIndexChanging="gvw_Datos_PageIndexChanging" OnSelectedIndexChanged="gvw_Datos_SelectedIndexChanged" OnRowCreated="gvw_Datos_RowCreated">
            <Columns>
                <asp:CommandField ShowSelectButton="true" SelectText="Editar" />
                <asp:BoundField DataField="IdArchivo" HeaderText="Codigo" />
                <asp:BoundField DataField="Descripcion" HeaderText="Descripcion" />
                <asp:BoundField DataField="IdUsuario" />
                <asp:BoundField DataField="Nombre" HeaderText="Usuario" />
                <asp:BoundField DataField="IdGerencia" />
                <asp:BoundField DataField="Gerencia" HeaderText="Gerencia" />
                <asp:TemplateField><ItemTemplate> <asp:CheckBox ID="chk_Eliminar" runat="server" /></ItemTemplate></asp:TemplateField>
            </Columns>
        </anthem:GridView>
    </anthem:Panel>
    <anthem:Panel ID="pnl_EditGrid" runat="server" Visible="false">
        Codigo: <anthem:TextBox ID="txt_Codigo" runat="server" ReadOnly="true" /><br />
        Descripcion: <anthem:TextBox ID="txt_Descripcion" runat="server" /><br />
        Usuario: <anthem:DropDownList ID="ddl_Usuario" runat="server" /><br />
        Gerencia: <anthem:DropDownList ID="ddl_Gerencia" runat="server" /><br />
        <anthem:Button ID="btn_Aceptar" runat="server" Text="Aceptar" OnClick="btn_Aceptar_Click" />
        <anthem:Button ID="btn_Eliminar" runat="server" Text="Eliminar" OnClick="btn_Eliminar_Click" />
        <anthem:Button ID="btn_cancelar" runat="server" Text="Cancelar" OnClick="btn_cancelar_Click" />
    </anthem:Panel>
</asp:Content>
