/*
 * A server control that first settles a license state and then either shows a red notice or builds
 * the scan page's layout. CreateChildControls calls CheckLicense, which caches its result in
 * ViewState, so later postbacks reuse it. When the license passes, the query string and the
 * current SharePoint web fill four hidden inputs (site URL, encoded folder, list ID, scan type),
 * and a table of rows is added. Any exception during that build goes to WriteToLog and is also
 * shown as a label.
 */
using System;
using System.IO;
using System.Web;
using System.ComponentModel;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.Configuration;
using LorlevoServerUtilities;
using Lorlevo.Helper;

using Microsoft.SharePoint;



namespace Lorlevo.SharePoint.Features
{
    [
        DefaultProperty("Text"),
        ToolboxData("<{0}:LorlevoScanControl runat=server></{0}:LorlevoScanControl>")
    ]
    public class LorlevoScanControl : System.Web.UI.WebControls.WebControl, INamingContainer
    {

        protected Table mainTable;
        /// <summary>
        /// Holds every visible row that CreateChildControls adds; it is added to Controls only
        /// after the hidden inputs.
        /// </summary>
        protected Table controlsTable;
        /// <summary>
        /// Each hidden input gets an ID and a class of the same name in the constructor; their
        /// values are set in CreateChildControls.
        /// </summary>
        protected HtmlInputHidden tbSite = new HtmlInputHidden();
        protected HtmlInputHidden tbFolder = new HtmlInputHidden();
        protected HtmlInputHidden tbScanType = new HtmlInputHidden();
        protected HtmlInputHidden tbListId = new HtmlInputHidden();
        protected TableCell clStatus = new TableCell();
        protected TableCell clError = new TableCell();
        /// <summary>
        /// Starts as invalid and stays so if CheckLicense throws before assigning a state.
        /// </summary>
        LicState LicenseState = LicState.LIC_INVALID_LICENSE;
        /// <summary>
        /// Fixed ASCII bytes that CheckLicense turns back into text and passes through Crypto
        /// before handing them to the utilities object.
        /// </summary>
        private byte[] ba;
        /// <summary>
        /// Only sets IDs, widths and CSS classes; nothing here reads the request or SPContext,
        /// which happens in CreateChildControls.
        /// </summary>
        public LorlevoScanControl()
        {
            controlsTable = new Table();
            controlsTable.Width = Unit.Percentage(99);
            clStatus.ID = "tdStatus";
            clStatus.CssClass = "ms-sectionheader";


            mainTable = new Table();
            mainTable.Width = Unit.Percentage(100);
            mainTable.CssClass = "ms-authoringcontrols";

            tbSite.ID = "tbSite";
            tbSite.Attributes.Add("class", "tbSite");

            tbFolder.ID = "tbFolder";
            tbFolder.Attributes.Add("class", "tbFolder");

            tbListId.ID = "tbListId";
            tbListId.Attributes.Add("class", "tbListId");

            tbScanType.ID = "tbScanType";
            tbScanType.Attributes.Add("class", "tbScanType");

            clError.ID = "clError";
            ba = System.Text.Encoding.ASCII.GetBytes("LICENSE_CODE_PLACEHOLDER");
        }

        private void CheckLicense()
        {
            // A state already in ViewState wins, so only the first request of a page runs the full
            // check.
            if (ViewState["LICSTATE"] != null)
            {
                LicenseState = (LicState)ViewState["LICSTATE"];
                return;
            }
            try
            {
                ProductInfo pi = new ProductInfo();
                pi.ProductID = "PSPS2013-130";
                // For example, with Common Files at C:\Program Files\Common Files, this yields
                // C:\Program Files\Common Files\Microsoft Shared\Web Server
                // Extensions\15\template\images\lgscan2013Pro.jpg.
                pi.Info = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonProgramFiles) + "\\Microsoft Shared\\Web Server Extensions\\15\\template\\images\\lgscan2013Pro.jpg";
                Crypto CryptoHelper = new Crypto();
                string sInfo = CryptoHelper.EncryptedString(System.Text.Encoding.ASCII.GetString(ba));

                LorlevoUtilities util = new LorlevoUtilities();
                util.SetCode(sInfo);
                util.Read(pi.Info, pi, true);
                // The outcome is read back from pi after Read: a trial maps to trial or
                // trial-expired by TrialExpired, and any unknown type maps to invalid.
                switch (pi.LicenseType)
                {
                    case LorlevoLicType.LIC_TRIAL:
                        if (pi.TrialExpired)
                            LicenseState = LicState.LIC_TRIAL_EXPIRED;
                        else
                            LicenseState = LicState.LIC_TRIAL;
                        break;
                    case LorlevoLicType.LIC_FULL:
                    // Demo licenses are treated the same as full ones.
                    case LorlevoLicType.LIC_DEMO:
                        LicenseState = LicState.LIC_OK;
                        break;
                    default:
                        LicenseState = LicState.LIC_INVALID_LICENSE;
                        break;
                }
            }
            catch
            { }
            // Runs even when the try block threw, so an exception stores whatever state was held,
            // invalid by default, for later postbacks.
            ViewState["LICSTATE"] = LicenseState;
        }
        /// <summary>
        /// Appends one line only when the LorlevoScanLog app setting names an existing directory;
        /// every failure is swallowed.
        /// </summary>
        private void WriteToLog(string sInfo)
        {
            try
            {
                string sLog = "";
                try
                {
                    sLog = System.Web.Configuration.WebConfigurationManager.AppSettings["LorlevoScanLog"];
                }
                catch { }

                if (String.IsNullOrEmpty(sLog)) return;
                if (!System.IO.Directory.Exists(sLog)) return;
                // For example, a setting of D:\Logs becomes D:\Logs\websioscan.log.
                if (!sLog.EndsWith("\\")) sLog += "\\";
                sLog += "websioscan.log";
                // Append creates the file if it is missing, and ReadWrite sharing lets other
                // requests open the same log while this one writes.
                FileStream FS = new FileStream(sLog, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
                StreamWriter SW = new StreamWriter(FS);
                SW.WriteLine(DateTime.Now.ToString() + "     :     " + sInfo);
                SW.Flush();
                SW.Close();
                FS.Close();
            }
            catch { }

        }

        /// <summary>
        /// Only OK and trial states go on to build the page; any other state adds just a red label,
        /// so the hidden inputs and tables are never rendered.
        /// </summary>
        protected override void CreateChildControls()
        {
            try
            {
                CheckLicense();
                if (LicenseState != LicState.LIC_OK && LicenseState != LicState.LIC_TRIAL)
                {
                    Label lB = new Label();
                    lB.ForeColor = Color.Red;
                    if (LicenseState == LicState.LIC_TRIAL_EXPIRED)
                        lB.Text = "Trial period expired. To purchase this component please follow instructions on <a href='http://www.vendor.example'>our site</a>";
                    else
                        lB.Text = "Invalid license. To purchase this component please follow instructions on <a href='http://www.vendor.example'>our site</a>";
                    this.Controls.Add(lB);
                    return;
                }


                // A rootfolder parameter picks the folder; without it, ListId must parse as a GUID
                // naming a list of the current web, otherwise the Guid constructor or list lookup
                // throws into the catch below.
                string sRoot = Page.Request.QueryString["rootfolder"];
                tbListId.Value = Page.Request.QueryString["ListId"];
                tbSite.Value = Microsoft.SharePoint.SPContext.Current.Web.Url;
                if (String.IsNullOrEmpty(sRoot))
                    sRoot = Microsoft.SharePoint.SPContext.Current.Web.Lists[new System.Guid(tbListId.Value)].RootFolder.Url;
                else
                {
                    // The cast expects the path to resolve to a folder; a file here throws and is
                    // reported by the catch.
                    SPFolder fld = (SPFolder)Microsoft.SharePoint.SPContext.Current.Web.GetFileOrFolderObject(sRoot);
                    sRoot = fld.Url;
                }
                // UrlEncode turns spaces into + and slashes into %2f, e.g. Shared Documents/Sub
                // becomes Shared+Documents%2fSub.
                tbFolder.Value = HttpUtility.UrlEncode(sRoot);

                tbScanType.Value = Page.Request.QueryString["type"];


                this.Controls.Add(tbFolder);
                this.Controls.Add(tbSite);
                this.Controls.Add(tbListId);
                this.Controls.Add(tbScanType);


                // The first row holds only the red error cell, spanning both columns.
                this.Controls.Add(controlsTable);
                TableRow tr = new TableRow();
                controlsTable.Rows.Add(tr);
                clError.ColumnSpan = 2;
                clError.CssClass = "ms-descriptiontext";
                clError.ForeColor = Color.Red;

                tr.Cells.Add(clError);

                // This row starts hidden with display:none and carries the trial label in its
                // first cell when the state is trial.
                tr = new TableRow();
                tr.ID = "trProcess";
                tr.Style.Add(HtmlTextWriterStyle.Display, "none");
                TableCell cl = new TableCell();
                cl.CssClass = "ms-sectionheader";
                cl.ColumnSpan = 2;
                if (LicenseState == LicState.LIC_TRIAL)
                    cl.Text = "TRIAL VERSION";

                controlsTable.Rows.Add(tr);
                tr.Cells.Add(cl);

                cl = new TableCell();
                cl.CssClass = "ms-authoringcontrols ms-inputformcontrols";
                tr.Cells.Add(cl);


                // A 40-pixel description row acting as a spacer.
                tr = new TableRow();
                controlsTable.Rows.Add(tr);
                cl = new TableCell();
                cl.ColumnSpan = 2;
                cl.CssClass = "ms-descriptiontext";
                cl.Height = Unit.Pixel(40);
                tr.Cells.Add(cl);


                // The status cell keeps its tdStatus ID from the constructor and is top-aligned
                // across both columns.
                tr = new TableRow();
                controlsTable.Rows.Add(tr);

                clStatus.ColumnSpan = 2;
                clStatus.Style.Add(HtmlTextWriterStyle.VerticalAlign, "top");
                tr.Cells.Add(clStatus);

                tr = new TableRow();
                controlsTable.Rows.Add(tr);

                // A separator row styled as a section line.
                cl = new TableCell();
                cl.ColumnSpan = 2;
                cl.CssClass = "ms-sectionline";
                tr.Cells.Add(cl);

                // Footer row whose cell carries the notice text.
                tr = new TableRow();
                controlsTable.Rows.Add(tr);


                cl = new TableCell();
                cl.CssClass = "ms-descriptiontext";
                cl.ColumnSpan = 2;
                tr.Cells.Add(cl);

                cl.Text = "© Copyright 2006-2016 <a href='http://www.vendor.example'>Northwind Scanning Ltd.</a> Version P.11.5.0";
            }
            catch (Exception ex)
            {
                WriteToLog(ex.Message);
                Label l = new Label();
                l.Text = ex.Message;
                this.Controls.Add(l);
                return;
            }


        }
    }
}
