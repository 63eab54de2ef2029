/*
 * Connects workflow activities to the connector: ConfigureConnector must run first, filling the
 * instance from MLConnector.Instance with port, user, password, host and content base.
 * CopyDocument and DeleteDocument then take that configured instance and the site object and send
 * requests for one document, addressed as webUrl + "/" + docUrl. Every method reports failure by
 * returning false rather than throwing, except ConfigureConnector's null checks. CopyDocument and
 * DeleteDocument pass details back through the out code, message, list and name-value results.
 */
using System;
using System.Collections.Generic;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Design;
using System.Workflow.ComponentModel.Compiler;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.Web;
using MarkLogicConnector;

namespace MarkLogicActivityLibrary
{
    // Helper functions.

    internal sealed class ConnectorUtilities
    {
        /// <summary>
        /// Returns false when the site is not valid, the port cannot be parsed, or no connection
        /// settings are found. Explicit arguments take priority over properties read from the
        /// site's feature.
        /// </summary>
        public static bool ConfigureConnector(string webUrl, string user, string password, string host, string port, string database, string logDirectory,
            out MLSP sp, out MLConnector mlc)
        {
            sp = new MLSP(webUrl);
            if (null == sp)
            {
                throw new Exception("Unable to configure connector with site URL " + webUrl);
            }

            mlc = MLConnector.Instance;
            if (null == mlc)
            {
                throw new Exception("Unable to get connector instance");
            }

            if (!sp.IsValidSite())
            {
                return false;
            }

            // True only when user, password, host and port are all empty; database and
            // logDirectory are not counted. With user "a" and an empty port, the explicit branch
            // runs, Int32.Parse("") throws, and the method returns false.
            bool noExplicitValues = string.IsNullOrEmpty(user) &&
                                string.IsNullOrEmpty(password) &&
                                string.IsNullOrEmpty(host) &&
                                string.IsNullOrEmpty(port);

            if (!noExplicitValues)
            {
                // Logging is redirected and raised to debug level only in the explicit branch, and
                // only for a non-empty directory.
                if ((logDirectory != null) && logDirectory.CompareTo("") != 0)
                {
                    MLLog.LogDir = logDirectory;
                    MLLog.PriorityThreshold = MLLog.Priority.LOG_DEBUG;
                }
                try
                {
                    // Int32.Parse throws on null, empty, non-numeric or out-of-range text; any of
                    // these is logged and reported as a false return.
                    mlc.Port = Int32.Parse(port);
                }
                catch (Exception e)
                {
                    // Bad port number
                    MLLog.Error("Connection string port number: " + e.Message);
                    return false;
                }

                // Even if there is an implied mlconnect file, but someone has specified
                // explicit connector values, use the explicits.

                mlc.User = user;
                mlc.Password = password;
                mlc.Host = host;
                mlc.ContentBase = database;
            }
            else if (sp.Feature != null)
            {
                // No explicit connector info in the activity, but a feature has been installed.

                try
                {
                    // Settings come from the site's properties named conn*, and are used only when
                    // a feature is present.
                    mlc.Port = Int32.Parse(sp.GetPropValue("connPort"));
                }
                catch (Exception e)
                {
                    // Bad port number
                    MLLog.Error("Connection string port number: " + e.Message);
                    return false;
                }
                mlc.User = sp.GetPropValue("connUser");
                mlc.Password = sp.GetPropValue("connPassword");
                mlc.Host = sp.GetPropValue("connHost");
                mlc.ContentBase = sp.GetPropValue("connContentBase");

            } 
            else 
            {
                // No installed mlconnect file and no explicit connector values
                MLLog.Error("No explicit connection string and no installed feature");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true when STATUS succeeds and any upload or metadata step it requests also
        /// succeeds. The out values are set first so that every return path leaves them defined.
        /// </summary>
        public static bool CopyDocument(
            MLConnector mlc,
            MLSP sp,
            String webUrl,
            String docUrl,
            out MLConnector.Code code,
            out string message,
            out string[] list,
            out Dictionary<string, string> nvpList)
        {
            // Initialized return values
            code = MLConnector.Code.UNKNOWN_CODE;
            message = null;
            list = null;
            nvpList = null;

            // E.g., http://localhost/path/test-1.xhtml
            string uri = webUrl + "/" + docUrl;
            // The COPY mode is sent as its integer value inside the mode element, and this
            // metadata is reused for STATUS and PUT_METADATA.
            string props = 
                "<mlsp:mode>"+((int) MLConnector.Mode.COPY)+"</mlsp:mode>";

            string metadata = sp.GetMetadataUnvalidated(docUrl, props, false);

            // Success needs both a true return and a code below 300; a code of 300 or above gives
            // false even when the request itself returned true.
            if (mlc.MarkLogicRequest(MLConnector.Command.STATUS, uri, metadata, out code, 
                            out message, out list, out nvpList) &&
                (int)code < 300)
            {
                switch (code)
                {
                    case MLConnector.Code.OK:
                        {
                            break;
                        }
                    case MLConnector.Code.SEND_CONTENT:
                        {
                            // Create and upload new document

                            int size;
                            double elapsedSecs;

                            // Get document
                            byte[] content = sp.GetBytesUnvalidated(docUrl);

                            // Value for type
                            string typeValue = list[0];

                            // Reset type value appropriately for utf8
                            if (typeValue.CompareTo("binary") != 0)
                            {
                                bool isAscii;
                                if (!mlc.isUtf8(content, out isAscii))
                                {
                                    typeValue = "binary";
                                }
                            }

                            // Upload
                            if (mlc.DocUploadTimed(uri, content, typeValue, out size, out elapsedSecs))
                            {
                                // Set defaults on mlsp library
                                if (!mlc.MarkLogicRequest(MLConnector.Command.PUT_METADATA, uri, metadata, 
                                            out code, out message, out list, out nvpList) ||
                                    (int)code >= 300)
                                {
                                    return false;
                                }
                                break;
                            }
                            else
                            {
                                // Document not uploaded.

                                code = MLConnector.Code.SERVER_ERROR;
                                message = mlc.LastErrorMsg;

                                return false;
                            }
                        }
                    // The document already exists on the server, so only metadata is sent.
                    case MLConnector.Code.SEND_METADATA:
                        {
                            // Set default on existing document

                            // Set defaults on mlsp library
                            if (!mlc.MarkLogicRequest(MLConnector.Command.PUT_METADATA, uri, metadata, out code, out message, out list, out nvpList) ||
                                (int)code >= 300)
                            {
                                return false;
                            }
                            break;
                        }
                    // Any other code below 300 falls through to return true.
                    default:
                        {
                            // Those remaining are not necessarily errors.
                            break;
                        }
                }
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sends DELETE_DOC with the site metadata for docUrl and an empty props string. It returns
        /// true only when the request succeeds with a code below 300, and every out value comes
        /// from that request.
        /// </summary>
        public static bool DeleteDocument(
            MLConnector mlc,
            MLSP sp,
            String webUrl,
            String docUrl,
            out MLConnector.Code code,
            out string message,
            out string[] list,
            out Dictionary<string, string> nvpList)
        {
            string uri = webUrl + "/" + docUrl;
            if (mlc.MarkLogicRequest(MLConnector.Command.DELETE_DOC, uri, 
                        sp.GetMetadata(docUrl,""), out code, out message,
                        out list, out nvpList) &&
                (int)code < 300)
            {
                return true;
            }

            return false;
        }
    }
}
