using com.lordarex.xcc.types;

namespace com.lordarex.xcc
{
	// The items a request returned. A cached sequence holds them all and can be rewound; a streaming one
	// reads each item from the open connection as next() reaches it, and a node's value can be read once.
	// next() returns null after the last item.
	public interface ResultSequence : XdmSequence
	{
		bool isCached();
		bool isClosed();
		void close();
		bool hasNext();
		ResultItem next();
		ResultItem current();
		ResultItem resultItemAt(int index);
		void rewind();
		ResultSequence toCached();
		ResultItem[] toResultItemArray();
		ResultSequence getChannel(ResultChannelName channel);
		java.util.Iterator iterator();
	}

	// One item of a result sequence, at its position getIndex().
	public interface ResultItem : XdmItem
	{
		XdmItem getItem();
		int getIndex();
		bool isFetchable();
		void cache();
	}

	public sealed class ResultChannelName
	{
		public static readonly ResultChannelName PRIMARY = new ResultChannelName();
		public static readonly ResultChannelName WARNINGS = new ResultChannelName();

		private ResultChannelName()
		{
		}
	}
}
