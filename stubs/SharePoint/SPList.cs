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

    // What a folder and a file share: the web they are in and their URL relative to it.
    public abstract class SPWebItem
    {
        internal readonly SPWeb web;

        internal SPWebItem(SPWeb web, string url)
        {
            this.web = web;
            Url = url;
        }

        /// <summary>Relative to the web, e.g. "Shared Documents/a.xml"; "" for the web's own folder.</summary>
        public string Url { get; private set; }

        public string Name
        {
            get { return Url.Substring(Url.LastIndexOf('/') + 1); }
        }

        public SPFolder ParentFolder
        {
            get { return new SPFolder(web, Url.Substring(0, Math.Max(Url.LastIndexOf('/'), 0))); }
        }
    }

    public class SPFolder : SPWebItem
    {
        internal SPFolder(SPWeb web, string url) : base(web, url)
        {
        }

        public IEnumerable SubFolders
        {
            get { return Children(Directory.GetDirectories(web.PathOf(Url)), url => new SPFolder(web, url)); }
        }

        public IEnumerable Files
        {
            get { return Children(Directory.GetFiles(web.PathOf(Url)), url => new SPFile(web, url)); }
        }

        // The items at these paths, in the order of their names.
        private List<T> Children<T>(string[] paths, Func<string, T> item)
        {
            Array.Sort(paths, StringComparer.Ordinal);
            List<T> items = new List<T>();
            foreach (string p in paths)
                items.Add(item(Url + "/" + Path.GetFileName(p)));
            return items;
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

    public class SPFile : SPWebItem
    {
        internal SPFile(SPWeb web, string url) : base(web, url)
        {
        }

        public string Title
        {
            get { return Path.GetFileNameWithoutExtension(Name); }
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
