// Stand-in of the database library wdbnet11: a file of records, in a format of its own.
using System;
using System.IO;

namespace wdbnet11
{
	public class WDBFileClass
	{
		private string m_path;
		private WDBInitFlags m_flags;

		public void Initialize(string path, WDBInitFlags flags)
		{
			if ((flags & WDBInitFlags.WDBIO_Read) != 0 && !File.Exists(path))
				throw new FileNotFoundException("No such database file.", path);
			m_path = path;
			m_flags = flags;
		}

		/// <summary>
		/// Fills rec with the first record of the given type; false when the file has none.
		/// </summary>
		public bool ReadFirst(WDBRecClass rec, WDBID type)
		{
			using (BinaryReader r = new BinaryReader(File.OpenRead(m_path)))
			{
				while (r.BaseStream.Position < r.BaseStream.Length)
				{
					long pos = r.BaseStream.Position;
					if (WDBRecClass.Read(r).RecType != type)
						continue;
					// Read again straight into rec, so that the host's own object holds the rule.
					r.BaseStream.Position = pos;
					rec.ReadInto(r);
					return true;
				}
			}
			return false;
		}

		public void DeleteAll()
		{
			CheckWrite();
			File.Create(m_path).Dispose();
		}

		public void Append(WDBRecClass rec)
		{
			CheckWrite();
			using (BinaryWriter w = new BinaryWriter(new FileStream(m_path, FileMode.Append, FileAccess.Write)))
				rec.Write(w);
		}

		private void CheckWrite()
		{
			if (m_path == null || (m_flags & WDBInitFlags.WDBIO_Write) == 0)
				throw new InvalidOperationException("The database file is not open for writing.");
		}
	}
}
