/*
 * Mirrors SharePoint list item changes to a MarkLogic server through the shared MLConnector
 * singleton. Each handled event sets up logging from the site's properties, then calls the base
 * handler, then sends a command naming the event to MarkLogic. For add, check-in, update and move,
 * MarkLogic's reply code decides whether the document bytes and metadata, only the metadata, or
 * nothing more is sent. Connection settings are read from the site's property bag into the
 * singleton before every request, and all of that work runs while holding a lock on the singleton.
 * Deletes send one request built from the item's old URL, and an add with no AfterUrl resends
 * every document in the folders MarkLogic lists.
 */
using System;
using System.Collections.Generic;
using System.Security.Permissions;
using System.Web;
using Microsoft.SharePoint;
using System.Globalization;

namespace MarkLogicConnector
{
    /// <summary>
    /// Only the handlers after an event (added, checked in, deleted, moved, updated) talk to
    /// MarkLogic; the "-ing" handlers only delegate to the base class, and the checked-out and
    /// attachment handlers only log.
    /// </summary>
    public class MLItemEventReceiver : SPItemEventReceiver
    {



        /// <summary>
        /// Sets the static MLLog settings from the site's properties; returns false and changes
        /// nothing if the web URL does not open a valid site.
        /// </summary>
        private bool InitLog(SPItemEventProperties properties)
        {
            MLSP sp = new MLSP(properties.WebUrl);
            if (!sp.IsValid())
            {
                MLLog.Error("MLItemEventReceiver.InitLog: Invalid siteUrl " + properties.WebUrl);
                return false;
            }
            // A missing or empty logDirectory leaves MLLog.LogDir at whatever value it already
            // holds, because the setting is static and persists across events.
            string logDirectory = sp.GetPropValue("logDirectory");
            if (logDirectory != null && logDirectory.CompareTo("") != 0)
                MLLog.LogDir = logDirectory;

            // logging threshold
            string logThresholdPriority = sp.GetPropValue("logThresholdPriority");
            if (logThresholdPriority != null && logThresholdPriority.CompareTo("") != 0)
            {
                int val;
                // If parsing fails, val stays 0, so the threshold becomes (MLLog.Priority)0.
                Int32.TryParse(logThresholdPriority, out val);
                MLLog.PriorityThreshold = (MLLog.Priority)val;
            }
            else
            {
                // Resetting to LOG_NOTICE here means a threshold set while handling another site's
                // event does not carry over.
                MLLog.PriorityThreshold = MLLog.Priority.LOG_NOTICE;
            }
            sp.Dispose();
            return true;
        }



        /// <summary>
        /// Reads the document's URI and bytes from SharePoint and pushes them with DocUpload; size
        /// and elapsedSecs stay 0 unless the upload succeeds.
        /// </summary>
        private bool UploadDoc(MLConnector mlc, MLSP sp, string docUrl, string uriFormat, out int size, out double elapsedSecs)
        {
            /* Get the document's uri and content */
            /* PERFORMANCE: doc point */
            string uri = sp.GetURIUnvalidated(docUrl, false);
            byte[] bytes = sp.GetBytesUnvalidated(docUrl);


            string format = uriFormat;
            // MarkLogic requires the format and the actual utf-8/utf-16 encoding to agree.
            bool isAscii;
            // Any format other than "binary" is downgraded to "binary" when isUtf8 rejects the
            // bytes, so the declared format matches the bytes actually sent.
            if (format.CompareTo("binary") != 0 && mlc.isUtf8(bytes, out isAscii) == false)
            {
                format = "binary";
            }
            size = 0;
            elapsedSecs = 0.0;

            /* Upload the content on MarkLogic */
            long tickStart, tickElapsed;
            TimeSpan elapsedSpan;

            // Only the DocUpload call is timed. Ticks are 100 ns units, so an elapsed 25,000,000
            // ticks is reported as 2.5 secs.
            tickStart = DateTime.Now.Ticks;
            MLLog.Debug("START UPLOAD " + uri);
            if (mlc.DocUpload(uri, bytes, format))
            {
                tickElapsed = DateTime.Now.Ticks - tickStart;
                elapsedSpan = new TimeSpan(tickElapsed);
                size = bytes.Length;
                elapsedSecs = elapsedSpan.TotalSeconds;
              
                MLLog.Debug("END UPLOAD " + uri + " (" + size + " bytes " + elapsedSecs + " secs)");
                return true;
            }
            MLLog.Debug("END UPLOAD " + uri + " failed: " + mlc.LastErrorMsg);
            return false;
        }

        /// <summary>
        /// Copies the connPort, connUser, connPassword, connHost and connContentBase site
        /// properties onto the shared connector; it must run before each request because another
        /// site's event may have changed them.
        /// </summary>
        private bool InitConnector(MLConnector mlc, MLSP sp, string here)
        {
            try {
                string connPort = sp.GetPropValue("connPort");
                // A missing or non-numeric connPort throws here, which is logged and returns false
                // before any other connector field is overwritten.
                mlc.Port = Int32.Parse(connPort, NumberStyles.Integer, NumberFormatInfo.CurrentInfo);
            }
            catch (System.Exception ex)
            {
                MLLog.Error(here + ": " + ex.Message);
                return false;
            }
            mlc.User = sp.GetPropValue("connUser");
            mlc.Password = sp.GetPropValue("connPassword");
            mlc.Host = sp.GetPropValue("connHost");
            mlc.ContentBase = sp.GetPropValue("connContentBase");
            return true;
        }

        /// <summary>
        /// Sends one event command to MarkLogic and answers its reply. SEND_CONTENT leads to an
        /// upload followed by PUT_METADATA, SEND_METADATA leads to PUT_METADATA only, and any other
        /// code below 300 ends with success. It returns true only when every request it made
        /// succeeded, and it disposes sp on every path.
        /// </summary>
        private bool ContentRequestExplicit(
            MLConnector.Command command,
            string webUrl, string beforeUrl, string afterUrl,
            string here,
            bool isMoving)
        {
            MLSP sp = null;
            try
            {
                sp = new MLSP(webUrl);
                if (!sp.IsValid())
                {
                    MLLog.Error(here + ": " + webUrl + " " + command.ToString() + " Failed: Invalid siteUrl");
                    return false;
                }

                MLConnector mlc = MLConnector.Instance;
                if (!InitConnector(mlc, sp, here))
                {
                    sp.Dispose();
                    return false;
                }

                /* Get the properties */
                string initialUrl = webUrl + "/" + (isMoving ? beforeUrl : afterUrl);
                string props = "<mlsp:mode>" + (int)MLConnector.Mode.MIRROR + "</mlsp:mode>";
                // Metadata is always read from afterUrl, the item's current location, and the mode
                // element carries the numeric value of Mode.MIRROR.
                string metadata = sp.GetMetadata(afterUrl, props);

                MLConnector.Code code;
                string codeMsg;
                string[] codeData;
                Dictionary<string, string> headers;
                // A request counts as successful only if the call returns true and the reply code
                // is below 300.
                if (mlc.MarkLogicRequest(command, initialUrl, metadata, out code, out codeMsg, out codeData, out headers) &&
                    (int)code < 300)
                {
                    /* Which URI do we use? */
                    string url = webUrl + "/" + afterUrl;
                    MLLog.Debug(here + ": " + url + " " + command.ToString() + " " + code + " " + codeMsg);

                    // For SEND_CONTENT, codeData[0] holds the format that UploadDoc is told to
                    // use, and the metadata is sent only after the bytes upload successfully.
                    if (code == MLConnector.Code.SEND_CONTENT)
                    {
                        /* Upload the document */
                        int size;
                        double elapsedSecs;
                        if (!UploadDoc(mlc, sp, afterUrl, codeData[0], out size, out elapsedSecs))
                        {
                            sp.Dispose();
                            return false;
                        }
                        else
                        {
                            /* Send the properties */
                            if (!mlc.MarkLogicRequest(MLConnector.Command.PUT_METADATA, url, metadata, out code, out codeMsg, out codeData, out headers) ||
                                (int)code >= 300)
                            {
                                MLLog.Error(here + ": " + url + " " + command.ToString() + " PUT_METADATA: " + mlc.LastErrorMsg);
                                sp.Dispose();
                                return false;
                            }
                        }
                    }
                    else if (code == MLConnector.Code.SEND_METADATA)
                    {
                        /* Send the properties */
                        if (!mlc.MarkLogicRequest(MLConnector.Command.PUT_METADATA, url, metadata, out code, out codeMsg, out codeData, out headers) ||
                            (int)code >= 300)
                        {
                            MLLog.Error(here + ": " + url + " " + command.ToString() + " PUT_METADATA: " + mlc.LastErrorMsg);

                            sp.Dispose();
                            return false;
                        }
                    }

                    // Any other success code, for example one that asks for nothing further, ends
                    // here with true and no upload.
                    sp.Dispose();
                    return true;
                }
                else
                {
                    // The failure log uses initialUrl, so for a move it shows the old location
                    // that was sent.
                    MLLog.Error(here + ": " + initialUrl + " " + command.ToString() + " Failed: " + code + " " + codeMsg);
                    sp.Dispose();
                    return false;
                }
            }
            catch (System.Exception ex)
            {
                // Any exception from SharePoint or the connector is logged with its stack trace
                // and reported as false; sp may still be null if the MLSP constructor threw.
                MLLog.Error(here + ": " + (isMoving ? beforeUrl : afterUrl) + "  Failed: " + ex.Message + " Trace: " + ex.StackTrace);
                if (sp != null)
                {
                    sp.Dispose();
                }
                return false;
            }
        }

        /// <summary>
        /// The lock serializes use of the singleton, whose connection fields are rewritten by
        /// InitConnector for each request; without it, concurrent events could send with another
        /// site's settings.
        /// </summary>
        private bool ContentRequest(MLConnector.Command command, SPItemEventProperties properties, string here, bool isMoving)
        {
            lock (MLConnector.Instance)
            {
                return ContentRequestExplicit(command, properties.WebUrl, properties.BeforeUrl, properties.AfterUrl, here, isMoving);
            }
        }

        #region "Item event receivers"
        /// <summary>
        /// A non-empty AfterUrl is mirrored as a single item. An empty AfterUrl instead triggers a
        /// refresh of every folder that MarkLogic already tracks for this web.
        /// </summary>
        public override void ItemAdded(SPItemEventProperties properties)
        {

            string here;
            // officially is fires after a new list item is inserted (think insert)
            InitLog(properties);
            MLLog.Debug("ItemAdded: Url=" + properties.WebUrl + "/" + properties.AfterUrl);


            base.ItemAdded(properties);
            
            // Using AfterURL check for folder entry per guidelines else full folder structure upload
            // http://msdn.microsoft.com/en-us/library/ms466085.aspx

            if (properties.AfterUrl != null && properties.AfterUrl.CompareTo("") != 0)
                ContentRequest(MLConnector.Command.SP_ITEM_EVENT_ADDED, properties, "MLItemEventReceiver.ItemAdded", false);
            else
            {
                // Handle Folder Structure
                MLSP sp = new MLSP(properties.WebUrl);
                // This branch asks MarkLogic for its URI list at the web root and, for each
                // tracked folder, resends the documents SharePoint currently holds in it.
                here = "MLItemEventReceiver.ItemAdded";
                if (!sp.IsValid()) {
                    MLLog.Error(here + ": " + properties.WebUrl + "  Failed: invalid siteUrl");
                    return; } 
                
                MLConnector mlc = MLConnector.Instance;
                lock (mlc)
                {
                    if (!InitConnector(mlc, sp, here))
                    {
                        sp.Dispose();
                        return;
                    }

                    MLConnector.Code code;
                    string codeMsg;
                    string[] codeData;
                    Dictionary<string, string> headers;
                    // call the root to get the dictionary
                    if (mlc.MarkLogicRequest(MLConnector.Command.GET_URI_LIST, properties.WebUrl, "", out code, out codeMsg, out codeData, out headers))
                    {
                        if (headers != null)
                        {
                            // The reply headers are turned into a map from each URI to its
                            // properties, where "type" and "mode" decide what gets refreshed.
                            Dictionary<String, Dictionary<string, string>> uriInfo = mlc.ParseUriDictionary(headers);
                            foreach (KeyValuePair<string, Dictionary<string, string>> kp in uriInfo)
                            {
                                Dictionary<string, string> prop = kp.Value;
                                string type = prop["type"];
                                string mode = prop["mode"];

                                // Only entries with type "folder" and a mode other than "0" are
                                // refreshed; document entries and folders in mode "0" are skipped.
                                if (type != null && mode != null && type.CompareTo("folder") == 0 && mode.CompareTo("0") != 0)
                                {
                                    string docUrl = kp.Key.Substring(properties.WebUrl.Length + 1);
                                    MLLog.Debug(here + ": " + docUrl + " Folder refresh (mode=" + mode + ")");

                                    List<string> documentList = sp.GetURIsFromFolder(docUrl);
                                
                                    foreach (string document in documentList)
                                    {
                                        MLLog.Debug(here + ": " + document + " Document refresh (mode=" + mode + ")");
                                        // Each document is sent as an update with an empty
                                        // beforeUrl, under the lock already held, and its result
                                        // is ignored, so one failure does not stop the rest.
                                        ContentRequestExplicit(MLConnector.Command.SP_ITEM_EVENT_UPDATED, properties.WebUrl, "", document, "MLItemEventReceiver.ItemAdded", false);
                                    }
                                }
                            }

                        }

                    }
                    else
                    {
                        MLLog.Error(here + ": " + properties.WebUrl + " " + MLConnector.Command.GET_METADATA.ToString() + " Failed: " + codeMsg);
                        
                    }
                }

                sp.Dispose();   
            }


            
   

        }


        
        /// <summary>
        /// Runs before the insert, when the item has no location yet; nothing is sent to MarkLogic
        /// here.
        /// </summary>
        public override void ItemAdding(SPItemEventProperties properties)
        {
            // officially is fires before a new list item is inserted (think insert)

            base.ItemAdding(properties);
        }

        public override void ItemCheckedOut(SPItemEventProperties properties)
        {
            // officially is fires after an item is checked out
            InitLog(properties);
            MLLog.Debug("ItemCheckedOut: Url=" + properties.WebUrl + "/" + properties.AfterUrl);

            base.ItemCheckedOut(properties);
        }

        public override void ItemCheckingOut(SPItemEventProperties properties)
        {
            // officially is fires before an item is checked out

            base.ItemCheckingOut(properties);
        }

        public override void ItemCheckedIn(SPItemEventProperties properties)
        {
            // officially is fires after an item is checked in
            InitLog(properties);
            MLLog.Debug("ItemCheckedIn: Url=" + properties.WebUrl + "/" + properties.AfterUrl);
          
            base.ItemCheckedIn(properties);
          
            ContentRequest(MLConnector.Command.SP_ITEM_EVENT_CHECKED_IN, properties, "MLItemEventReceiver.ItemCheckedIn", false);


        }

        public override void ItemCheckingIn(SPItemEventProperties properties)
        {
            // officially is fires before an item is checked in

            base.ItemCheckingIn(properties);
        }

        /// <summary>
        /// Only BeforeUrl is used here, since the item no longer has a current location. MarkLogic
        /// receives one delete command, no reply code leads to any upload, and the outcome is only
        /// logged.
        /// </summary>
        public override void ItemDeleted(SPItemEventProperties properties)
        {
            // officially is fires after a list item is deleted (think del b)
            InitLog(properties);
            MLLog.Debug("ItemDeleted: Url=" + properties.WebUrl + "/" + properties.BeforeUrl);
            base.ItemDeleted(properties);
            MLSP sp = new MLSP(properties.WebUrl);
            string here = "MLItemEventReceiver.ItemDeleted";
            if (!sp.IsValid())
            {
                MLLog.Error(here + ": invalid siteUrl " + properties.WebUrl);
                return;
            }

            MLConnector mlc = MLConnector.Instance;
            lock (mlc)
            {
                if (!InitConnector(mlc, sp, here))
                {
                    sp.Dispose();
                    return;
                }

                MLConnector.Code code;
                string codeMsg;
                string[] codeData;
                Dictionary<string, string> headers;
                MLConnector.Command command = MLConnector.Command.SP_ITEM_EVENT_DELETED;
                string url = properties.WebUrl + "/" + properties.BeforeUrl;
                // Metadata is built from the web URL and the old item URL with an empty property
                // string, unlike the mode element that ContentRequestExplicit adds.
                string metadata = sp.GetMetadataFromUrl(properties.WebUrl, properties.BeforeUrl, "");
                if (mlc.MarkLogicRequest(command, url, metadata, out code, out codeMsg, out codeData, out headers) &&
                    (int)code < 300) {
                    MLLog.Debug(here + ": " + url + " " + command.ToString() + " " + code + " " + codeMsg);
                } else {
                    MLLog.Error(here + ": " + url + " " + command.ToString() + " Failed: " + code + " " + codeMsg);
                }
            }
            sp.Dispose();
        }

        public override void ItemDeleting(SPItemEventProperties properties)
        {
            // officially is fires before an item is deleted (think del b)

            base.ItemDeleting(properties);
        }

        /// <summary>
        /// Passing isMoving as true makes the first request carry BeforeUrl, while metadata, upload
        /// and PUT_METADATA use AfterUrl.
        /// </summary>
        public override void ItemFileMoved(SPItemEventProperties properties)
        {
            // officially is fires after a file is moved to a different location
            InitLog(properties);
            MLLog.Debug("ItemFileMoved: BeforeUrl=" + properties.WebUrl + "/" + properties.BeforeUrl +
                        " AfterUrl=" + properties.AfterUrl);

            base.ItemFileMoved(properties);
            ContentRequest(MLConnector.Command.SP_ITEM_EVENT_MOVED, properties, "MLItemEventReceiver.ItemFileMoved", true);

        }

        public override void ItemFileMoving(SPItemEventProperties properties)
        {
            // officially is fires before a file is moved to a different location

            base.ItemFileMoving(properties);
        }

        public override void ItemUncheckedOut(SPItemEventProperties properties)
        {

            InitLog(properties);
            MLLog.Debug("ItemUncheckedOut: Url=" + properties.WebUrl + "/" + properties.AfterUrl);

            base.ItemUncheckedOut(properties);
        }

        public override void ItemUncheckingOut(SPItemEventProperties properties)
        {
            base.ItemUncheckingOut(properties);
        }

        /// <summary>
        /// Sends an update command, whose reply may ask for the content, the metadata or nothing
        /// more.
        /// </summary>
        public override void ItemUpdated(SPItemEventProperties properties)
        {
            // officially is fires after a list item is updated (think updat sta)
            InitLog(properties);
            MLLog.Debug("ItemUpdated: Url=" + properties.WebUrl + "/" + properties.AfterUrl);

            base.ItemUpdated(properties);

            ContentRequest(MLConnector.Command.SP_ITEM_EVENT_UPDATED, properties, "MLItemEventReceiver.ItemUpdated", false);

        }

        public override void ItemUpdating(SPItemEventProperties properties)
        {
            // officially is fires before a list item is updated (think updat sta)

            base.ItemUpdating(properties);
        }

        /// <summary>
        /// Logged at error level to record any call; this handler does not call InitLog, so it uses
        /// whatever logging settings are already in place.
        /// </summary>
        public override void ItemAttachmentAdded(SPItemEventProperties properties)
        {
            // this event doesn't seem to fire
            MLLog.Error("ItemAttachmentAdded: Url=" + properties.WebUrl + "/" + properties.AfterUrl);

            base.ItemAttachmentAdded(properties);
        }

        public override void ItemAttachmentAdding(SPItemEventProperties properties)
        {
            // this event doesn't seem to fire

            base.ItemAttachmentAdding(properties);
        }

        public override void ItemAttachmentDeleted(SPItemEventProperties properties)
        {
            // this event doesn't seem to fire
            InitLog(properties);
            MLLog.Error("ItemAttachmentDeleted: Url=" + properties.WebUrl + "/" + properties.AfterUrl);

            base.ItemAttachmentDeleted(properties);
        }

        public override void ItemAttachmentDeleting(SPItemEventProperties properties)
        {
            // this event doesn't seem to fire

            base.ItemAttachmentDeleting(properties);
        }

        public override void ItemFileConverted(SPItemEventProperties properties)
        {
            // this event doesn't seem to fire
            InitLog(properties);
            MLLog.Error("ItemFileConverted: Url=" + properties.WebUrl + "/" + properties.AfterUrl);

            base.ItemFileConverted(properties);
        }
        #endregion
    }
}
