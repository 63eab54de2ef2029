/*
 * Exposes a wrapped com.lordarex.xcc sequence through the local XdmSequence interface by
 * delegating each call to it. Item accessors convert wrapped items with XdmItemImpl.newXdmItem.
 * ToArray, ItemAt and AsString translate exceptions through ExceptionMapper, while Empty, Size,
 * AsStrings and ToString forward without mapping.
 */
using System;
using System.Collections;
using Cnc = com.lordarex.xcc;
using Exceptions = QuadeLio.Exceptions;


namespace QuadeLio.Types
{
  /// <summary> Java API documentation for XdmSequence class may be found
  /// <a href="../../../../../../apidocs/com/lordarex/xcc/types/XdmSequence.html">here</a>.
  /// </summary>
  internal class XdmSequenceImpl : XdmValueImpl, XdmSequence
  {
    /// <summary>
    /// Same object given to the base class, kept with its sequence type so sequence calls need no
    /// cast.
    /// </summary>
    readonly Cnc.types.XdmSequence seq;

    internal XdmSequenceImpl(Cnc.types.XdmSequence xdmSequence)
      : base(xdmSequence)
    {
      seq = xdmSequence;
    }

    public bool Empty
    {
      get { return seq.isEmpty(); }
    }

    public int Size()
    {
      return seq.size();
    }

    virtual public XdmItem[] ToArray()
    {
      XdmItem[] result = new XdmItem[0];
      try
      {
        Cnc.types.XdmItem[] items = seq.toArray();
        // One converted item per wrapped item, in the same order; an empty sequence gives a
        // zero-length array.
        result = new XdmItem[items.Length];
        for (int i = 0; i < items.Length; i++)
          result[i] = XdmItemImpl.newXdmItem(items[i]);
      }
      catch (Exception e)
      {
        throw Exceptions.ExceptionMapper.MapException(e);
      }

      return result;
    }

    public XdmItem ItemAt(int index)
    {
      XdmItem result = null;
      Cnc.types.XdmItem item = null;
      try
      {
        item = seq.itemAt(index);
        // A null from the wrapped call is returned as null rather than passed to newXdmItem.
        if (item == null)
          result = null;
        else
          result = XdmItemImpl.newXdmItem(item);
      }
      catch (Exception e)
      {
        throw Exceptions.ExceptionMapper.MapException(e);
      }

      return result;
    }

    public IEnumerator GetEnumerator()
    {
      // The enumerator is given this wrapper, not the wrapped sequence.
      return new XdmSeqEnumerator(this);
    }

    public string AsString(string separator)
    {
      try
      {
        return seq.asString(separator);
      }
      catch (Exception e)
      {
        throw Exceptions.ExceptionMapper.MapException(e);
      }
    }

    public string[] AsStrings()
    {
      return seq.asStrings();
    }

    public override string ToString()
    {
      return seq.toString();
    }
  }
}
