<%@ Page Language="C#" Inherits="Lorlevo.SharePoint.Features.Layouts.ZaldaRa.scan" %>
<%@ Register TagPrefix="Lorlevo" Namespace="Lorlevo.SharePoint.Features" Assembly="Lorlevo.SharePoint.Features" %>
<html>
<head runat="server">
    <title>Scan</title>
</head>
<body>
    <form id="form1" runat="server">
        <Lorlevo:LorlevoScanControl ID="LorlevoScanControl111" runat="server" />
    </form>
</body>
</html>
