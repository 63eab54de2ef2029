/*
 * Adapts a Java result sequence to the .NET ResultSequence interface and to IEnumerator. Each Java
 * result item is wrapped once in a ResultItemImpl and stored in rsItemMap, so Next, Current,
 * ResultItemAt, ToResultItemArray and the enumerator return the same wrapper for the same Java
 * item. The enumerator walks the Java iterator but wraps through the owning sequence, so it shares
 * that cache. Streaming failures become a StreamingResultException bound to this sequence,
 * illegal-state errors become InvalidOperationException, and other calls route their errors
 * through ExceptionMapper.
 */
using System;
using System.Collections;
using com.lordarex.xcc ;
using com.lordarex.xcc.exceptions;
using com.lordarex.xcc.impl.handlers;
using QuadeLio.Exceptions;
using QuadeLio.Types;

namespace QuadeLio.Impl
{
	class ResultSequenceImpl : XdmSequenceImpl, ResultSequence
	{
		
		private readonly com.lordarex.xcc.ResultSequence seq;
		/// <summary>
		/// Maps each Java ResultItem to its .NET wrapper. When the sequence is not cached, Next and
		/// Reset clear it, so for streaming results it holds only the items wrapped since the last
		/// advance.
		/// </summary>
		private Hashtable rsItemMap = new Hashtable(); // cache of previously returned ResultItems
		
		internal ResultSequenceImpl(com.lordarex.xcc.ResultSequence resultSequence) : base(resultSequence)
		{
			seq = resultSequence;
		}
		
		internal com.lordarex.xcc.ResultSequence JavaObject
		{
			get
			{
				return seq;
			}
		}
		
		public bool Cached
		{
			get
			{
				return seq.isCached();
			}
			
		}
		public bool Closed
		{
			get
			{
				return seq.isClosed();
			}
			
		}
		
		public int Size()
		{
			return seq.size();
		}
		
		public void  Close()
		{
			try
			{
				seq.close();
			}
			catch (com.lordarex.xcc.exceptions.StreamingResultException e)
			{
				throw new QuadeLio.Exceptions.StreamingResultException(e, this);
			}
		}
		
		public bool HasNext()
		{
			try
			{
				return seq.hasNext();
			}
			catch(com.lordarex.xcc.exceptions.StreamingResultException e)
			{
				throw new QuadeLio.Exceptions.StreamingResultException(e, this);
			}
			catch (java.lang.IllegalStateException e)
			{
				throw new System.InvalidOperationException(e.Message, e); 
			}
		}
		
		public ResultItem Next()
		{
			// Item returned on next invoke could have same address as earlier results that were purged.
			if (!Cached)
				rsItemMap.Clear();
			
			try
			{
				return wrapJavaResultItem(seq.next());
			}
			catch (com.lordarex.xcc.exceptions.StreamingResultException e)
			{
				throw new QuadeLio.Exceptions.StreamingResultException(e, this);
			}
			catch (java.lang.IllegalStateException e)
			{
				throw new System.InvalidOperationException(e.Message, e); 
			}
		}
		
		public ResultItem Current
		{
			get 
			{
				try
				{
					return wrapJavaResultItem(seq.current());
				}
				catch (System.Exception e)
				{
					// Current, ResultItemAt, Reset and ToResultItemArray send every caught
					// exception through ExceptionMapper, so an exception that is not from Java is
					// rethrown unchanged.
					throw ExceptionMapper.MapException(e);
				}

			}
		}

		public ResultItem ResultItemAt(int index)
		{
			try
			{
				return wrapJavaResultItem(seq.resultItemAt(index));
			}
			catch (System.Exception e)
			{
				throw ExceptionMapper.MapException(e);
			}
		}
		
		public QuadeLio.Types.XdmItem ItemAt(int index)
		{
			return ResultItemAt(index).Item;
		}
		
		public void  Reset()
		{
			// Item returned on next invoke could have same address as earlier results that were purged.
			if (!Cached)
				rsItemMap.Clear();
			
			try
			{
				seq.rewind();
			}
			catch (System.Exception e)
			{
				throw ExceptionMapper.MapException(e);
			}
		}
		
		public System.Collections.IEnumerator GetEnumerator()
		{
			try
			{
				return new RSEnumerator(this);
			}
			catch (System.Exception e)
			{
				// Any failure while building the enumerator, including one from obtaining the Java
				// iterator, is reported as InvalidOperationException with only the message.
				throw new System.InvalidOperationException(e.Message); 
			}
		}
		
		public ResultSequence ToCached()
		{
			// A cached sequence returns itself. Otherwise the result is a new wrapper around the
			// Java cached copy, with its own empty item map, so it does not share wrappers with
			// this sequence.
			if (Cached)
				return this;
			else
			{
				try
				{	
					return new ResultSequenceImpl(seq.toCached());
				}
				catch (com.lordarex.xcc.exceptions.StreamingResultException e)
				{
					throw new QuadeLio.Exceptions.StreamingResultException(e, this);
				}
				catch (java.lang.IllegalStateException e)
				{
					throw new System.InvalidOperationException(e.Message, e); 
				}
			}
		}
		
		public ResultItem[] ToResultItemArray()
		{
			com.lordarex.xcc.ResultItem[] items = null;
			ResultItem[] retVal = null;

			try
			{	
				// Every Java item goes through wrapJavaResultItem, so the array holds the same
				// wrapper objects that earlier Next or ResultItemAt calls returned.
				items = seq.toResultItemArray();
				retVal = new ResultItem[items.Length];
						
				for (int i=0; i<retVal.Length; i++)
				{
					retVal[i] = wrapJavaResultItem(items[i]);
				}
				
			}
			catch (System.Exception e)
			{
				throw ExceptionMapper.MapException(e);
			}
			
			return retVal;
		}
		
		public override QuadeLio.Types.XdmItem[] ToArray()
		{
			// Builds on ToResultItemArray and unwraps each ResultItem to its XdmItem, keeping the
			// same order and length.
			ResultItem[] res = ToResultItemArray();
			QuadeLio.Types.XdmItem[] retVal = new QuadeLio.Types.XdmItem[res.Length];
			
			for (int i=0; i<retVal.Length; i++)
			{
				retVal[i] = res[i].Item;
			}
			
			return retVal;
		}		
		
		public ResultSequence GetChannel(ResultChannelName.Name channel)
		{
			// On an open sequence, the primary channel is this sequence itself. A closed sequence,
			// or any other channel, is fetched from the Java sequence and wrapped in a new
			// ResultSequenceImpl.
			if (!Closed && channel == ResultChannelName.Name.Primary)
			{
				return this;
			}

			try
			{	
				return new ResultSequenceImpl(seq.getChannel(ResultChannelName.ToObject(channel)));
			}
			catch (System.Exception e)
			{
				throw ExceptionMapper.MapException(e);
			}
		}
		
		public override string ToString()
		{
			return seq.toString();
		}
		
		// internal helper function
		internal ResultItem wrapJavaResultItem(com.lordarex.xcc.ResultItem rsItem)
		{
			ResultItem retVal;
			
			// A null Java item yields null and is never stored in the map.
			if (rsItem == null)
				return null;
			
			// Looks up the Java item itself. A hit returns the wrapper made earlier; a miss
			// creates a wrapper and stores it for later calls.
			retVal = (ResultItem) rsItemMap[rsItem];
			if (retVal == null)
			{
				retVal = new ResultItemImpl(rsItem);
				rsItemMap[rsItem] = retVal;
			}
	
			return retVal;
		}		
	}
	
	/// <summary>
	/// Enumerates a ResultSequenceImpl through its Java iterator. current is null before the first
	/// MoveNext and after the last item, which is how Current detects an enumerator that is not
	/// positioned on an item.
	/// </summary>
	class RSEnumerator : System.Collections.IEnumerator
	{
		private readonly ResultSequenceImpl rs;
		private readonly java.util.Iterator it;
		private ResultItem current;
		
		public RSEnumerator(ResultSequenceImpl rs)
		{
			this.rs = rs;
			// The Java iterator is obtained once here, and Reset throws, so enumerating again
			// needs a new enumerator.
			it = rs.JavaObject.iterator();
			current = null;
		}
		
		public bool MoveNext()
		{
			if (!it.hasNext())
			{
				current = null;
				return false;
			}
			else
			{
				// Wraps through the sequence, so enumerated items share the sequence's wrapper
				// cache.
				current = rs.wrapJavaResultItem((com.lordarex.xcc.ResultItem)it.next());
				return true;
			}
		}
		
		public void Reset()
		{
			throw new System.NotImplementedException("Cannot Reset this type of Enumerator");
		}
		
		public Object Current
		{
			get
			{
				if (current == null)
				{
					throw new System.InvalidOperationException("Enumerator is not positioned at an element");
				}
				else
				{
					return current;
				}
			}
		}
	}
}
