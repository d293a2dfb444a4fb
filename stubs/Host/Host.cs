// Stand-in for the web server of SharePoint, which can't be had here: hosts ASP.NET on the
// project's root, requests one page path with its query string and prints the HTML it renders.
using System;
using System.IO;
using System.Web;
using System.Web.Hosting;

namespace PageHost
{
    public class Host : MarshalByRefObject
    {
        /// <summary>Hosts ASP.NET on the root, which must hold this class in its bin/ folder.</summary>
        public static Host Create(string root)
        {
            return (Host)ApplicationHost.CreateApplicationHost(typeof(Host), "/", root);
        }

        public static void Main(string[] args)
        {
            string root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ".."));
            Console.Write(Create(root).Get(args[0]));
        }

        /// <summary>Requests a path such as /src/Layouts/ZaldaRa/scan.aspx?type=1 and returns the HTML.</summary>
        public string Get(string pathAndQuery)
        {
            string[] parts = pathAndQuery.Split(new[] { '?' }, 2);
            StringWriter output = new StringWriter();
            HttpRuntime.ProcessRequest(new PageRequest(parts[0], parts.Length > 1 ? parts[1] : "", output));
            return output.ToString();
        }

        /// <summary>Gives the page's path whole, where SimpleWorkerRequest would take all after its
        /// first folder as path info.</summary>
        private class PageRequest : SimpleWorkerRequest
        {
            private readonly string path;

            public PageRequest(string path, string query, TextWriter output)
                : base(path.TrimStart('/'), query, output)
            {
                this.path = path;
            }

            public override string GetUriPath() { return path; }
            public override string GetFilePath() { return path; }
            public override string GetPathInfo() { return ""; }
        }
    }
}
