/*
 * Opens the main window and the collection editor without user input. Private fields are read and
 * private click handlers are invoked through reflection, while a timer closes each modal form that
 * appears and counts it. The tests expect a missing source image to give one such form and leave
 * Match enabled. They expect selecting an entry whose file is gone to give one form and no
 * picture.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using ImagesHandler;
using PhotoMosaicTest;
using Xunit;

namespace PhotoMosaic.Tests
{
	/// <summary>
	/// Drives the windows through their own handlers; they need a display (xvfb-run).
	/// </summary>
	public class FormTests
	{
		const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

		static object Field(object form, string name)
		{
			return form.GetType().GetField(name, Private).GetValue(form);
		}

		static void Click(object form, string handler)
		{
			// With these binding flags GetMethod finds only non-public instance methods; for a
			// public handler it returns null and the call throws.
			form.GetType().GetMethod(handler, Private).Invoke(form, new object[] { null, EventArgs.Empty });
		}

		/// <summary>
		/// Runs the action, closing each message box it opens; returns how many there were.
		/// </summary>
		static int ClosingMessageBoxes(Action action)
		{
			int shown = 0;
			using (Timer timer = new Timer())
			{
				timer.Interval = 100;
				timer.Tick += delegate
				{
					// Iterates over a copy of OpenForms because Close removes the form from the
					// live collection during the loop.
					foreach (Form f in new ArrayList(Application.OpenForms))
						if (f.Modal)
						{
							f.Close();
							shown++;
						}
				};
				timer.Start();
				action();
			}
			return shown;
		}

		[Fact]
		public void ProcessWithAMissingSourceReportsItAndStaysReady()
		{
			string dir = TestImages.NewFolder();
			TestImages.Settings(dir, "missing.jpg", 3).SaveSettings(Path.Combine(dir, "IMPersonalSettings.xml"));
			string cwd = Directory.GetCurrentDirectory();
			// The settings file is written into dir, and dir is made current before Form1 is
			// built; finally restores the directory even when an assertion fails.
			Directory.SetCurrentDirectory(dir);
			try
			{
				using (Form1 form = new Form1())
				{
					Assert.Equal(1, ClosingMessageBoxes(() => Click(form, "Match_Click")));
					Assert.True(((Button)Field(form, "Match")).Enabled);
				}
			}
			finally
			{
				Directory.SetCurrentDirectory(cwd);
			}
		}

		[Fact]
		public void SelectingAnEntryWhoseFileIsGoneReportsIt()
		{
			string dir = TestImages.NewFolder();
			string fdb = Path.Combine(dir, "tiles.fdb");
			TestImages.Save(TestImages.Collection(dir, 2), fdb);
			File.Delete(Path.Combine(dir, "tile0.png"));
			ArrayList collection = (ArrayList)FileDB.FromFile(fdb);
			using (LocalImageCollectionEditor editor = new LocalImageCollectionEditor(collection))
			{
				editor.GetType().GetMethod("FillImageListView", Private).Invoke(editor, new object[] { collection });
				ListView list = (ListView)Field(editor, "listViewFileList");
				PictureBox picture = (PictureBox)Field(editor, "pictureBoxSelectedImage");

				editor.Show();
				Assert.Equal(1, ClosingMessageBoxes(() => list.Items[0].Selected = true));
				Assert.Null(picture.Image);
				list.Items[0].Selected = false;
				Assert.Equal(0, ClosingMessageBoxes(() => list.Items[1].Selected = true));
				Assert.Equal(new Size(32, 24), picture.Image.Size);
			}
		}
	}
}
