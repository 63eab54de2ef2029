using System;
using System.IO;
using System.Collections.Generic;
using System.Collections.Specialized;
using QuadeLio;
using System.Web;

namespace MarkLogicConnector {
    /// <summary>
    /// Singleton class for communicating with MarkLogic DBServer using XCC API
    /// </summary>
    public sealed class MLConnector {

        /// <summary>
        /// QuadeLio protocol codes
        /// </summary>
        public enum Code {
            /// <summary>
            /// Numeric status codes carried as the first item of a module response.
            /// ParseModuleResponse maps each of these integers back to its member; the connector
            /// itself only produces REQUEST_EXCEPTION (590), when a module call throws.
            /// </summary>
            OK = 200,
            RESOURCE_CREATED = 201,
            SEND_CONTENT = 210,
            SEND_METADATA = 211,
            REQUEST_IGNORED = 212,
            UNRECOGNIZED_COMMAND = 400,
            PATH_NOT_FOUND = 404,
            NOT_ACCEPTABLE = 406,
            SERVER_ERROR = 500,
            REQUEST_EXCEPTION = 590,
            UNKNOWN_CODE = 599
        }

        /// <summary>
        /// QuadeLio protocol commands
        /// </summary>
        public enum Command {
            /// <summary>
            /// Values passed as the integer COMMAND variable to request.xqy. Members without a
            /// number count up from the one before, so NOOP to GET_URI_LIST are 0 to 11, the item
            /// events run from 100 (ADDED) to 109 (CONVERTED), and RESET is 200.
            /// </summary>
            NOOP = 0, STATUS, GET_METADATA, PUT_METADATA, COPY_DOC, DELETE_DOC, GET_SITES, GET_LISTS, GET_FOLDERS, GET_DOCS, GET_DOC_PROPS, GET_URI_LIST,
            SP_ITEM_EVENT_ADDED = 100, SP_ITEM_EVENT_CHECKED_OUT, SP_ITEM_EVENT_CHECKED_IN, SP_ITEM_EVENT_DELETED, SP_ITEM_EVENT_MOVED, SP_ITEM_EVENT_UNCHECKED_OUT,
            SP_ITEM_EVENT_UPDATED, SP_ITEM_EVENT_ATTACHMENT_ADDED, SP_ITEM_EVENT_ATTACHMENT_DELETED, SP_ITEM_EVENT_CONVERTED,
            RESET = 200
        }

        /// <summary>
        /// List copy modes
        /// </summary>
        public enum Mode {
            DONT_COPY,
            COPY,
            MIRROR
        }

        /// <summary>
        /// Type of response formatting
        /// </summary>
        enum ResponseFormatType {
            /// <summary>
            /// Chosen from the second response item: a "list N" line selects List, an "nvp" line
            /// selects NameValuePairs, and anything else leaves Unspecified, which stores no items
            /// because its limit stays zero.
            /// </summary>
            Unspecified,
            List,
            NameValuePairs
        }

        #region Variables
        // User set variables
        private string host;
        /// <summary>
        /// Connection parts combined by every property setter. Port starts at 0 and the strings at
        /// null, which concatenate as empty text until they are set.
        /// </summary>
        private int port;
        private string user;
        private string password;
        private string contentBase;
        /// <summary>
        /// Rebuilt from all five parts on each set and returned by ToString; the password part is
        /// held already escaped.
        /// </summary>
        private string connectString;
        /// <summary>
        /// Stays null until connectString is a well-formed absolute URI; every request method
        /// builds its content source from this value.
        /// </summary>
        private Uri uri;

        /// <summary>
        /// Static, so all callers share one message. TestURI writes it on success as well, and each
        /// failing upload, download or module call overwrites it.
        /// </summary>
        private static string lastErrorMsg = "";
        public Uri ConnectorUri {
            get { return uri; }
        }
        public string EscapePassword(string password) {
            // Uri.EscapeDataString keeps reserved characters from splitting the user-info part,
            // for example "p@ss:1" becomes "p%40ss%3A1".
            return Uri.EscapeDataString(password);
        }
        #endregion

        #region Property Accessors
        /// <summary>
        /// Property accessor
        /// </summary>
        public string Host {
            get { return host; }
            set { 
                host = value;
                connectString = "xcc://" + user + ":" + password + "@" + host + ":" + port + "/" + contentBase;
                uri = Uri.IsWellFormedUriString(connectString, UriKind.Absolute) ? new Uri(connectString) : null;
            }
        }

        /// <summary>
        /// Property accessor
        /// </summary>
        public int Port {
            get { return port; }
            // The port is written as decimal text, so an unset port gives ":0" in the string.
            set { 
                port = value;
                connectString = "xcc://" + user + ":" + password + "@" + host + ":" + port + "/" + contentBase;
                uri = Uri.IsWellFormedUriString(connectString, UriKind.Absolute) ? new Uri(connectString) : null;
            }
        }

        /// <summary>
        /// Property accessor
        /// </summary>
        public string User {
            get { return user; }
            set {
                // Same rebuild as Host; the value fills the user-info part before the colon.
                user = value;
                connectString = "xcc://" + user + ":" + password + "@" + host + ":" + port + "/" + contentBase;
                uri = Uri.IsWellFormedUriString(connectString, UriKind.Absolute) ? new Uri(connectString) : null;
            }
        }

        /// <summary>
        /// Property accessor
        /// </summary>
        public string Password {
            get { return password; }
            set { 
                // The escaped form is what gets stored, so the getter returns the escaped text
                // rather than the value that was set.
                password = EscapePassword(value);
                connectString = "xcc://" + user + ":" + password + "@" + host + ":" + port + "/" + contentBase;
                uri = Uri.IsWellFormedUriString(connectString, UriKind.Absolute) ? new Uri(connectString) : null;
            }
        }

        /// <summary>
        /// Property accessor
        /// </summary>
        public string ContentBase {
            get { return contentBase; }
            set {
                // Becomes the path after host and port; a null base leaves only the trailing
                // slash.
                contentBase = value;
                connectString = "xcc://" + user + ":" + password + "@" + host + ":" + port + "/" + contentBase;
                uri = Uri.IsWellFormedUriString(connectString, UriKind.Absolute) ? new Uri(connectString) : null;
            }
        }

        public override string ToString() {
            // Returns the last built connection string with the escaped password, or null before
            // any property has been set.
            return connectString;
        }

        public string LastErrorMsg {
            // Reads the static message shared by all users of the class.
            get { return lastErrorMsg; }
        }
        #endregion

        #region Service routines
        /// <summary>
        /// Send xquery to MarkLogic DBServer
        /// </summary>
        /// <param name="xquery"></param>
        /// <param name="response"></param>
        /// <returns>True if response, false if error</returns>
        public bool SendXQuery(string xquery, ref string response) {
            // A new content source and session are made on each call from the current uri, the
            // session is closed on both paths, and AsString flattens the whole result sequence
            // into one string.
            Session ssn = null;
            try {
                ContentSource cs = ContentSourceFactory.NewContentSource(uri);
                ssn = cs.NewSession();
                Request req = ssn.NewAdhocQuery(xquery);
                ResultSequence rs = ssn.SubmitRequest(req);
                response = rs.AsString();
                ssn.Close();
                return true;
            }
            catch (Exception e) {
                // The error text goes back through response and not lastErrorMsg; TestURI is the
                // method that copies it there.
                response = "MLConnector.SendXQuery: " + e.Message;
                if (ssn != null) {
                    ssn.Close();
                }
                return false;
            }
        }

        /// <summary>
        /// Test the ML Host URI
        /// </summary>
        /// <returns>True on OK, false on error</returns>
        public bool TestURI() {
            // Builds one string from the server version, edition and platform, the app server name
            // and the current date and time, so a successful round trip shows which server
            // answered.
            string xquery = "concat('ML-Version-Edition-Platform: ', xdmp:version(), '-', xdmp:product-edition(), '-', xdmp:platform(), ' Server: ', xdmp:server-name(xdmp:server()), ' Time: ', current-date(), ' ', current-time())";
            string response = null;

            bool ok = SendXQuery(xquery, ref response);
            if (ok) {
                MLLog.Debug("MLConnector.TestURI: " + response);
                // The success text is stored too, so LastErrorMsg after a passing test holds the
                // server description rather than an error.
                lastErrorMsg = response;
                return true;
            }
            MLLog.Debug("MLConnector.TestURI: " + response);
            lastErrorMsg = response;
            return false;
        }       

        /// <summary>
        /// From Marklogic Programmers Guide ML 5, product doc
        /// </summary>
        /// <param name="data"></param>
        /// <param name="isAscii"></param>
        /// <returns>Returns True if UTF-8</returns>
        public bool isUtf8(byte[] data, out bool isAscii) {
            // Walks the bytes once, counting the continuation bytes owed by the last lead byte.
            // For 0xC3 0xA9, the lead byte sets expect to 1 and the 0xA9 continuation brings it
            // back to 0, giving true with isAscii false.
            int expect = 0;             // Number of continuation bytes expected in the seq.
            isAscii = true;             // Guilty until proven innocent

            for (int i = 0; i < data.Length; i++) {
                byte c = data[i];
                if (expect > 0) {
                    // Continuation bytes lie in 0x80..0xBF; any other byte while one is owed means
                    // the sequence is invalid.
                    if ((0x80 <= c) && (c <= 0xbf)) {
                        expect--;
                        continue;
                    }
                    else {
                        return false;        // Not utf-8.
                    }
                }

                if (c > 0x7f) {
                    isAscii = false;

                    // Lead byte ranges follow UTF-8: 0xC2..0xDF start two-byte forms, 0xE0..0xEF
                    // three-byte and 0xF0..0xF4 four-byte forms. 0xC0, 0xC1, 0xF5 and above, and a
                    // stray continuation byte, all fail at once.
                    if ((0xc2 <= c) && (c <= 0xdf)) {
                        expect = 1;
                        continue;
                    }
                    else if ((0xe0 <= c) && (c <= 0xef)) {
                        expect = 2;
                        continue;
                    }
                    else if ((0xf0 <= c) && (c <= 0xf4)) {
                        expect = 3;
                        continue;
                    }
                    else {
                        return false;        // Not utf-8.
                    }
                }
            }

            // A sequence cut short, such as 0xE2 0x82 at the end, leaves expect at 1 and fails. An
            // empty array returns true with isAscii still true.
            return expect == 0;
        }

        private ContentCreateOptions optionsFromUriFormat(string uriFormat) {
            // Matching is exact and case-sensitive, so "XML" or any unknown format falls through
            // to binary, as do null and empty.
            if (uriFormat == null || uriFormat.CompareTo("") == 0) {
                return ContentCreateOptions.NewBinaryInstance();
            }
            else if (uriFormat.CompareTo("xml") == 0) {
                return ContentCreateOptions.NewXmlInstance();
            }
            else if (uriFormat.CompareTo("text") == 0) {
                return ContentCreateOptions.NewTextInstance();
            }
            else if (uriFormat.CompareTo("binary") == 0) {
                return ContentCreateOptions.NewBinaryInstance();
            }
            return ContentCreateOptions.NewBinaryInstance();
        }

        /// <summary>
        /// Inserts one document under fullDocUri with the options chosen by optionsFromUriFormat;
        /// on error it writes lastErrorMsg and returns false.
        /// </summary>
        public bool DocUpload(string fullDocUri, byte[] data, string uriFormat) {
            Session ssn = null;
            try {
                ContentSource cs = ContentSourceFactory.NewContentSource(uri);
                ssn = cs.NewSession();
                ContentCreateOptions options = optionsFromUriFormat(uriFormat);
                Content content = ContentFactory.NewContent(fullDocUri, data, options);
                ssn.InsertContent(content);
                ssn.Close();
                return true;
            }
            catch (Exception e) {
                lastErrorMsg = "MLConnector:DocUpload: " + e.Message;
                if (ssn != null) {
                    ssn.Close();
                }
                return false;
            }
        }

        public bool DocUploadTimed(string uri, byte[] data, string uriFormat, out int size, out double elapsedSecs) {
            size = 0;
            elapsedSecs = 0.0d;
            long startTick, elapsedTick;
            // Timing wraps the whole DocUpload call, session setup included, using wall-clock
            // ticks of 100 ns each; for example, 15,000,000 ticks gives 1.5 seconds.
            DateTime start = DateTime.Now;
            startTick = start.Ticks;
            if (DocUpload(uri, data, uriFormat)) {
                elapsedTick = DateTime.Now.Ticks - startTick;
                TimeSpan duration = new TimeSpan(elapsedTick);
                // size and elapsedSecs keep their zero values when the upload fails.
                size = data.Length;
                elapsedSecs = duration.TotalSeconds;
                return true;
            }
            return false;
        }

        public bool DocDownload(string fullDocUri, Stream outStream) {
            Session ssn = null;
            try {
                ContentSource cs = ContentSourceFactory.NewContentSource(uri);
                ssn = cs.NewSession();
                RequestOptions options = new RequestOptions();
                options.CacheResult = false;
                // The URI is bound as the external variable DOC_URI, so its text is passed as a
                // string value instead of being parsed as part of the XQuery.
                Request req = ssn.NewAdhocQuery("declare variable $DOC_URI as xs:string external; doc ($DOC_URI)", options);
                req.SetNewStringVariable("DOC_URI", fullDocUri);

                ResultSequence rs = ssn.SubmitRequest(req);
                // Only the first result item is written. A missing document gives an empty
                // sequence, so Next returns null and the method reports not found.
                ResultItem item = rs.Next();
                if (item == null) {
                    lastErrorMsg = "MLConnector.DocDownload: Document not found";
                    ssn.Close();
                    return false;
                }
                item.WriteTo(outStream);

                ssn.Close();
                return true;
            }
            catch (Exception e) {
                lastErrorMsg = "MLConnector.DocDownload: " + e.Message;
                if (ssn != null) {
                    ssn.Close();
                }
                return false;
            }
        }

        /// <summary>
        /// Convert from a Dictionary to UrlEncoded string
        /// </summary>
        /// <param name="dict"></param>
        /// <returns>URLEncoded dictionary</returns>
        public static string DictToQueryString(Dictionary<string, string> dict) {
            // Pairs are joined in dictionary enumeration order with UrlEncode on both name and
            // value; for example, {"a b":"c&d", "x":"1"} gives "a+b=c%26d&x=1". A null dictionary
            // gives an empty string.
            string queryString = "";
            if (dict != null) {
                foreach (KeyValuePair<string, string> kvp in dict) {
                    if (queryString.CompareTo("") != 0) {
                        queryString += "&";
                    }
                    queryString += HttpUtility.UrlEncode(kvp.Key);
                    queryString += "=";
                    queryString += HttpUtility.UrlEncode(kvp.Value);
                }
            }
            return queryString;
        }

        /// <summary>
        /// Convert from a Url encoded string to a Dictionary
        /// </summary>
        /// <param name="queryString"></param>
        /// <returns>Dictionary</returns>
        public static Dictionary<string, string> QueryStringToDict(string queryString) {
            Dictionary<string, string> uriParms = new Dictionary<string, string>();
            // ParseQueryString decodes names and values. For "a=1&a=2&b", the repeated name yields
            // "1,2" and the bare "b" gets a null key, which the loop skips.
            NameValueCollection parsedQueryString = HttpUtility.ParseQueryString(queryString);

            if (parsedQueryString != null) {
                foreach (String key in parsedQueryString.AllKeys) {
                    if (key != null) {
                        uriParms.Add(key, parsedQueryString[key]);
                    }
                }
            }
            return uriParms;
        }

        /// <summary>
        /// Invoke a generic module on the Marklogic Server
        /// </summary>
        /// <param name="moduleName"></param>
        /// <param name="varBindings"></param>
        /// <param name="response"></param>
        /// <returns>True on success, false on error</returns>
        public bool ModuleInvoke(string moduleName, Dictionary<string, string> varBindings, ref string[] response) {
            // Binds each entry as an external variable, submits the module, and returns every
            // result item as a string in response.
            Session ssn = null;
            try {
                ContentSource cs = ContentSourceFactory.NewContentSource(uri);
                ssn = cs.NewSession();
                ModuleInvoke request = ssn.NewModuleInvoke(moduleName);
                
                if (varBindings != null) {
                    foreach (KeyValuePair<string, string> kvp in varBindings) {
                        // A key with a colon is split at its first colon, so "ns:id" becomes the
                        // parts "ns" and "id", and is bound as an XS_STRING under that two-part
                        // name. Keys without a colon bind by plain name as strings.
                        int namespaceDelimiter = kvp.Key.IndexOf(':');
                        if (namespaceDelimiter == -1) {
                            request.SetNewStringVariable(kvp.Key, kvp.Value);
                        } else {
                            request.SetNewVariable(kvp.Key.Substring(0, namespaceDelimiter), kvp.Key.Substring(namespaceDelimiter+1), QuadeLio.Types.ValueType.XS_STRING, kvp.Value);
                        }
                    }
                }

                ResultSequence rs = ssn.SubmitRequest(request);
                response = rs.AsStrings();
                ssn.Close();
                return true;
            }
            catch (Exception e) {
                // On failure, response is replaced by two items shaped like a module reply, the
                // 590 code and a message, so ParseModuleResponse can still read it.
                response = new string[2];
                response[0] = ((int)Code.REQUEST_EXCEPTION).ToString();
                // The file-open message is swapped for a configuration hint. Otherwise
                // lastErrorMsg gets the bare exception text, while response carries the same text
                // with the method prefix.
                if (e.Message.CompareTo("File open error") == 0) {                
                    response[1] = lastErrorMsg = "Cannot read module file on MarkLogic server; check XDBC library settings";
                }
                else {
                    response[1] = "MLConnector.ModuleInvoke: " + (lastErrorMsg = e.Message);
                }
                if (ssn != null) {
                    ssn.Close();
                }
                return false;
            }
        }

        /// <summary>
        /// Invoke a module with string and integer variable bindings
        /// </summary>
        /// <param name="moduleName"></param>
        /// <param name="strVarBindings"></param>
        /// <param name="intVarBindings"></param>
        /// <param name="response"></param>
        /// <returns>True on success, false on error</returns>
        public bool ModuleRequest(string moduleName, Dictionary<string, string> strVarBindings, Dictionary<string, int> intVarBindings, ref string[] response) {
            // Same flow as ModuleInvoke, except that string bindings are bound first and integer
            // bindings second, and names are never split at a colon.
            Session ssn = null;
            try {
                ContentSource cs = ContentSourceFactory.NewContentSource(uri);
                ssn = cs.NewSession();
                ModuleInvoke request = ssn.NewModuleInvoke(moduleName);

                if (strVarBindings != null) {
                    foreach (KeyValuePair<string, string> kvp in strVarBindings) {
                        request.SetNewStringVariable(kvp.Key, kvp.Value);
                    }
                }

                if (intVarBindings != null) {
                    foreach (KeyValuePair<string, int> kvp in intVarBindings) {
                        request.SetNewIntegerVariable(kvp.Key, kvp.Value);
                    }
                }

                ResultSequence rs = ssn.SubmitRequest(request);
                response = rs.AsStrings();
                ssn.Close();
                return true;
            }
            catch (Exception e) {
                // Same error shape as ModuleInvoke, with its own file-open hint.
                response = new string[2];
                response[0] = ((int)Code.REQUEST_EXCEPTION).ToString();
                if (e.Message.CompareTo("File open error") == 0) {
                    response[1] = lastErrorMsg = "Cannot find connector files on MarkLogic server; check XDBC library settings";
                }
                else {
                    response[1] = "MLConnector.ModuleRequest: " + (lastErrorMsg = e.Message);
                }
                if (ssn != null) {
                    ssn.Close();
                }
                return false;
            }
        }

        /// <summary>
        /// Invoke request.xqy 
        /// </summary>
        /// <param name="command"></param>
        /// <param name="path"></param>
        /// <param name="metadata"></param>
        /// <param name="response"></param>
        /// <returns>True if response, false if error</returns>
        public bool SPCModuleRequest(int command, string path, string metadata, ref string[] response) {
            // Calls request.xqy with exactly three externals: the integer COMMAND and the strings
            // PATH and METADATA. The error reply has the same two-item shape as the other module
            // calls.
            Session ssn = null;
            try {
                ContentSource cs = ContentSourceFactory.NewContentSource(uri);
                ssn = cs.NewSession();
                ModuleInvoke request = ssn.NewModuleInvoke("request.xqy");
                request.SetNewIntegerVariable("COMMAND", command);
                request.SetNewStringVariable("PATH", path);
                request.SetNewStringVariable("METADATA", metadata);
                ResultSequence rs = ssn.SubmitRequest(request);
                response = rs.AsStrings();
                ssn.Close();
                return true;
            }
            catch (Exception e) {
                response = new string[2];
                response[0] = ((int)Code.REQUEST_EXCEPTION).ToString();
                if (e.Message.CompareTo("File open error") == 0) {
                    response[1] = lastErrorMsg = "Cannot find connector files on MarkLogic server; check XDBC library settings";
                }
                else {
                    response[1] = "MLConnector.SPCModuleRequest: " + (lastErrorMsg = e.Message);
                }
                if (ssn != null) {
                    ssn.Close();
                }
                return false;
            }
        }

        /// <summary>
        /// Parse generic response from an xcc request and return results (caller knows which response
        /// to expect. If another response type is encountered an error is returned).
        /// </summary>
        /// <param name="response"></param>
        /// <param name="code"></param>
        /// <param name="message"></param>
        /// <param name="list"></param>
        /// <param name="nvpList"></param>
        /// <returns>True on success, false on error</returns>
        public bool ParseModuleResponse(string[] response, out Code code, out string message, out string[] list, out Dictionary<string, string> nvpList) {
            // The counter starts at 1 and is incremented before the switch. So the first item is
            // case 2 (status), the second is case 3 (format line), and every later item reaches
            // default.
            int i = 1;
            int count = 0, limit = 0;
            char[] nameDelimiters = { '=' };
            ResponseFormatType responseFormat = ResponseFormatType.Unspecified;

            code = Code.UNKNOWN_CODE;
            message = null;
            list = null;
            nvpList = null;

            foreach(string item in response) {
                ++i;
                switch (i) {
                    case 2:
                        int resp;
                        // A non-numeric first item ends parsing with false; a number that is not a
                        // Code value leaves code at UNKNOWN_CODE.
                        if (Int32.TryParse(item, out resp)) {
                            switch (resp) {
                                case (int)Code.OK:
                                    code = Code.OK;
                                    break;
                                case (int)Code.RESOURCE_CREATED:
                                    code = Code.RESOURCE_CREATED;
                                    break;
                                case (int)Code.SEND_CONTENT:
                                    code = Code.SEND_CONTENT;
                                    break;
                                case (int)Code.SEND_METADATA:
                                    code = Code.SEND_METADATA;
                                    break;
                                case (int)Code.REQUEST_IGNORED:
                                    code = Code.REQUEST_IGNORED;
                                    break;
                                case (int)Code.UNRECOGNIZED_COMMAND:
                                    code = Code.UNRECOGNIZED_COMMAND;
                                    break;
                                case (int)Code.PATH_NOT_FOUND:
                                    code = Code.PATH_NOT_FOUND;
                                    break;
                                case (int)Code.NOT_ACCEPTABLE:
                                    code = Code.NOT_ACCEPTABLE;
                                    break;
                                case (int)Code.SERVER_ERROR:
                                    code = Code.SERVER_ERROR;
                                    break;
                                case (int)Code.REQUEST_EXCEPTION:
                                    code = Code.REQUEST_EXCEPTION;
                                    break;
                                case (int)Code.UNKNOWN_CODE:
                                    code = Code.UNKNOWN_CODE;
                                    break;
                            }
                        }
                        else {
                            return false;
                        }
                        break;
                    case 3:
                        message = item;
                        // For "list 2", the size is 2 and list gets two slots. A size that does
                        // not parse leaves limit at 0, so an empty array is made and later items
                        // are dropped. The whole line is kept in message either way.
                        if (item.ToLower().StartsWith("list ")) {
                            responseFormat = ResponseFormatType.List;
                            char[] delimeter = {' '};
                            string[] result = item.Split(delimeter);
                            if (!Int32.TryParse(result[1], out limit)) {
                                responseFormat = ResponseFormatType.Unspecified;
                            }
                            list = new string[limit];
                        }
                        else if (item.ToLower().CompareTo("nvp") == 0) {
                            responseFormat = ResponseFormatType.NameValuePairs;
                            nvpList = new Dictionary<string, string>();
                        }
                        break;
                    default:
                        switch (responseFormat) {
                            case ResponseFormatType.Unspecified:
                            case ResponseFormatType.List:
                                // Items beyond the announced count are ignored; for example, "list
                                // 1" followed by "a" and "b" keeps only "a". In Unspecified mode
                                // limit is 0, so nothing is stored and list stays null.
                                if (count < limit) {
                                    list[count++] = item;
                                }
                                break;
                            case ResponseFormatType.NameValuePairs:
                                // Splits at the first '=' only, so "k=a=b" gives name "k" and
                                // value "a=b". Empty names are skipped, and for a repeated name
                                // the error is logged and the first value is kept.
                                string[] nameValue = item.Split(nameDelimiters, 2);
                                if (nameValue[0] != null && nameValue[0].Length > 0) {
                                    string oldValue = null;
                                    if (!nvpList.TryGetValue(nameValue[0], out oldValue)) {
                                        nvpList.Add(nameValue[0], nameValue[1]);
                                    }
                                    else {
                                        MLLog.Error("MLConnector.ParseModuleResponse: Duplicate entry in nvp response: " + nameValue[0]);
                                    }
                                }
                                break;
                        }
                        break;
                }
            }

            // Trace: {"200","list 2","a","b"} gives OK, message "list 2" and list {"a","b"};
            // {"590","msg"} gives REQUEST_EXCEPTION with message "msg" and no list.
            return true;
        }

        public Dictionary<string, Dictionary<string, string>> ParseUriDictionary(Dictionary<string, string> nvpList) {
            // Returns null when nvpList is null. Otherwise each value is split on '|' into
            // properties and each property on ':' into name and value. For example, "size:10|kind"
            // gives {size:"10", kind:""}, and in "a:1:2" only "1" becomes the value.
            Dictionary<string, Dictionary<string, string>> uriInfo = null;

            if (nvpList != null) {
                uriInfo = new Dictionary<string, Dictionary<string, string>>();
                foreach (KeyValuePair<string, string> kvp in nvpList) {
                    Dictionary<string, string> props = new Dictionary<string, string>();
                    char[] delim = { '|' }, nameDelim = { ':' };
                    foreach (string propV in kvp.Value.Split(delim)) {
                        string[] nameValue = propV.Split(nameDelim);
                        props.Add(nameValue[0], (nameValue.Length > 1) ? nameValue[1] : "");
                    }
                    uriInfo.Add(kvp.Key, props);
                }
            }

            return uriInfo;
        }

        public bool MarkLogicRequest(Command request, string path, string metadata, out Code code, out string message, out string[] list, out Dictionary<string, string> nvpList) {
            code = Code.UNKNOWN_CODE;
            message = null;
            list = null;
            nvpList = null;

            string[] response = null;
            // Null or empty metadata is replaced by an empty mlsp:uri element before the call.
            bool rc = SPCModuleRequest((int)request, path, ((metadata == null) || (metadata.Length == 0)) ? "<mlsp:uri/>" : metadata, ref response);
            // An exception reply still parses, giving REQUEST_EXCEPTION and its message, and the
            // call's false is returned. A true result needs both a successful call and a numeric
            // status item.
            if (ParseModuleResponse(response, out code, out message, out list, out nvpList)) {
                return rc;
            }
            return false;
        }
        #endregion

        #region Singleton Routines
        // Implement singleton obj
        private static readonly MLConnector instance = new MLConnector();
        /// <summary>
        /// Private Constructor
        /// </summary>
        private MLConnector() {
        }
        /// <summary>
        /// Singleton instantiator
        /// </summary>
        public static MLConnector Instance {
            // The static initializer creates the instance once, and the private constructor blocks
            // any other, so all callers share its connection settings. Those settings start unset
            // until Host, Port, User, Password and ContentBase are assigned.
            get {
                return instance;
            }
        }
        #endregion
    }
}
