/*
 * Wraps an ad hoc query from the underlying library as a request. It keeps its own typed
 * reference, so the Query property reads and writes the query text directly on the wrapped object.
 */
using com.lordarex.xcc ;
using com.lordarex.xcc.impl ;
using com.lordarex.xcc.exceptions;
using QuadeLio.Exceptions;

namespace QuadeLio.Impl
{
	class AdhocQueryImpl : RequestImpl, AdhocQuery
	{
		private readonly com.lordarex.xcc.AdhocQuery query;
		
		public AdhocQueryImpl(com.lordarex.xcc.AdhocQuery adhocQuery, RequestOptions options, Session session)
			: base(adhocQuery, options, session)
		{
			query = adhocQuery;
		}
		
		public string Query
		{
			get
			{
				return query.getQuery();
			}
			set
			{
				query.setQuery(value);
			}
		}
	}
}
