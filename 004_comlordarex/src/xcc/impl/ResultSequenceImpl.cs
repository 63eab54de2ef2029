using System.Collections.Generic;
using com.lordarex.xcc.exceptions;
using com.lordarex.xcc.impl.handlers;
using com.lordarex.xcc.types;

namespace com.lordarex.xcc.impl
{
	// The items of a reply. Cached: every part is read when the sequence is made and the connection closed.
	// Streaming: the connection stays open and next() reads the next part; rewinding is not possible.
	// The sequence is its own iterator.
	internal sealed class ResultSequenceImpl : ResultSequence, java.util.Iterator
	{
		private readonly List<ResultItem> items = new List<ResultItem>();
		private readonly HttpExchange exchange;
		private readonly bool cached;
		private bool closed;
		private int pos = -1;
		private ResultItem streamed;

		internal ResultSequenceImpl(HttpExchange exchange, bool cached)
		{
			this.cached = cached;
			if (!cached)
			{
				this.exchange = exchange;
				return;
			}
			try
			{
				AbstractItem item;
				while ((item = read(exchange)) != null)
					items.Add(new ResultItemImpl(item, items.Count));
			}
			finally
			{
				exchange.close();
			}
		}

		// An empty, closed sequence (a channel that has nothing).
		private ResultSequenceImpl()
		{
			cached = true;
			closed = true;
		}

		// The next part as an item: atomic values are read at once, nodes only when the sequence is streaming.
		private AbstractItem read(HttpExchange from)
		{
			string name = from.nextPart();
			if (name == null)
				return null;
			ItemType type = ItemType.forType(name) as ItemType;
			if (type == null)
				throw new java.io.IOException("Unknown item type in the result: " + name);
			PartInput body = from.part;
			return ItemFactory.newItem(type, cached || type.isAtomic() ? StreamInput.readAll(body) : null, body);
		}

		public bool isCached() { return cached; }
		public bool isClosed() { return closed; }
		public int size() { return cached ? items.Count : -1; }
		public types.ValueType getValueType() { return types.ValueType.SEQUENCE; }

		public bool isEmpty()
		{
			return cached ? items.Count == 0 : pos < 0 && !hasNext();
		}

		public bool hasNext()
		{
			open();
			if (cached)
				return pos + 1 < items.Count;
			try
			{
				return exchange.hasMore();
			}
			catch (java.io.IOException e)
			{
				throw new StreamingResultException("Reading the result failed: " + e.getMessage(), e);
			}
		}

		// The next item, or null after the last one.
		public ResultItem next()
		{
			open();
			if (cached)
				return pos + 1 < items.Count ? items[++pos] : null;
			AbstractItem item;
			try
			{
				item = read(exchange);
			}
			catch (java.io.IOException e)
			{
				throw new StreamingResultException("Reading the result failed: " + e.getMessage(), e);
			}
			if (item == null)
				exchange.close();
			streamed = item == null ? null : new ResultItemImpl(item, ++pos);
			return streamed;
		}

		public ResultItem current()
		{
			open();
			if (pos < 0)
				throw new java.lang.IllegalStateException("next() has not been called");
			return cached ? items[pos] : streamed;
		}

		// A streaming sequence can only move forward to the item.
		public ResultItem resultItemAt(int index)
		{
			open();
			if (cached)
				return items[index];
			if (index < pos)
				throw new java.lang.IllegalStateException("Item " + index + " of a streaming result has been passed");
			while (pos < index)
				if (next() == null)
					return null;
			return streamed;
		}

		public void rewind()
		{
			open();
			if (!cached)
				throw new java.lang.IllegalStateException("A streaming result sequence cannot be rewound");
			pos = -1;
		}

		// A streaming sequence hands the items not yet read to a new cached sequence and is closed.
		public ResultSequence toCached()
		{
			open();
			if (cached)
				return this;
			try
			{
				return new ResultSequenceImpl(exchange, true);
			}
			catch (java.io.IOException e)
			{
				throw new StreamingResultException("Reading the result failed: " + e.getMessage(), e);
			}
			finally
			{
				closed = true;
			}
		}

		public ResultItem[] toResultItemArray()
		{
			if (!cached)
				return toCached().toResultItemArray();
			open();
			return items.ToArray();
		}

		public XdmItem[] toArray()
		{
			return System.Array.ConvertAll(toResultItemArray(), i => i.getItem());
		}

		public XdmItem itemAt(int index)
		{
			ResultItem item = resultItemAt(index);
			return item == null ? null : item.getItem();
		}

		public string[] asStrings()
		{
			return System.Array.ConvertAll(toResultItemArray(), i => i.asString());
		}

		public string asString(string separator)
		{
			return string.Join(separator, asStrings());
		}

		public string asString()
		{
			return asString("\n");
		}

		public ResultSequence getChannel(ResultChannelName channel)
		{
			return channel == ResultChannelName.PRIMARY ? this : new ResultSequenceImpl();
		}

		public java.util.Iterator iterator()
		{
			return this;
		}

		object java.util.Iterator.next()
		{
			return next();
		}

		public void close()
		{
			closed = true;
			items.Clear();
			if (exchange != null)
				exchange.close();
		}

		public string toString()
		{
			return "ResultSequence: " + (cached ? "cached, size=" + items.Count : "streaming") + (closed ? ", closed" : "");
		}

		private void open()
		{
			if (closed)
				throw new java.lang.IllegalStateException("The result sequence is closed");
		}
	}

	// A result item: the typed item, its position, and whether its value can still be read.
	internal sealed class ResultItemImpl : ResultItem
	{
		private readonly AbstractItem item;
		private readonly int index;

		internal ResultItemImpl(AbstractItem item, int index)
		{
			this.item = item;
			this.index = index;
		}

		public XdmItem getItem() { return item; }
		public int getIndex() { return index; }
		public bool isFetchable() { return item.isFetchable(); }
		public void cache() { item.cache(); }
		public types.ValueType getValueType() { return item.getValueType(); }
		public ItemType getItemType() { return item.getItemType(); }
		public bool isCached() { return item.isCached(); }
		public string asString() { return item.asString(); }
		public java.io.Reader asReader() { return item.asReader(); }
		public java.io.InputStream asInputStream() { return item.asInputStream(); }

		public override string ToString()
		{
			return item.ToString();
		}
	}
}
