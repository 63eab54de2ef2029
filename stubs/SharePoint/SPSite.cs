// Stand-in for Microsoft.SharePoint's SPSite and SPWeb: a web is a folder under the root folder named by
// the environment variable SHAREPOINT_ROOT; http://host/path is ROOT/host/path.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Microsoft.SharePoint
{
    public class SPSite : IDisposable
    {
        private readonly Uri uri;

        /// <summary>Throws FileNotFoundException when the URL's folder does not exist.</summary>
        public SPSite(string requestUrl)
        {
            uri = new Uri(requestUrl);
            if (!Directory.Exists(SPWeb.FolderOf(uri)))
                throw new FileNotFoundException("The site " + requestUrl + " could not be found.", SPWeb.FolderOf(uri));
        }

        /// <summary>The web the site's URL names.</summary>
        public SPWeb OpenWeb()
        {
            return new SPWeb(uri);
        }

        /// <summary>A server-relative ("/path") or site-relative URL.</summary>
        public SPWeb OpenWeb(string strUrl)
        {
            return new SPWeb(strUrl.StartsWith("/") ? new Uri(uri, strUrl) : new Uri(uri.AbsoluteUri.TrimEnd('/') + "/" + strUrl));
        }

        public void Dispose()
        {
        }
    }

    public class SPWeb : IDisposable
    {
        private readonly string dir;

        internal SPWeb(Uri uri)
        {
            dir = FolderOf(uri);
            if (!Directory.Exists(dir))
                throw new FileNotFoundException("The web " + uri + " could not be found.", dir);
            Url = uri.GetLeftPart(UriPartial.Authority) + Uri.UnescapeDataString(uri.AbsolutePath).TrimEnd('/');
        }

        internal static string FolderOf(Uri uri)
        {
            string root = Environment.GetEnvironmentVariable("SHAREPOINT_ROOT");
            if (string.IsNullOrEmpty(root))
                throw new InvalidOperationException("SHAREPOINT_ROOT is not set");
            return Path.Combine(root, uri.Host, Uri.UnescapeDataString(uri.AbsolutePath).Trim('/'));
        }

        /// <summary>Absolute URL without a trailing slash.</summary>
        public string Url { get; private set; }

        /// <summary>Activated features live in the hidden folder _features, one folder each.</summary>
        public SPFeatureCollection Features
        {
            get { return new SPFeatureCollection(Path.Combine(dir, "_features")); }
        }

        /// <summary>Every subfolder is a document library; those starting with '_' are hidden.</summary>
        public IEnumerable Lists
        {
            get
            {
                List<SPList> lists = new List<SPList>();
                foreach (string d in Directory.GetDirectories(dir))
                    lists.Add(new SPDocumentLibrary(new SPFolder(this, Path.GetFileName(d))));
                return lists;
            }
        }

        /// <summary>strUrl is relative to the web, e.g. "Shared Documents/a.xml".</summary>
        public SPFile GetFile(string strUrl)
        {
            return new SPFile(this, strUrl.Trim('/'));
        }

        public SPFolder GetFolder(string strUrl)
        {
            return new SPFolder(this, strUrl.Trim('/'));
        }

        internal string PathOf(string webRelativeUrl)
        {
            return Path.Combine(dir, webRelativeUrl);
        }

        public void Dispose()
        {
        }
    }
}
