// Stand-in of the database library wdbnet11: an ordered collection of record properties.
// The native ValiDat stand-in reads it through COM (ReadQWORD), hence the COM-visible interface;
// its members keep their order, which gives their vtable slots.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;

namespace wdbnet11
{
	[ComVisible(true), Guid("ec3efbb6-9634-471c-8937-475941fff1d3"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IWDBCollection
	{
		int Count { get; }
		object this[int index] { get; }
		void Add(object item);
		void Clear();
	}

	/// <summary>
	/// Strings and records are kept as they are; numbers of any type as QWORDs (ulong).
	/// </summary>
	[ComVisible(true), ClassInterface(ClassInterfaceType.None)]
	public class WDBCollection : IWDBCollection
	{
		private List<object> m_items = new List<object>();

		public int Count
		{
			get { return m_items.Count; }
		}

		public object this[int index]
		{
			get { return m_items[index]; }
		}

		public void Add(object item)
		{
			if (!(item is string) && !(item is IWDBRec) && !(item is bool) && item is IConvertible)
				item = Convert.ToUInt64(item, CultureInfo.InvariantCulture);
			m_items.Add(item);
		}

		public void Clear()
		{
			m_items.Clear();
		}
	}
}
