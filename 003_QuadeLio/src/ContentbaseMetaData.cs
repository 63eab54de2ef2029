namespace QuadeLio
{
    using System;
    using System.Collections;
    using QuadeLio.Exceptions;
    using com.lordarex.xcc;

    /// <summary> 'Static' data about a ContentBase.
    /// 
    /// 
    /// </summary>
    /// <version>	2.0, 06/26/2007
    /// </version>
    /// <since>		2.0
    /// </since>
    public interface ContentbaseMetaData
    {
        /// <summary>
        /// Returns the implementation version string for this XCC API library.
        /// </summary>
        /// <returns> the version string </returns>
        string DriverVersionString { get; }

        /// <summary>
        /// Returns the implementation major version number for this XCC API library.
        /// </summary>
        /// <returns> major version </returns>
        int DriverMajorVersion { get; }

        /// <summary>
        /// Returns the implementation minor version number for this XCC API library.
        /// </summary>
        /// <returns> minor version </returns>
        int DriverMinorVersion { get; }

        /// <summary>
        /// Returns the implementation patch version number for this XCC API library.
        /// </summary>
        /// <returns> patch version </returns>
        int DriverPatchVersion { get; }

        /// <summary>
        /// Returns the username supplied when the session was established.
        /// </summary>
        /// <returns>  the username. </returns>
        string User { get; }

        /// <summary>
        /// Returns the name of the ContentBase with which this session is communicating.
        /// </summary>
        /// <returns>  the ContentBase name </returns>
        string ContentBaseName { get; }

        /// <summary>
        /// Returns the content base id.
        /// </summary>
        /// <returns> the content base id. -1 if the id cannot be determined. </returns>
        ulong ContentBaseId { get; }

        /// <summary>
        /// Returns the list of forest ids for the requested content base.
        /// </summary>
        /// <returns> array of long for forest ids</returns>
        ulong[] ForestIds { get; }

        /// <summary>
        /// Returns the list of forest names for the requested content base.
        /// </summary>
        /// <returns> array of String for forest names</returns>
        string[] ForestNames { get; }

        /// <summary>
        /// Returns a Map of pairs for forest id(key) and forest name(value).
        /// </summary>
        /// <returns> Dictionary of pairs containing forest id(key) and forest name(value).</returns>
        IDictionary ForestMap { get; }

        /// <summary>
        /// Retrieves the version of the connected host's Content Server in a 
        /// displayable form, or the empty string is this could not be determined.
        /// </summary>
        string ServerVersionString { get; }

        /// <summary>
        /// Returns the server's <i>major</i> version number.
        /// </summary>
        int ServerMajorVersion { get; }

        /// <summary>
        /// Returns the server's <i>minor</i> version number.
        /// </summary>
        int ServerMinorVersion { get; }

        /// <summary>
        /// Returns the server's <i>patch</i> version number.
        /// </summary>
        int ServerPatchVersion { get; }

        Session Session { get; }
    }
}
