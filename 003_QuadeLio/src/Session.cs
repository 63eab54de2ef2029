namespace QuadeLio
{
    using System;
    using QuadeLio.Exceptions;
    using com.lordarex.xcc;

    public interface Session
    {
        /// <summary>
        /// Returns the ContentSource this session was created from.
        /// </summary>
        ContentSource ContentSource { get; }

        /// <summary>
        /// Returns UserCredentials for this session.
        /// </summary>
        UserCredentials UserCredentials { get; }

        /// <summary>
        /// Returns the content base 'ID' used by the session when starting.
        /// </summary>
        string ContentBaseName { get; }

        /// <summary>
        /// Sets the 'auto commit' status for this session. All 'auto session' submitted
        /// requests that produce updates will be automatically committed by the
        /// session.
        /// </summary>
        /// <value><c>true</c> if auto commit; otherwise, <c>false</c>.</value>
        /// <see cref="Session.Commit"/>
        bool AutoCommit { get; set; }

        /// <summary>
        /// Results the closed status of this session.
        /// </summary>
        /// <value><c>true</c> if closed; otherwise, <c>false</c>.</value>
        bool Closed { get; }

        /// <summary>
        /// Returns metadata about the content base for this session.
        /// </summary>
        ContentbaseMetaData ContentbaseMetaData { get;  }

        /// <summary>
        /// Gets or sets the default request options for the session.
        /// </summary>
        /// <value>The default request options.</value>
        /// <see cref="Session.EffectiveRequestOptions"/>
        RequestOptions DefaultRequestOptions { get; set; }

        /// <summary>
        /// Returns request options in effect for rthis session.
        /// </summary>
        /// <value>The effective request options.</value>
        /// <see cref="Session.DefaultRequestOptions"/>
        /// <see cref="Session.DefaultRequestOptions"/>
        RequestOptions EffectiveRequestOptions { get; }   

        /// <summary>
        /// Returns the current point-in-time timestamp of the server.
        /// </summary>
        ulong CurrentServerPointInTime { get; }

        /// <summary>
        /// gets or sets application defined data for this session.
        /// The XCC library is completely agnostic about its use.
        /// </summary>
        /// <value>The user object.</value>
        object UserObject { get; set; }

        /// <summary>
        /// If AutoCommit is false, will call Commit on all submitted
        /// requests to the server. Otherwise it will throw a SessionException
        /// </summary>
        void Commit();

        /// <summary>
        /// Rolls back the updates of the current transaction.
        /// </summary>
        void Rollback();

        void Close();

        /// <summary>
        /// Submits the request to the remote evaluator for the content base and returns
        /// a QuadeLio.ResultSequence which contains the result of the 
        /// request.
        /// The returned result sequence contains the result
        /// of the request marked with an XCC MIME type of application/vnd.lordarex.result-item.
        /// This method does not cache the results from
        /// the server. Additional server to client result transmissions may be required
        /// depending on the XML content size and the underlying result buffer size of the
        /// server.
        /// </summary>
        /// <param name="request">Request.</param>
        /// <returns>a QuadeLio.ResultSequence which contains the result of the 
        /// request.</returns>
        ResultSequence SubmitRequest(Request request);

        /// <summary>
        /// Returns a new, empty, instruction query with the query text
        /// specified using the specified request options.
        /// </summary>
        /// <param name="queryText">the query text to set for the request</param>
        /// <param name="options">the request options to use</param>
        /// <returns> a new instance containing the requests</returns>
        AdhocQuery NewAdhocQuery(string queryText, RequestOptions options);

        /// <summary>
        /// Create a new Ad-Hoc Query object using the given query text
        /// </summary>
        /// <param name="queryText">the query text to set for the request</param>
        /// <returns>a new instance containing the requests</returns>
        AdhocQuery NewAdhocQuery(string queryText);

        /// <summary>
        /// Returns a new, empty, module invoke query with the module
        /// URI set to <i>modulename</i> and the request options specified by
        /// <i>options</i>.
        /// </summary>
        /// <param name="moduleUri">the module to invoke</param>
        /// <param name="options">the request options to use</param>
        /// <returns>a new instance containing the requests</returns>
        ModuleInvoke NewModuleInvoke(string moduleUri, RequestOptions options);

        /// <summary>
        /// Create a new module invoke request using the given module uri.
        /// </summary>
        /// <param name="moduleUri">the module to invoke</param>
        /// <returns> a new instance containing the requests</returns>
        ModuleInvoke NewModuleInvoke(string moduleUri);

        /// <summary>
        /// Returns a new, empty, module spawn request with the query text
        /// specified using the specified request options.
        /// </summary>
        /// <param name="moduleUri">the module to spawn</param>
        /// <param name="options">the request options to use</param>
        /// <returns> a new instance containing the request</returns>
        ModuleSpawn NewModuleSpawn(string moduleUri, RequestOptions options);

        /// <summary>
        /// Create a new module spawn request using the given module.
        /// </summary>
        /// <param name="moduleUri">the module to spawn</param>
        /// <returns> a new instance containing the request</returns>
        ModuleSpawn NewModuleSpawn(string moduleUri);

        /// <summary>
        /// Insert Contents the given content.
        /// </summary>
        /// <param name="content">Content to be inserted.</param>
        /// <exception cref="RequestException">
        /// Will be thrown when the action is not able to insert
        /// the object for some reason.</exception>
        void InsertContent(Content content);

        /// <summary>
        /// Insert Contents the given contents.
        /// </summary>
        /// <param name="content">Array of Content to be inserted.</param>
        /// <exception cref="RequestException">
        /// Will be thrown when the action is not able to insert
        /// the object for some reason.</exception>
        void InsertContent(Content[] content);
    }
}
