/*
 * Wraps one site collection and one web opened from it, and finds the add-on feature on that web
 * by its definition title. Callers use it to check whether a web-relative path names a file or
 * folder in a visible document library, and to get that item's full URI, its bytes, an XML
 * metadata fragment with an MD5 content hash, or the file URLs under a folder. Each public query
 * has a validated form, which first walks the libraries to confirm the path, and an Unvalidated
 * form that trusts the caller's path and folder flag. Every method except the property getters and
 * the hash helper checks the disposed flag first, and Dispose releases both the web and the site.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.SharePoint;
using System.IO;
using System.Security.Cryptography;
using System.Globalization;
using System.Web;

namespace MarkLogicConnector
{
    /// <summary>
    /// Owns the SPSite and SPWeb it holds or opens, so one instance should be disposed, or closed,
    /// exactly once when the caller is done with it.
    /// </summary>
    public class MLSP : IDisposable
    {
        /// <summary>
        /// URL the instance was opened with; IsValid and IsValidSite compare it with the opened
        /// web's URL.
        /// </summary>
        private string siteUrl;

        private SPSite site;
        private SPWeb web;
        private SPFeature feature;

        /// <summary>
        /// Set by Dispose even when releasing throws, so later calls get ObjectDisposedException
        /// and no second release is attempted.
        /// </summary>
        private bool hasBeenDisposed;

        #region Properties
        /// <summary>
        /// These getters skip the disposed check; the objects they return are still owned by this
        /// instance and are released by its Dispose.
        /// </summary>
        public SPSite Site
        {
            get
            {
                return site;
            }
        }

        public SPWeb Web
        {
            get
            {
                return web;
            }
        }

        public SPFeature Feature
        {
            get
            {
                return feature;
            }
        }

        #endregion

        #region Constructor
        /// <summary>
        /// Takes ownership of the given site: Dispose will dispose it too. siteUrl is copied from
        /// the opened web, so the URL check in IsValid passes whenever the web opened.
        /// </summary>
        public MLSP(SPSite site)
        {
            #region Open SPSite and SPWeb and SPFeature
            this.site = site;
            web = site.OpenWeb();
            if (web != null)
            {
                this.siteUrl = web.Url;
                feature = GetFeature(web);
            }
            #endregion
        }

        /// <summary>
        /// OpenWeb with no argument returns the web the URL resolves to, and IsValid later requires
        /// that web's URL to equal siteUrl ignoring case.
        /// </summary>
        public MLSP(string siteUrl)
        {
            #region Open SPSite and SPWeb and SPFeature
            this.siteUrl = siteUrl;
            site = new SPSite(siteUrl);
            if (site != null)
            {
                try
                {
                    web = site.OpenWeb();
                    feature = GetFeature(web);
                }
                catch (Exception)
                {
                    Dispose();
                    throw;
                }
            }
            #endregion
        }

        /// <summary>
        /// Opens the named web under the site, so siteUrl usually differs from web.Url here and
        /// IsValid and IsValidSite can be false even when everything opened.
        /// </summary>
        public MLSP(string siteUrl, string webUrl)
        {
            #region Open SPSite and SPWeb and SPFeature
            this.siteUrl = siteUrl;
            site = new SPSite(siteUrl);
            if (site != null)
            {
                try
                {
                    web = site.OpenWeb(webUrl);
                    if (web != null)
                    {
                        feature = GetFeature(web);
                    }
                }
                catch (Exception)
                {
                    Dispose();
                    throw;
                }
            }
            #endregion
        }
        #endregion

        #region IDisposable Members
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Only the true path releases anything; the finalizer passes false and just sets the flag.
        /// The web is disposed before the site that created it.
        /// </summary>
        protected virtual void Dispose(bool disposeManagedObjs)
        {
            if (!this.hasBeenDisposed)
            {
                try
                {
                    if (disposeManagedObjs)
                    {
                        if (this.web != null)
                        {
                            web.Dispose();
                        }
                        if (this.site != null)
                        {
                            site.Dispose();
                        }
                        // Called only after an explicit Dispose, so the finalizer does not run
                        // again for an object that was already cleaned up.
                        GC.SuppressFinalize(this);
                    }
                }
                catch (Exception)
                {
                    this.hasBeenDisposed = true;
                    throw;
                }
                this.hasBeenDisposed = true;
            }
        }

        ~MLSP()
        {
            Dispose(false);
        }
        #endregion

        #region Close
        public void Close()
        {
            this.Dispose();
        }
        #endregion

        #region Some basic checks
        public bool IsValid()
        {
            if (this.hasBeenDisposed)
                throw new ObjectDisposedException(ToString(), "Object has been disposed");

            // Both URLs are lowercased before CompareTo, so only case may differ. The null checks
            // come first so the comparison never touches a missing web.
            return (site != null) && (web != null) && (feature != null) && (siteUrl.ToLower().CompareTo(web.Url.ToLower()) == 0);
        }

        /// <summary>
        /// Same test as IsValid but without requiring the feature, so it accepts a web where the
        /// feature is not activated.
        /// </summary>
        public bool IsValidSite()
        {
            if (this.hasBeenDisposed)
                throw new ObjectDisposedException(ToString(), "Object has been disposed");

            return (site != null) && (web != null) && (siteUrl.ToLower().CompareTo(web.Url.ToLower()) == 0);
        }
        #endregion

        #region Features
        /// <summary>
        /// Linear scan of the web's activated features; the first definition whose title, read in a
        /// fixed culture, equals the literal string is returned, or null if none does. Definitions
        /// can be null and are skipped.
        /// </summary>
        public SPFeature GetFeature(SPWeb w)
        {
            if (this.hasBeenDisposed)
                throw new ObjectDisposedException(ToString(), "Object has been disposed");

            SPFeatureCollection features = w.Features;
            // Titles are read in this one fixed culture so the match does not depend on the
            // current thread's culture.
            CultureInfo ci = new CultureInfo(0x0409);

            foreach (SPFeature myFeature in features)
            {
                if (myFeature.Definition != null && myFeature.Definition.GetTitle(ci) == "MarkLogic Connector")
                {
                    return myFeature;
                }
            }
            return null;
        }


        /// <summary>
        /// Returns the first property whose name matches exactly (case-sensitive), or null when the
        /// feature is missing or has no such property.
        /// </summary>
        public string GetPropValue(string name)
        {
            if (this.hasBeenDisposed)
                throw new ObjectDisposedException(ToString(), "Object has been disposed");

            if (feature != null)
            {
                foreach (SPFeatureProperty property in feature.Properties)
                {
                    if (property.Name == name)
                    {
                        return property.Value;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Same lookup as GetPropValue but returns the property object, which SetPropValue uses to
        /// decide whether to remove an existing entry.
        /// </summary>
        public SPFeatureProperty GetProp(string name)
        {
            if (this.hasBeenDisposed)
                throw new ObjectDisposedException(ToString(), "Object has been disposed");

            if (feature != null)
            {
                foreach (SPFeatureProperty property in feature.Properties)
                {
                    if (property.Name == name)
                    {
                        return property;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Requires a non-null feature; otherwise the Properties access below throws. An existing
        /// value is replaced by removing and re-adding the property, and Update then persists the
        /// collection.
        /// </summary>
        public void SetPropValue(string name, string value)
        {
            if (this.hasBeenDisposed)
                throw new ObjectDisposedException(ToString(), "Object has been disposed");

            SPFeatureProperty property = null;
            property = GetProp(name);
            if (property != null)
                feature.Properties.Remove(name);
            property = new SPFeatureProperty(name, value);
            feature.Properties.Add(property);
            feature.Properties.Update();
        }
        #endregion

        #region File and URI utilities
        /// <summary>
        /// Resolves docUrl relative to folder one segment at a time. For a multi-segment path it
        /// recurses into the first subfolder whose name plus a slash prefixes the path, without
        /// trying other subfolders. For a single segment, subfolders are checked before files, so a
        /// folder wins over a file of the same name. Names are compared case-sensitively. A
        /// trailing slash leaves an empty remainder, which matches nothing and yields false.
        /// </summary>
        private bool FindName(SPFolder folder, string docUrl, out bool isFolder)
        {
            if (this.hasBeenDisposed)
                throw new ObjectDisposedException(ToString(), "Object has been disposed");

            if (docUrl.Contains("/"))
            {
                foreach (SPFolder subf in folder.SubFolders)
                {
                    string name = subf.Name;
                    if (name.CompareTo(docUrl) == 0)
                    {
                        isFolder = true;
                        return true;
                    }
                    if (docUrl.StartsWith(name + "/"))
                    {
                        // Example: for "A/b.txt", subfolder "A" matches the prefix "A/" and the
                        // call recurses with "b.txt", which is then found among A's files with
                        // isFolder false.
                        return FindName(subf, docUrl.Substring(name.Length + 1), out isFolder);
                    }
                }
            }
            else
            {
                foreach (SPFolder subf in folder.SubFolders)
                {
                    string name = subf.Name;
                    if (name.CompareTo(docUrl) == 0)
                    {
                        isFolder = true;
                        return true;
                    }
                }
                foreach (SPFile f in folder.Files)
                {
                    string name = f.Name;
                    if (name.CompareTo(docUrl) == 0)
                    {
                        isFolder = false;
                        return true;
                    }
                }
            }
            isFolder = false;
            return false;
        }

        /// <summary>
        /// The path must start with a visible library's root folder name. The first library whose
        /// name equals the path (the library itself, a folder) or prefixes it decides the answer;
        /// hidden lists and non-library lists are ignored. Null or empty input returns false with
        /// isFolder false.
        /// </summary>
        public bool IsValidFileOrFolder(string docUrl, out bool isFolder)
        {
            if (this.hasBeenDisposed)
                throw new ObjectDisposedException(ToString(), "Object has been disposed");

            isFolder = false;
            if (docUrl == null || docUrl.CompareTo("") == 0)
            {
                return false;
            }
            foreach (SPList list in web.Lists)
            {
                if ((list is SPDocumentLibrary) && (list.Hidden == false))
                {
                    SPDocumentLibrary docList = (SPDocumentLibrary)list;
                    SPFolder rootFolder = docList.RootFolder;
                    string name = rootFolder.Name;
                    if (name.CompareTo(docUrl) == 0)
                    {
                        isFolder = true;
                        return true;
                    }
                    if (docUrl.StartsWith(name + "/"))
                    {
                        // Example: "Docs/A/b.txt" with a library rooted at "Docs" continues as
                        // FindName(root, "A/b.txt").
                        return FindName(rootFolder, docUrl.Substring(name.Length + 1), out isFolder);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Combines the library check with GetURIUnvalidated and GetMetadataUnvalidated, so the
        /// outputs are filled only for a path that resolved. uri and metadata stay empty strings,
        /// not null, when it did not.
        /// </summary>
        public bool IsValid(string docUrl, out bool isFolder, out string uri, string markLogicMetadata, out string metadata)
        {
            if (this.hasBeenDisposed)
                throw new ObjectDisposedException(ToString(), "Object has been disposed");

            bool isValid = false;
            isFolder = false;
            uri = "";
            metadata = "";
            if (docUrl==null || docUrl.CompareTo("")==0)
            {
                return false;
            }
            // This loop does not stop at a match, so if several libraries match, the last one
            // visited sets isValid and isFolder.
            foreach (SPList list in web.Lists)
            {
                if ((list is SPDocumentLibrary) && (list.Hidden == false))
                {
                    SPDocumentLibrary docList = (SPDocumentLibrary)list;
                    SPFolder rootFolder = docList.RootFolder;
                    string name = rootFolder.Name;
                    if (name.CompareTo(docUrl) == 0)
                    {
                        isFolder = true;
                        isValid = true;
                    }
                    else if (docUrl.StartsWith(name + "/"))
                    {
                        isValid = FindName(rootFolder, docUrl.Substring(name.Length + 1), out isFolder);
                    }
                }
            }

            if (isValid)
            {
                uri = GetURIUnvalidated(docUrl, isFolder);
                metadata = GetMetadataUnvalidated(docUrl, markLogicMetadata, isFolder);
            }

            return isValid;

        }

        /// <summary>
        /// Builds the full URI by joining the web URL and the item's Url with a slash. The folder
        /// flag picks GetFile or GetFolder, so a wrong flag resolves the path as the other kind.
        /// </summary>
        public string GetURIUnvalidated(string docUrl, bool isFolder)
        {
            if (this.hasBeenDisposed)
                throw new ObjectDisposedException(ToString(), "Object has been disposed");

            if (!isFolder)
            {
                return web.Url + "/" + web.GetFile(docUrl).Url;
            }
            return web.Url + "/" + web.GetFolder(docUrl).Url;
        }

        /// <summary>
        /// Returns null when the path does not name a file or folder in a visible library;
        /// otherwise the same URI as GetURIUnvalidated.
        /// </summary>
        public string GetURI(string docUrl)
        {
            if (this.hasBeenDisposed)
                throw new ObjectDisposedException(ToString(), "Object has been disposed");

            bool isFolder;
            if (IsValidFileOrFolder(docUrl, out isFolder))
            {
                return GetURIUnvalidated(docUrl, isFolder);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Produces 32 lowercase hex characters for any input, including an empty array; "x2"
        /// already gives lowercase, so the final ToLower leaves the text unchanged.
        /// </summary>
        private static string getMd5Hash(byte[] input)
        {
            // Create a new instance of the MD5 object.
            MD5 md5Hasher = MD5.Create();

            // Compute the hash of the input bytes.
            byte[] data = md5Hasher.ComputeHash(input);

            // Create a new Stringbuilder to collect the bytes
            // and create a string.
            StringBuilder sBuilder = new StringBuilder();

            // Loop through each byte of the hashed data 
            // and format each one as a hexadecimal string.
            for (int i = 0; i < data.Length; i++)
            {
                sBuilder.Append(data[i].ToString("x2"));
            }

            // Return the hexadecimal string.
            return sBuilder.ToString().ToLower();
        }

        /// <summary>
        /// Returns a sequence of mlsp-prefixed elements with no root element or namespace
        /// declaration, so the caller must wrap it in an element that declares the prefix. Only the
        /// title is HTML-encoded; markLogicMetadata and every other value are inserted as they are.
        /// For files the caller's fragment sits between title and xqTimeLastModified; for folders
        /// it comes last.
        /// </summary>
        public string GetMetadataUnvalidated(string docUrl, string markLogicMetadata, bool isFolder)
        {
            if (this.hasBeenDisposed)
                throw new ObjectDisposedException(ToString(), "Object has been disposed");

            String metadata = null;
            string prefix = "mlsp";
            if (!isFolder)
            {
                SPFile f= web.GetFile(docUrl);
                // Text form of the modification time with milliseconds and the UTC offset, for
                // example "...T14:05:09.120+02:00"; the timeCreated and timeLastModified elements
                // carry the DateTime.ToBinary Int64 form instead.
                string xqTimeLastModified = f.TimeLastModified.ToString("yyyy-MM-ddTHH:mm:ss.fffzzz");
                string md5 = "";
                // Reads the whole file into memory to hash it; hash stays empty only if the bytes
                // come back null.
                byte[] file = GetBytesUnvalidated(docUrl);
                if (file != null)
                {
                    md5 = getMd5Hash(file);
                }
                // The uri element joins the web URL with the docUrl exactly as given, unlike
                // GetURIUnvalidated, which uses the resolved item's Url.
                metadata = "<" + prefix + ":type>" + "doc" + "</" + prefix + ":type>" + "<" + prefix + ":uri>" + web.Url + "/" + docUrl + "</" + prefix + ":uri>"
            + "<" + prefix + ":webUrl>" + web.Url + "</" + prefix + ":webUrl>"
            + "<" + prefix + ":parentFolder>" + f.ParentFolder + "</" + prefix + ":parentFolder>"
            + "<" + prefix + ":fileName>" + f.Name + "</" + prefix + ":fileName>"
            + "<" + prefix + ":length>" + f.Length + "</" + prefix + ":length>"
            + "<" + prefix + ":timeCreated>" + f.TimeCreated.ToBinary() + "</" + prefix + ":timeCreated>"
            + "<" + prefix + ":timeLastModified>" + f.TimeLastModified.ToBinary() + "</" + prefix + ":timeLastModified>"
            + "<" + prefix + ":pubLevel>" + f.Level + "</" + prefix + ":pubLevel>"
            + "<" + prefix + ":majorVersion>" + f.MajorVersion + "</" + prefix + ":majorVersion>"
            + "<" + prefix + ":minorVersion>" + f.MinorVersion + "</" + prefix + ":minorVersion>"
            + "<" + prefix + ":title>" + HttpUtility.HtmlEncode(f.Title) + "</" + prefix + ":title>"
            + markLogicMetadata
            + "<" + prefix + ":xqTimeLastModified>" + xqTimeLastModified + "</" + prefix + ":xqTimeLastModified>"
            + "<" + prefix + ":hash>" + md5 + "</" + prefix + ":hash>";
            }
            else
            {
                SPFolder folder = web.GetFolder(docUrl);
                metadata = "<" + prefix + ":type>" + "folder" + "</" + prefix + ":type>" + "<" + prefix + ":uri>" + web.Url + "/" + docUrl + "</" + prefix + ":uri>"
            + "<" + prefix + ":webUrl>" + web.Url + "</" + prefix + ":webUrl>"
            + "<" + prefix + ":parentFolder>" + folder.ParentFolder + "</" + prefix + ":parentFolder>"
            + "<" + prefix + ":fileName>" + folder.Name + "</" + prefix + ":fileName>"
            + markLogicMetadata;
            }

            return metadata;
        }

        /// <summary>
        /// Same fragment as GetMetadataUnvalidated, but returns null when the path does not
        /// resolve. GetBytes below repeats the library scan before reading the file.
        /// </summary>
        public string GetMetadata(string docUrl, string markLogicMetadata)
        {
            if (this.hasBeenDisposed)
                throw new ObjectDisposedException(ToString(), "Object has been disposed");

            bool isFolder;

            String metadata = null;

            if (IsValidFileOrFolder(docUrl, out isFolder))
            {
                String prefix = "mlsp";
                if (!isFolder)
                {
                    SPFile f = web.GetFile(docUrl);
                    string xqTimeLastModified = f.TimeLastModified.ToString("yyyy-MM-ddTHH:mm:ss.fffzzz");
                    string md5 = "";
                    byte[] file = GetBytes(docUrl);
                    if (file != null)
                    {
                        md5 = getMd5Hash(file);
                    }
                    metadata = "<" + prefix + ":type>" + "doc" + "</" + prefix + ":type>" + "<" + prefix + ":uri>" + web.Url + "/" + docUrl + "</" + prefix + ":uri>"
                + "<" + prefix + ":webUrl>" + web.Url + "</" + prefix + ":webUrl>"
                + "<" + prefix + ":parentFolder>" + f.ParentFolder + "</" + prefix + ":parentFolder>"
                + "<" + prefix + ":fileName>" + f.Name + "</" + prefix + ":fileName>"
                + "<" + prefix + ":length>" + f.Length + "</" + prefix + ":length>"
                + "<" + prefix + ":timeCreated>" + f.TimeCreated.ToBinary() + "</" + prefix + ":timeCreated>"
                + "<" + prefix + ":timeLastModified>" + f.TimeLastModified.ToBinary() + "</" + prefix + ":timeLastModified>"
                + "<" + prefix + ":pubLevel>" + f.Level + "</" + prefix + ":pubLevel>"
                + "<" + prefix + ":majorVersion>" + f.MajorVersion + "</" + prefix + ":majorVersion>"
                + "<" + prefix + ":minorVersion>" + f.MinorVersion + "</" + prefix + ":minorVersion>"
                + "<" + prefix + ":title>" + HttpUtility.HtmlEncode(f.Title) + "</" + prefix + ":title>"
                + markLogicMetadata
                + "<" + prefix + ":xqTimeLastModified>" + xqTimeLastModified + "</" + prefix + ":xqTimeLastModified>"
                + "<" + prefix + ":hash>" + md5 + "</" + prefix + ":hash>";
                }
                else
                {
                    SPFolder folder = web.GetFolder(docUrl);
                    metadata = "<" + prefix + ":type>" + "folder" + "</" + prefix + ":type>" + "<" + prefix + ":uri>" + web.Url + "/" + docUrl + "</" + prefix + ":uri>"
                + "<" + prefix + ":webUrl>" + web.Url + "</" + prefix + ":webUrl>"
                + "<" + prefix + ":parentFolder>" + folder.ParentFolder + "</" + prefix + ":parentFolder>"
                + "<" + prefix + ":fileName>" + folder.Name + "</" + prefix + ":fileName>"
                + markLogicMetadata;

                }
                return metadata;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Builds a fragment from the strings alone, without any SharePoint lookup. The siteUrl
        /// parameter hides the field of the same name. Only the type, uri, webUrl, parentFolder and
        /// fileName elements are produced, followed by the caller's fragment.
        /// </summary>
        public string GetMetadataFromUrl(string siteUrl, string docUrl, string markLogicMetadata)
        {
            if (this.hasBeenDisposed)
                throw new ObjectDisposedException(ToString(), "Object has been disposed");

            string metadata = null;
            // Splits at the last slash: "Docs/A/b.txt" gives parent "Docs/A" and name "b.txt",
            // while "Docs" gives an empty parent and name "Docs".
            int index = docUrl.LastIndexOf("/");
            string parent_folder = "";
            string filename = "";
            String prefix = "mlsp";

            if (index != -1)
            {
                parent_folder = docUrl.Substring(0, index);
                filename = docUrl.Substring(index + 1);
            }
            else
            {
                filename = docUrl;
            }

            // The type is inferred only from a dot in the last segment, so "b.txt" becomes doc and
            // "A" becomes folder, and a folder name containing a dot is reported as doc.
            string type = filename.IndexOf(".") == -1 ? "folder" : "doc";

            metadata = "<" + prefix + ":type>" + type + "</" + prefix + ":type>" + "<" + prefix + ":uri>" + siteUrl + "/" + docUrl + "</" + prefix + ":uri>"
                + "<" + prefix + ":webUrl>" + siteUrl + "</" + prefix + ":webUrl>"
                + "<" + prefix + ":parentFolder>" + parent_folder + "</" + prefix + ":parentFolder>"
                + "<" + prefix + ":fileName>" + filename + "</" + prefix + ":fileName>"
                + markLogicMetadata;

            return metadata;
        }

        /// <summary>
        /// Loads the entire file into one array; the path is not checked against the libraries
        /// first.
        /// </summary>
        public byte[] GetBytesUnvalidated(string docUrl)
        {
            if (this.hasBeenDisposed)
                throw new ObjectDisposedException(ToString(), "Object has been disposed");

            SPFile file = web.GetFile(docUrl);
            return file.OpenBinary();
        }

        /// <summary>
        /// Returns null for a folder or an unresolved path, so a non-null result always comes from
        /// a file that passed the library check.
        /// </summary>
        public byte[] GetBytes(string docUrl)
        {
            if (this.hasBeenDisposed)
                throw new ObjectDisposedException(ToString(), "Object has been disposed");

            bool isFolder;

            if (IsValidFileOrFolder(docUrl, out isFolder) && !isFolder)
            {
                return GetBytesUnvalidated(docUrl);
            }
            return null;
        }

        /// <summary>
        /// Depth-first listing: a folder's own files come before each subfolder's contents. Entries
        /// are the files' Url values, relative to the web, not the full URIs GetURI builds. A false
        /// flag yields an empty list.
        /// </summary>
        public List<String> GetURIsFromFolderUnvalidated(string docUrl, bool isFolder)
        {
            if (this.hasBeenDisposed)
                throw new ObjectDisposedException(ToString(), "Object has been disposed");

            List<String> uris = new List<string>();
            if (isFolder)
            {
                SPFolder folder = web.GetFolder(docUrl);

                foreach (SPFile f in folder.Files)
                {
                    uris.Add(f.Url);
                }

                foreach (SPFolder subfolder in folder.SubFolders)
                {
                    // The subfolder's Url is relative to the web, the same form GetFolder accepts,
                    // so the recursion can pass it straight back in.
                    uris.AddRange(GetURIsFromFolderUnvalidated(subfolder.Url, true));
                }
                return uris;
            }
            else
            {
                return uris;
            }
        }

        /// <summary>
        /// Same ordering as the unvalidated listing, but every subfolder is revalidated through
        /// IsValidFileOrFolder, which rescans the web's libraries once per folder. A file path or
        /// an unresolved path gives an empty list, never null.
        /// </summary>
        public List<String> GetURIsFromFolder(string docUrl)
        {
            if (this.hasBeenDisposed)
                throw new ObjectDisposedException(ToString(), "Object has been disposed");

            List<String> uris = new List<string>();

            bool isFolder;

            if (IsValidFileOrFolder(docUrl, out isFolder))
            {
                if (isFolder)
                {
                    SPFolder folder = web.GetFolder(docUrl);

                    foreach (SPFile f in folder.Files)
                    {
                        uris.Add(f.Url);
                    }

                    foreach (SPFolder subfolder in folder.SubFolders)
                    {
                        uris.AddRange(GetURIsFromFolder(subfolder.Url));
                    }
                    return uris;
                }
            }
            return uris;
        }
        #endregion

    }
}
