/*
 * Keeps the list of local collection files and merges their entries into one list. LoadCollections
 * loads each ImageFileDBInfo's file and records its entry count. LoadCollection turns any load
 * failure into an empty list.
 */
using System;
using System.Collections;
using IMTypes;

namespace ImagesHandler
{
	/// <summary>
	/// Summary description for ImageCollectionsSettings.
	/// </summary>
	[Serializable]
	public class ImageCollectionsSettings : MyObject
	{
		public ArrayList LocalCollections;
		public bool UselocalCollections;

		public ImageCollectionsSettings()
		{
			LocalCollections = new ArrayList();
		}

		public ArrayList LoadCollections()
		{
			ArrayList l = new ArrayList();
			for(int i = 0; i < LocalCollections.Count; i++)
			{
				ImageFileDBInfo cp = (ImageFileDBInfo)LocalCollections[i];
				ICollection tl = LoadCollection(cp.filename);
				// An unreadable file records 0 images.
				cp.imagecount = tl.Count;
				l.AddRange(tl);
			}
			return l;
		}

		public ArrayList LoadCollection(string filename)
		{
			ArrayList l = new ArrayList();
			try
			{
				ArrayList tl = (ArrayList)FileDB.FromFile(filename);
				if (tl != null)
				{
					l.AddRange(tl);
				}
				else
				{
					return l;
				}
			}
			catch
			{
				return l;
			}
			return l;
		}
	}
}
