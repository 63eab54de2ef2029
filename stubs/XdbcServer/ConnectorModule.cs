// Stand-in for the connector's server module request.xqy, answered in C# from the stand-in's store.
// Called by MLConnector.SPCModuleRequest with $COMMAND (an MLConnector.Command), $PATH (the item's full
// URL) and $METADATA (mlsp: elements from MLSP, or <mlsp:uri/>). It answers strings: the code
// (MLConnector.Code), a message, then items ("list N" is followed by N items, "nvp" by name=value items).
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace XdbcServer
{
	static class ConnectorModule
	{
		public const string MlspNs = "urn:xdbcserver:mlsp";

		// MLConnector.Command
		const int STATUS = 1, PUT_METADATA = 3, DELETE_DOC = 5, GET_URI_LIST = 11, SP_ITEM_EVENT_ADDED = 100,
			SP_ITEM_EVENT_CHECKED_IN = 102, SP_ITEM_EVENT_DELETED = 103, SP_ITEM_EVENT_MOVED = 104, SP_ITEM_EVENT_UPDATED = 106;
		// MLConnector.Code
		const string OK = "200", SEND_CONTENT = "210", SEND_METADATA = "211", REQUEST_IGNORED = "212",
			UNRECOGNIZED_COMMAND = "400", PATH_NOT_FOUND = "404";
		// MLConnector.Mode
		const string DONT_COPY = "0";

		public static List<string> Answer(Database db, List<Var> vars)
		{
			int command;
			int.TryParse(Get(vars, "COMMAND"), out command);
			string path = Get(vars, "PATH") ?? "", metadata = Get(vars, "METADATA") ?? "";
			lock (db)
			{
				switch (command)
				{
					case STATUS:
					case SP_ITEM_EVENT_ADDED:
					case SP_ITEM_EVENT_UPDATED:
					case SP_ITEM_EVENT_CHECKED_IN:
					case SP_ITEM_EVENT_MOVED:
						return ItemEvent(db, command, path, metadata);
					case PUT_METADATA:
						if (!db.Docs.ContainsKey(path))
							return Answer(PATH_NOT_FOUND, "Document not found: " + path);
						db.Docs[path].Properties = metadata;
						return Answer(OK, "Metadata stored");
					case DELETE_DOC:
					case SP_ITEM_EVENT_DELETED:
						bool removed = db.Items.Remove(path) | db.Docs.Remove(path);
						return removed ? Answer(OK, "Deleted") : Answer(PATH_NOT_FOUND, "Not found: " + path);
					case GET_URI_LIST:
						List<string> answer = Answer(OK, "nvp");
						foreach (KeyValuePair<string, string[]> item in db.Items)
							if (item.Key.StartsWith(path + "/"))
								answer.Add(item.Key + "=type:" + item.Value[0] + "|mode:" + item.Value[1]);
						return answer;
					default:
						return Answer(UNRECOGNIZED_COMMAND, "Unrecognized command " + command);
				}
			}
		}

		/// <summary>Records the item and says what the connector must send: its content (with the format) or its metadata.</summary>
		static List<string> ItemEvent(Database db, int command, string path, string metadata)
		{
			string uri = path;
			if (command == SP_ITEM_EVENT_MOVED)
			{
				// $PATH is the old URL; the metadata describes the item at its new URL.
				db.Items.Remove(path);
				db.Docs.Remove(path);
				uri = Element(metadata, "uri");
			}
			string type = Element(metadata, "type"), mode = Element(metadata, "mode") ?? DONT_COPY;
			if (string.IsNullOrEmpty(uri) || (type != "doc" && type != "folder"))
				return Answer(REQUEST_IGNORED, "Not a document or folder: " + path);
			db.Items[uri] = new[] { type, mode };
			if (mode == DONT_COPY)
				return Answer(REQUEST_IGNORED, "Not copied: " + uri);
			if (type == "folder")
				return Answer(OK, "Folder recorded");
			if (command == STATUS && db.Docs.ContainsKey(uri))
				return Answer(SEND_METADATA, "Document exists");
			List<string> answer = Answer(SEND_CONTENT, "list 1");
			answer.Add(Server.FormatOf(Element(metadata, "fileName") ?? uri));
			return answer;
		}

		static string Element(string metadata, string name)
		{
			Match m = Regex.Match(metadata, "<mlsp:" + name + ">(.*?)</mlsp:" + name + ">", RegexOptions.Singleline);
			return m.Success ? m.Groups[1].Value.Trim() : null;
		}

		static string Get(List<Var> vars, string name)
		{
			foreach (Var v in vars)
				if (v.Name == name) return v.Value;
			return null;
		}

		static List<string> Answer(string code, string message)
		{
			return new List<string> { code, message };
		}
	}
}
