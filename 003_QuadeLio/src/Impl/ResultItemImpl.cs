/*
 * Wraps a Java result item as both an XDM item and a ResultItem. The contained Java item is
 * converted to a .NET XdmItem once, at construction. Index and Fetchable read through to the Java
 * object, and Cache sends any failure through ExceptionMapper.
 */
using System;
using com.lordarex.xcc ;

namespace QuadeLio.Impl
{
	class ResultItemImpl : QuadeLio.Types.XdmItemImpl, ResultItem
	{
		private readonly com.lordarex.xcc.ResultItem jResultItem;
		private readonly QuadeLio.Types.XdmItem item;
		
		public ResultItemImpl(com.lordarex.xcc.ResultItem resultItem) : base(resultItem)
		{
			jResultItem = resultItem;
			item = QuadeLio.Types.XdmItemImpl.newXdmItem(jResultItem.getItem());
		}
		
		public QuadeLio.Types.XdmItem Item
		{
			get
			{
				return item;
			}
		}
		
		public int Index
		{
			get
			{
				return jResultItem.getIndex();
			}
		}
		
		public bool Fetchable
		{
			get
			{
				return jResultItem.isFetchable();
			}
		}
		
		public void Cache()
		{
			try
			{
				jResultItem.cache();
			}
			catch(System.Exception e)
			{
				throw QuadeLio.Exceptions.ExceptionMapper.MapException(e);
			}
		}
	}
}
