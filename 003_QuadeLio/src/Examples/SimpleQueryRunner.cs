/*
 * Runs an XQuery text against a server and returns its results, either as a sequence or flattened
 * into strings. One session and one ad hoc request are created up front and reused by every call,
 * and each call replaces the request's query and options before submitting it.
 */
using System;

namespace QuadeLio.Examples {
    public class SimpleQueryRunner {
        private readonly Session session;
        private readonly AdhocQuery request;
        /// <summary>
        /// Stays null until the RequestOptions setter is used, and Execute copies it onto the
        /// request on every call.
        /// </summary>
        private RequestOptions options;

        public virtual Request Request {
            get { return request; }
        }

        public virtual RequestOptions RequestOptions {
            set { options = value; }
        }

        public SimpleQueryRunner(Uri serverUri) {
            ContentSource cs = ContentSourceFactory.NewContentSource(serverUri);
            session = cs.NewSession();
            request = session.NewAdhocQuery(null);
        }

        public virtual ResultSequence Execute(String query) {
            request.Query = query;
            request.Options = options;
            return session.SubmitRequest(request);
        }

        /// <summary>
        /// The sequence is closed only after its values have been read out into the array.
        /// </summary>
        public virtual String[] ExecuteToStringArray(String query) {
            ResultSequence rs = Execute(query);
            String[] values = rs.AsStrings();
            rs.Close();
            return values;
        }

        public virtual String ExecuteToSingleString(String query, String separator) {
            ResultSequence rs = Execute(query);
            String value = rs.AsString(separator);
            rs.Close();
            return value;
        }

        [STAThread]
        public static void Main(string[] args) {
            // Needs a server URI and a query file path; any further arguments are ignored.
            if (args.Length < 2) {
                usage();
                return;
            }
            Uri serverUri = new Uri(args[0]);
            String query = QueryHelper.LoadQueryFromFile(args[1]);
            SimpleQueryRunner tool = new SimpleQueryRunner(serverUri);
            String value = tool.ExecuteToSingleString(query, "\n");
            Console.WriteLine(value);
        }

        private static void usage() {
            Console.WriteLine("usage: serverURL queryfile");
        }
    }
}
