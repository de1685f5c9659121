/*
 * Loads image collection files written with BinaryFormatter and prepares their entries for use.
 * FromFile deserializes through CollectionBinder, which accepts only listed types. It then stamps
 * each ImageFileLink with the collection's path and rebuilds its unserialized color data.
 * AverageAspectRatio summarizes a loaded list.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using IMTypes;

namespace ImagesHandler
{
	/// <summary>
	/// Summary description for FileDB.
	/// </summary>
	public class FileDB
	{
		public FileDB()
		{
		}
		
		public static object FromFile(string FileName)
		{
			try
			{
				object o;
				// Opened for reading only, so a read-only collection file opens too.
				using (Stream s = File.Open(FileName, FileMode.Open, FileAccess.Read))
				{
					BinaryFormatter bf = new BinaryFormatter();
					bf.Binder = new CollectionBinder();
					o = bf.Deserialize(s);
				}
				// The file must hold an ArrayList of ImageFileLink. Any other content fails a cast
				// and, like any read or binder error, ends in the catch and a null result.
				ArrayList ol = (ArrayList)o;
				for(int i = 0; i < ol.Count; i++)
				{
					ImageFileLink mol = (ImageFileLink)ol[i];
					// Kept so that FileName can resolve image names relative to the collection's
					// folder.
					mol.DB_Path = FileName;
					if (mol.m_info != null)
					{
						// The CIELab mean is not serialized and must be rebuilt after loading.
						mol.m_info.Init();
					}
				}
				return o;
			}
			catch{ return null; }
		}

		public static double AverageAspectRatio(ArrayList p_MemDB)
		{
			double t_r;
			if (p_MemDB.Count > 0)
			{
				t_r = 0;
				for (int i = 0; i < p_MemDB.Count; i++)
				{
					ImageFileLink c = (ImageFileLink)p_MemDB[i];
					t_r += c.ImageAspectRatio;
				}
				// Arithmetic mean: ratios 1.5 and 0.5 give 1.0. An empty list yields 1.
				t_r /= p_MemDB.Count;
				return t_r;
			}
			return 1;
		}

		// Restricts the types a collection file may contain.
		private sealed class CollectionBinder : SerializationBinder
		{
			public override Type BindToType(string assemblyName, string typeName)
			{
				// Lookup by name returns null instead of throwing, so an unknown type is reported
				// here.
				Type t = Type.GetType(typeName + ", " + assemblyName, false);
				if (t == null)
				{
					throw new SerializationException("Unknown type: " + typeName);
				}
				Type e = t;
				// Arrays are judged by their innermost element type, so Color[,] passes because
				// Color does.
				while (e.IsArray)
				{
					e = e.GetElementType();
				}
				string an = e.Assembly.GetName().Name;
				if (an == typeof(FileDB).Assembly.GetName().Name || an == "IMTypes"
					|| e == typeof(Color) || e == typeof(Size)
					|| e.IsPrimitive || e == typeof(string) || e == typeof(ArrayList))
				{
					return t;
				}
				throw new SerializationException("Type not allowed: " + typeName);
			}
		}
	}
}
