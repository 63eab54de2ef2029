using java.lang;

namespace QuadeLio.Exceptions
{
	/// <summary> Thrown under unrecoverable streaming ResultSequence conditions
	/// </summary>
	/// <seealso cref="ResultSequence">
	/// </seealso>

	[System.Serializable] 
	public class StreamingResultException : System.SystemException
	{
		private readonly ResultSequence rs;
	
		internal StreamingResultException(com.lordarex.xcc.exceptions.StreamingResultException e, ResultSequence rs) 
			: base(e.Message, e)
		{
			this.rs = rs;
		}
		
		/// <summary> Returns the ResultSequenece associated with this exception.</summary>
		/// <returns> the ResultSequence instance
		/// </returns>
		public virtual ResultSequence ResultSequence
		{
			get
			{
				return rs;
			}
			
		}
	}
}
