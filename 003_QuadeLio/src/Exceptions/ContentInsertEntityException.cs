/*
 * Wraps the library's entity insert exception. The base class keeps the request and the content,
 * and the entity location is copied once at construction so that EntityLocation can return it
 * later.
 */
namespace QuadeLio.Exceptions
{
    using com.lordarex.xcc.exceptions;

    [System.Serializable()]
    public class ContentInsertEntityException : ContentInsertException
    {
        readonly string entityLocation;

        internal ContentInsertEntityException(com.lordarex.xcc.exceptions.ContentInsertEntityException e, Request request, Content content)
            : base(e, request, content)
        {
            this.entityLocation = e.getEntityLocation();
        }

        public virtual string EntityLocation
        {
            get
            {
                return this.entityLocation;
            }
        } 
    }
}
