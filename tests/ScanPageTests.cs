/*
 * Requests the scan page through the ASP.NET host and checks that the HTML shows only the licence
 * notice, first on a fresh request and then on a postback; Read leaves no licence type, so both
 * requests are refused.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using PageHost;
using Xunit;

namespace Lorlevo.SharePoint.Features.Tests
{
    public class ScanPageTests
    {
        private const string Page = "/src/Layouts/ZaldaRa/scan.aspx";
        /// <summary>
        /// Two folders above the test binaries is the project root, whose bin/ folder must hold
        /// Host.
        /// </summary>
        private static readonly Host host = Host.Create(Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..")));

        private static void AssertLicenceNotice(string html)
        {
            Assert.Contains("Invalid license.", html);
            foreach (string field in new[] { "tbSite", "tbFolder", "tbListId", "tbScanType" })
                Assert.DoesNotContain(field, html);
        }

        [Fact]
        public void PageShowsOnlyTheLicenceNotice()
        {
            AssertLicenceNotice(host.Get(Page + "?ListId=" + Guid.NewGuid() + "&rootfolder=Shared%20Documents&type=1"));
        }

        [Fact]
        public void PostbackTakesTheLicenceStateFromViewState()
        {
            string viewState = Regex.Match(host.Get(Page), "id=\"__VIEWSTATE\" value=\"([^\"]+)\"").Groups[1].Value;
            Assert.NotEmpty(viewState);
            // A __VIEWSTATE value in the query string makes ASP.NET handle this GET as a postback.
            AssertLicenceNotice(host.Get(Page + "?__VIEWSTATE=" + Uri.EscapeDataString(viewState)));
        }
    }
}
