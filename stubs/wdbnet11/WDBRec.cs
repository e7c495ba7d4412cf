// Stand-in of the database library wdbnet11: a record of typed properties keyed by WDBID.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace wdbnet11
{
	public interface IWDBRec
	{
		object get_PropDat(WDBID id);
		void set_PropDat(WDBID id, object value);
		object this[WDBID id] { get; set; }
	}

	/// <summary>
	/// Each property keeps the type of its kind: a set converts to it, an unset scalar reads as
	/// the type's default, and an unset sub-record or collection is made on first read and kept.
	/// </summary>
	public class WDBRecClass : IWDBRec
	{
		private WDBID m_type;
		private Dictionary<WDBID, object> m_props = new Dictionary<WDBID, object>();
		private List<WDBID> m_order = new List<WDBID>();

		public void SetType(WDBID type)
		{
			m_type = type;
		}

		internal WDBID RecType
		{
			get { return m_type; }
		}

		public object get_PropDat(WDBID id)
		{
			object value;
			if (m_props.TryGetValue(id, out value))
				return value;
			switch (KindOf(id))
			{
				case WDBKind.String:
					return string.Empty;
				case WDBKind.Int:
					return 0;
				case WDBKind.Bool:
					return false;
				case WDBKind.Record:
					value = new WDBRecClass();
					break;
				case WDBKind.Collection:
					value = new WDBCollection();
					break;
				default:
					return null;
			}
			Store(id, value);
			return value;
		}

		public void set_PropDat(WDBID id, object value)
		{
			switch (KindOf(id))
			{
				case WDBKind.String:
					value = Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty;
					break;
				case WDBKind.Int:
					value = unchecked((int)Convert.ToInt64(value, CultureInfo.InvariantCulture));
					break;
				case WDBKind.Bool:
					value = Convert.ToBoolean(value, CultureInfo.InvariantCulture);
					break;
			}
			Store(id, value);
		}

		public object this[WDBID id]
		{
			get { return get_PropDat(id); }
			set { set_PropDat(id, value); }
		}

		private void Store(WDBID id, object value)
		{
			if (!m_props.ContainsKey(id))
				m_order.Add(id);
			m_props[id] = value;
		}

		private static WDBKind KindOf(WDBID id)
		{
			return (WDBKind)(((int)id >> 16) & 0xFF);
		}

		#region File format
		// A record is its type, its property count and each property's id and tagged value.
		private const byte TAG_STRING = 0, TAG_INT = 1, TAG_BOOL = 2, TAG_QWORD = 3, TAG_RECORD = 4, TAG_COLLECTION = 5;

		internal void Write(BinaryWriter w)
		{
			w.Write((int)m_type);
			w.Write(m_order.Count);
			foreach (WDBID id in m_order)
			{
				w.Write((int)id);
				WriteValue(w, m_props[id]);
			}
		}

		internal static WDBRecClass Read(BinaryReader r)
		{
			WDBRecClass rec = new WDBRecClass();
			rec.ReadInto(r);
			return rec;
		}

		internal void ReadInto(BinaryReader r)
		{
			m_props.Clear();
			m_order.Clear();
			m_type = (WDBID)r.ReadInt32();
			for (int n = r.ReadInt32(); n > 0; n--)
			{
				WDBID id = (WDBID)r.ReadInt32();
				Store(id, ReadValue(r));
			}
		}

		internal static void WriteValue(BinaryWriter w, object value)
		{
			if (value is string)
			{
				w.Write(TAG_STRING);
				w.Write((string)value);
			}
			else if (value is int)
			{
				w.Write(TAG_INT);
				w.Write((int)value);
			}
			else if (value is bool)
			{
				w.Write(TAG_BOOL);
				w.Write((bool)value);
			}
			else if (value is ulong)
			{
				w.Write(TAG_QWORD);
				w.Write((ulong)value);
			}
			else if (value is WDBRecClass)
			{
				w.Write(TAG_RECORD);
				((WDBRecClass)value).Write(w);
			}
			else if (value is WDBCollection)
			{
				WDBCollection coll = (WDBCollection)value;
				w.Write(TAG_COLLECTION);
				w.Write(coll.Count);
				for (int i = 0; i < coll.Count; i++)
					WriteValue(w, coll[i]);
			}
			else
				throw new NotSupportedException("A value of type " + (value == null ? "null" : value.GetType().Name) + " can't be stored.");
		}

		internal static object ReadValue(BinaryReader r)
		{
			byte tag = r.ReadByte();
			switch (tag)
			{
				case TAG_STRING:
					return r.ReadString();
				case TAG_INT:
					return r.ReadInt32();
				case TAG_BOOL:
					return r.ReadBoolean();
				case TAG_QWORD:
					return r.ReadUInt64();
				case TAG_RECORD:
					return Read(r);
				case TAG_COLLECTION:
					WDBCollection coll = new WDBCollection();
					for (int n = r.ReadInt32(); n > 0; n--)
						coll.Add(ReadValue(r));
					return coll;
				default:
					throw new InvalidDataException("Unknown value tag " + tag + ".");
			}
		}
		#endregion
	}

	/// <summary>
	/// What a host creates with new WDBRec().
	/// </summary>
	public class WDBRec : WDBRecClass
	{
	}
}
