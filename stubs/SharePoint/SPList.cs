// Stand-in for Microsoft.SharePoint's lists, folders and files, over the web's folder: each subfolder of
// the web is a document library, its subfolders and files the library's folders and files, listed by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Microsoft.SharePoint
{
    public class SPList
    {
        protected SPList(SPFolder rootFolder)
        {
            RootFolder = rootFolder;
        }

        public SPFolder RootFolder { get; private set; }

        public bool Hidden
        {
            get { return RootFolder.Name.StartsWith("_"); }
        }
    }

    public class SPDocumentLibrary : SPList
    {
        internal SPDocumentLibrary(SPFolder rootFolder) : base(rootFolder)
        {
        }
    }

    public class SPFolder
    {
        private readonly SPWeb web;

        internal SPFolder(SPWeb web, string url)
        {
            this.web = web;
            Url = url;
        }

        /// <summary>Relative to the web; "" for the web's own folder.</summary>
        public string Url { get; private set; }

        public string Name
        {
            get { return Url.Substring(Url.LastIndexOf('/') + 1); }
        }

        public SPFolder ParentFolder
        {
            get { return new SPFolder(web, Url.Substring(0, Math.Max(Url.LastIndexOf('/'), 0))); }
        }

        public IEnumerable SubFolders
        {
            get
            {
                List<SPFolder> folders = new List<SPFolder>();
                string[] dirs = Directory.GetDirectories(web.PathOf(Url));
                Array.Sort(dirs, StringComparer.Ordinal);
                foreach (string d in dirs)
                    folders.Add(new SPFolder(web, Url + "/" + Path.GetFileName(d)));
                return folders;
            }
        }

        public IEnumerable Files
        {
            get
            {
                List<SPFile> files = new List<SPFile>();
                string[] names = Directory.GetFiles(web.PathOf(Url));
                Array.Sort(names, StringComparer.Ordinal);
                foreach (string f in names)
                    files.Add(new SPFile(web, Url + "/" + Path.GetFileName(f)));
                return files;
            }
        }

        public override string ToString()
        {
            return Url;
        }
    }

    public enum SPFileLevel
    {
        Published = 1
    }

    public class SPFile
    {
        private readonly SPWeb web;

        internal SPFile(SPWeb web, string url)
        {
            this.web = web;
            Url = url;
        }

        /// <summary>Relative to the web, e.g. "Shared Documents/a.xml".</summary>
        public string Url { get; private set; }

        public string Name
        {
            get { return Url.Substring(Url.LastIndexOf('/') + 1); }
        }

        public string Title
        {
            get { return Path.GetFileNameWithoutExtension(Name); }
        }

        public SPFolder ParentFolder
        {
            get { return new SPFolder(web, Url.Substring(0, Math.Max(Url.LastIndexOf('/'), 0))); }
        }

        public long Length
        {
            get { return new FileInfo(web.PathOf(Url)).Length; }
        }

        public DateTime TimeCreated
        {
            get { return File.GetCreationTime(web.PathOf(Url)); }
        }

        public DateTime TimeLastModified
        {
            get { return File.GetLastWriteTime(web.PathOf(Url)); }
        }

        /// <summary>A file on disk has one published version, 1.0.</summary>
        public SPFileLevel Level
        {
            get { return SPFileLevel.Published; }
        }

        public int MajorVersion
        {
            get { return 1; }
        }

        public int MinorVersion
        {
            get { return 0; }
        }

        public byte[] OpenBinary()
        {
            return File.ReadAllBytes(web.PathOf(Url));
        }
    }
}
