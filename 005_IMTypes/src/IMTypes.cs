#pragma warning disable 1591

namespace IMTypes
{
using System;

using System.Runtime.Serialization.Formatters.Soap;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using System.IO;


	[Serializable]
	public class MySettings
	{
		/// <summary>
		/// Not written to the settings file, so after ReadSettings this and SettingsFileName are
		/// null.
		/// </summary>
		[NonSerialized]
		public string			AppDir;
		[NonSerialized]
		public string			SettingsFileName;

		public MySettings()
		{
		}

		public bool SaveSettings(string fileName)
		{
			try
			{
				// Writes this object's runtime type, so fields of derived classes such as IMUser
				// are saved too.
				IFormatter		writer	= new SoapFormatter();
				using (Stream	stream	= new FileStream(fileName,FileMode.Create,FileAccess.Write,FileShare.None))
	                writer.Serialize(stream, this);
			}
			catch(Exception)
			{
				return false;
			}

			return true;
		}

		public static MySettings ReadSettings(string fileName)
		{
			MySettings	m_settings	= null;

			try
			{
				Stream			stream	= new FileStream(fileName,FileMode.Open,FileAccess.Read,FileShare.Read);

				IFormatter		reader	= new SoapFormatter();

				try
				{
					m_settings		= (MySettings)reader.Deserialize(stream);
				}
				catch
				{
				}

				// The inner catch swallows deserialization and cast failures, so the stream is
				// still closed and null is returned for a bad or foreign file.
				stream.Close();
			}
			catch(Exception)
			{
			}

			return m_settings;
		}

	}

	[Serializable]
	public class IMUser : MySettings
	{
		public string login;
		public string password;
		/// <summary>
		/// Holds the password only between HidePassword and RestorePassword; NonSerialized so this
		/// copy is not written either.
		/// </summary>
		[NonSerialized]
		private string kept_password;

		public IMUser(string l_login,string l_password)
		{
			login		= l_login;
			password	= l_password;
		}

		public IMUser() : base()
		{
		}

		// The settings file gets the password element empty: the password is taken out while the
		// object is written and put back afterwards.
		[OnSerializing]
		private void HidePassword(StreamingContext context)
		{
			kept_password	= password;
			password		= null;
		}

		[OnSerialized]
		private void RestorePassword(StreamingContext context)
		{
			password		= kept_password;
		}

	}

[Serializable]
public	class ImageQuery
{
	public int [] ImagesId;
	
	public ImageQuery()
	{
	}
}

[Serializable]
public	class ConnectionSettings : IMUser
{
	public ConnectionSettings() : base()
	{
		serverURLIndex	= 0;
	}

    public string GetServerURL()
    {
        // serverURLIndex is stored in the settings file and used unchecked; a value outside
        // 0..Servers.Length-1 throws IndexOutOfRangeException.
        return Servers[serverURLIndex];
    }

    public string GetServerName()
    {
        return ServersName[serverURLIndex];
    }
    public int serverURLIndex;

	/// <summary>
	/// Static, so the lists are not part of the settings file; only serverURLIndex is. Servers and
	/// ServersName are matched by index and must keep the same length and order.
	/// </summary>
	[NonSerialized]
	public static string [] Servers = new string	[]
					{
					 "http://localhost/ImagesCollectionWS/ImagesCollectionEditing.asmx"
					,"http://www.imagesite.example/ImagesCollectionEditing.asmx"
					};

	[NonSerialized]
	public static string [] ServersName = new string	[]
					{
					 "localhost"
					,"www.imagesite.example"
					};
}



	public class FileToMem
	{
		private string m_LastError;

		/// <summary>
		/// Constructor
		/// </summary>
		public FileToMem()
		{
		}

		/// <summary>
		/// opens a filestream for bin-write only
		/// writes from byte-array beginning at offset
		/// closes filestream
		/// </summary>
		/// <param name="filedata">byte-array that is written to disk</param>
		/// <param name="path">full path name (d:\mysample\test.avi)</param>
		/// <returns>true if a file had been successfully saved, otherwise  false</returns>
		public bool SaveBinaryFile(String path, byte[] filedata) {

			m_LastError	= "";

			// FileMode.Truncate throws when the file does not exist, so the file is first opened
			// with OpenOrCreate and closed, which creates it if needed; the second open then
			// empties it before the data is written.
			try
			{
		/// trying to create empty file, if it is required
				FileStream fs = new FileStream(path, FileMode.OpenOrCreate,
					FileAccess.Write, FileShare.ReadWrite, 10000, false);
				fs.Close();

		/// open and write
				using (fs = new FileStream(path, FileMode.Truncate,
					FileAccess.Write, FileShare.ReadWrite, 10000, false))
					fs.Write(filedata,0, filedata.Length);
			}
			catch( Exception ex)
			{
				m_LastError	= ex.Message;
				return false;
			}
		return true;
		}


		public string GetLastError()
		{
			return m_LastError;
		}


		/// <summary>
		/// opens a filestream for read-only and binary access
		/// reads all data to byte-array
		/// closes filestream
		/// </summary>
		/// <param name="path">full path name (d:\mysample\test.avi)</param>
		/// <param name="filedata">byte-array that receives the file data</param>
		/// <returns>true if a file had been successfully read, otherwise  false</returns>
		public bool ReadBinaryFile(String path, out byte[] filedata) {

			m_LastError	= "";

			try
			{
				FileInfo fi = new FileInfo(path);

				filedata = new Byte[fi.Length];
				/// open and read
				FileStream fs = new FileStream(path, FileMode.Open,
					FileAccess.Read, FileShare.Read, 10000, false);
				fs.Read(filedata,0, (int) fi.Length);
				fs.Close();
			}
			catch( Exception ex)
			{
				m_LastError =ex.Message;
				// On failure filedata is null, never a partly filled array.
				filedata	= null;
				return false;
			}
			return true;
		}
	} // End of Class Ftm

	[Serializable]
	public class MyObject
	{
		public MyObject()
		{
		}

		/// <summary>
		/// The caller owns the stream: it is left open and positioned after the written object.
		/// </summary>
		public bool WriteToStream(Stream stream)
		{
			try
			{
				IFormatter		writer	= new BinaryFormatter();
                writer.Serialize(stream, this);
			}
			catch(Exception)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Reads from the stream's current position; any failure, including a wrong type, gives
		/// null.
		/// </summary>
		public static MyObject ReadFromStream(Stream stream)
		{
			MyObject	m_object	= null;

			try
			{
				IFormatter		reader	= new BinaryFormatter();

				try
				{
					m_object		= (MyObject)reader.Deserialize(stream);
				}
				catch
				{
				}
			}
			catch(Exception)
			{
			}

			return m_object;
		}

		public bool WriteToXML(string fileName)
		{
			try
			{
				IFormatter	writer	= new SoapFormatter();
				using (Stream	stream	= new FileStream(fileName,FileMode.Create,FileAccess.Write,FileShare.None))
	                writer.Serialize(stream, this);
			}
			catch(Exception)
			{
				return false;
			}

			return true;
		}


		/// static method!!!
		public static MyObject ReadFromXML(string fileName)
		{
			MyObject	m_object	= null;

			try
			{
				Stream			stream	= new FileStream(fileName,FileMode.Open,FileAccess.Read,FileShare.Read);
				IFormatter		reader	= new SoapFormatter();

				try
				{
					m_object		= (MyObject)reader.Deserialize(stream);
				}
				catch
				{
				}

				stream.Close();
			}
			catch(Exception)
			{
			}

			return m_object;
		}

	}

public class ImageQueryKeywords : ImageQuery
{
	public string [] Keywords;

	public ImageQueryKeywords()
	{
	}
}



[Serializable]
public class CategoryInfo
{
	public int		Id;
    public int		ParentId;
	public	string	Name;
	public CategoryInfo()
	{
    }
    public CategoryInfo(int pId, int pParentId, string pName)
    {
        Id			= pId;
        ParentId	= pParentId;
        Name		= pName;
    }
}

public class ImageExtendedInfo
{
	public	string		author;
	public	int			subjective_quality;

	public ImageExtendedInfo()
	{
	}

}

[Serializable]
public class CategoryOpResult
{
	public CategoryInfo info;

	public CategoryOpResult()
	{
	}
}


public enum ECategoryOpStatus
{
	Sucessfull,
	Error
}



}

#pragma warning restore 1591
