namespace QuadeLio
{
    using QuadeLio.Types;
    using com.lordarex.xcc;

    public interface Request
    {
        /// <summary>
        /// The sesion object for this request.
        /// </summary>
        Session Session { get; }

        /// <summary>
        /// Sets request-specific options that override the session request-options.
        /// <para>
        /// Options specified for the request replace those for the session on a per-option 
        /// basis. Any options specified for request that differ from the session will 
        /// cause the request to use the specified options.
        /// </para>
        /// </summary>
        RequestOptions Options { get; set; }

        /// <summary>
        /// Returns the effective options for this reqeust. Changes to the returned options
        /// are not reflected in this request.
        /// </summary>
        RequestOptions EffectiveOptions { get;}

        /// <summary>
        /// Sets an external variable for this request.
        /// </summary>
        /// <param name="variable">The external variable the request will use.</param>
        /// <remarks>
        /// This method causes QuadeLio.Types.XdmVariable to be associated with this request.
        /// Calling this method with a QuadeLio.Types.XdmVariable will add it to the list of 
        /// external variables the request will use, overwriting the value for that variable if
        /// it already exists.
        /// </remarks>
        XdmVariable Variable { set; }

        /// <summary>
        /// Returns all associated external variables for this request.
        /// </summary>
        XdmVariable[] Variables { get; }

        XdmVariable SetNewVariable(XName xname, XdmValue val);

        XdmVariable SetNewVariable(string ns, string localname, ValueType type, object val);

        XdmVariable SetNewVariable(string localname, ValueType type, object val);

        XdmVariable SetNewStringVariable(string ns, string localname, string val);

        XdmVariable SetNewStringVariable(string localname, string val);

        XdmVariable SetNewIntegerVariable(string ns, string localname, long val);

        XdmVariable SetNewIntegerVariable(string localname, long val);

        /// <summary>
        /// Removes a specified external variable from this request.
        /// </summary>
        /// <param name="variable">The variable to remove.</param>
        void ClearVariable(XdmVariable variable);

        /// <summary>
        /// Removes all associated external variables from this request.
        /// </summary>
        void ClearVariables();
    }
}
