// Stand-in for SharePoint Server 2013 (Microsoft.SharePoint), the host program that serves this
// feature and can't be had here. It holds only the members that the feature calls; the site comes
// from the current request, and lists and folders from the arguments they are asked for.
using System;
using System.Web;
using System.Web.UI;

namespace Microsoft.SharePoint
{
    public class SPContext
    {
        public static SPContext Current
        {
            get { return HttpContext.Current == null ? null : new SPContext(); }
        }

        public SPWeb Web
        {
            get { return new SPWeb(HttpContext.Current.Request); }
        }
    }

    public class SPWeb
    {
        private readonly HttpRequest request;

        public SPWeb(HttpRequest request)
        {
            this.request = request;
        }

        /// <summary>The site's URL: the request's scheme and host with the application's path.</summary>
        public string Url
        {
            get { return request.Url.GetLeftPart(UriPartial.Authority) + request.ApplicationPath.TrimEnd('/'); }
        }

        public SPListCollection Lists
        {
            get { return new SPListCollection(); }
        }

        public object GetFileOrFolderObject(string url)
        {
            return new SPFolder(url);
        }
    }

    public class SPListCollection
    {
        /// <summary>The list with this id, whose root folder is named after the id.</summary>
        public SPList this[Guid id]
        {
            get { return new SPList(new SPFolder(id.ToString())); }
        }
    }

    public class SPList
    {
        public SPList(SPFolder rootFolder)
        {
            RootFolder = rootFolder;
        }

        public SPFolder RootFolder { get; private set; }
    }

    public class SPFolder
    {
        public SPFolder(string url)
        {
            Url = url;
        }

        public string Url { get; private set; }
    }
}

namespace Microsoft.SharePoint.WebControls
{
    /// <summary>Base of the pages under the site's _layouts folder: a plain ASP.NET page here.</summary>
    public class LayoutsPageBase : Page
    {
    }
}
