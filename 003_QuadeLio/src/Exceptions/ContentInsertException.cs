/*
 * Server exception raised when inserting content fails. Besides what the base keeps from the Java
 * exception and the request, it holds the .NET content being inserted, so handlers can tell which
 * item and URI failed.
 */
using QuadeLio.Impl;
using System;

namespace QuadeLio.Exceptions
{
    /// <summary>
    /// An exception that indicates a failure encountered while inserting a
    /// Content instance into a database.
    /// </summary>
    [Serializable]
    public class ContentInsertException : RequestServerException
    {
        private com.lordarex.xcc.exceptions.ContentInsertException ex;
        private readonly Content content;

        internal ContentInsertException(com.lordarex.xcc.exceptions.ContentInsertException e,
            Request request, Content content)
            : base(e, request)
        {
            this.content = content;
        }

        /// <summary>
        /// Retrieves the content object that provoked the exception.
        /// </summary>
        public virtual Content Content 
        {
            get
            {
                return content;
            }
        }

        /// <summary>
        /// Retrieves the URI of the content object that caused the exception.
        /// </summary>
        public virtual string ContentUri
        {
            get
            {
                // The URI is read from the held content on every call, so a null content throws
                // NullReferenceException here.
                return content.Uri;
            }
        }
    }
}
