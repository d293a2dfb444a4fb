/*
 * An application page that only declares the scan control field; its load handler is empty, so all
 * checking and building happens inside the control.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Microsoft.SharePoint;
using Microsoft.SharePoint.WebControls;
using System.Xml.XPath;


using Lorlevo.SharePoint.Features;

namespace Lorlevo.SharePoint.Features.Layouts.ZaldaRa
{
    public partial class scan: LayoutsPageBase
    {
        protected LorlevoScanControl LorlevoScanControl111;

        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
