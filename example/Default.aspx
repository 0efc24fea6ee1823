<%@ Page Language="C#" %>
<%@ Register TagPrefix="rep" Namespace="CalvoTia.WebRep" Assembly="WebRep" %>
<html>
<body>
	<form id="form1" runat="server">
		<rep:WebRep runat="server" id="Rep1" TemplateFile="report.tpl" MasterDataFile="orders.dat" Toolbar="false" TextPitch="12" Width="600px" Height="400px" />
		<asp:Button runat="server" id="Post" Text="Post back" />
	</form>
</body>
</html>
