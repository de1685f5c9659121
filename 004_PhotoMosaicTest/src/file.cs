/*
 * Holds the editor window for an image collection, plus a small settings object saved as SOAP. The
 * form keeps a list view of image files beside m_ImagesCollection, the processed entries. After a
 * collection is loaded or a run finishes, row i of the list matches item i of the collection and
 * column 4 reads "Yes". Processing copies the unprocessed paths and the rank into static fields,
 * and a background thread builds new entries and hands them back through EndProcessingCallback,
 * which moves to the UI thread. Progress text and the list refresh travel through the status and
 * refresh_list fields, and the form's timer applies them.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Formatters.Soap;
using ImagesHandler;


namespace PhotoMosaicTest
{
	/// <summary>
	/// Settings written to and read from a SOAP file. AppDir and SettingsFileName are
	/// NonSerialized, so they come back null after ReadSettings and must be set again.
	/// </summary>
	[Serializable]
	public class ImSettings
	{
		public ImageCollectionsSettings LastCollectionSet;
		public string LastSourceImage;
		[NonSerialized]
		public string AppDir;
		[NonSerialized]
		public string SettingsFileName;
		public ImSettings() {}
		/// <summary>
		/// Creates or overwrites fileName with a SOAP copy of this object; any exception while
		/// opening or writing gives false instead of propagating.
		/// </summary>
		public bool SaveSettings(string fileName)
		{
			try {
				IFormatter formatter = new SoapFormatter();
				using (Stream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None))
					formatter.Serialize(stream, this);
			}
			catch (Exception)
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// Returns null when the file cannot be opened or does not deserialize; the inner catch
		/// lets the stream still be closed when deserialization fails.
		/// </summary>
		public static ImSettings ReadSettings(string fileName)
		{
			ImSettings settingsObj = null;
			try {
				Stream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
				IFormatter formatter = new SoapFormatter();
				try
				{
					settingsObj = (ImSettings)formatter.Deserialize(stream);
				}
				catch {}
				stream.Close();
			}
			catch (Exception)
			{}
			return settingsObj;
		}

	}
	public class LocalImageCollectionEditor : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button buttonRemoveFiles;
		private System.Windows.Forms.Button buttonAddDirectory;
		private System.Windows.Forms.Button buttonAddFile;
		private System.Windows.Forms.ListView listViewFileList;
		private System.Windows.Forms.ColumnHeader columnHeaderPathName;
		private System.Windows.Forms.ColumnHeader columnHeaderSize;
		private System.Windows.Forms.ColumnHeader columnHeaderAspectRatio;
		private System.Windows.Forms.ColumnHeader columnHeaderDimension;
		private System.Windows.Forms.OpenFileDialog openFileDialogImages;
		private System.Windows.Forms.ColumnHeader columnHeaderTransformed;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.PictureBox pictureBoxSelectedImage;
		private System.Windows.Forms.Button buttonClose;
		private System.Windows.Forms.MainMenu mainMenu1F;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItemOpenCollection;
		private System.Windows.Forms.MenuItem menuItemSaveCollection;
		private System.Windows.Forms.MenuItem menuItemClose;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItemProcess;
		private System.Windows.Forms.MenuItem menuItemCheckFiles;
		private System.Windows.Forms.SaveFileDialog saveFileDialogImageCollection;
		private System.Windows.Forms.OpenFileDialog openFileDialogImageCollection;
		private string m_FileName = "Unamed";
		private string m_FormTile = "Image's Collection Editor ";
		/// <summary>
		/// Processed entries in list-view order. It starts as the caller's ArrayList, so a run that
		/// appends with AddRange changes that same list until New or Open replaces the reference.
		/// </summary>
		public volatile ArrayList m_ImagesCollection;
		private Thread WorkThread;
		private ThreadStart ts;
		/// <summary>
		/// ImagesList, EndProcessing and CollectionRank are static because TrasformImages is a
		/// static ThreadStart target with no arguments; they carry a run's input and its completion
		/// handler.
		/// </summary>
		private static string[] ImagesList;
		private static EventHandler EndProcessing;
		private System.Windows.Forms.MenuItem menuItemAbort;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.GroupBox groupBoxListOperations;
		private System.Windows.Forms.MenuItem menuItemNewCollection;
		private System.Windows.Forms.MenuItem menuItemColorsDistribution;
		private System.Windows.Forms.StatusBar statusBar;
		private System.Windows.Forms.Panel panelTransform;
		private System.Windows.Forms.Panel panelTransformMean;
		private System.Windows.Forms.TextBox textBoxRank;
		private System.Windows.Forms.Label label1;
		private static int CollectionRank = 6;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialogImages;
		private System.Windows.Forms.CheckBox checkBoxRecoursive;
		private System.Windows.Forms.Timer timer1;
		/// <summary>
		/// Raised after a run's results are merged and cleared by timer1_Tick once the list view is
		/// rebuilt; refreshing keeps that rebuild from starting twice.
		/// </summary>
		private volatile bool refresh_list = false;
		private bool refreshing = false;
		/// <summary>
		/// Latest progress or summary text; the callbacks write it and timer1_Tick shows it.
		/// </summary>
		private string status;

		public LocalImageCollectionEditor(ArrayList p_ImagesCollection)
		{
			InitializeComponent();
			m_ImagesCollection = p_ImagesCollection;
			// Set after InitializeComponent, which gives the timer 200 ms, so this interval is the
			// one in effect.
			timer1.Interval = 2000;//two seconds
		}
		/// <summary>
		/// An empty name shows the bare title; any other name is shown in brackets, e.g. "a.fdb"
		/// gives "Image's Collection Editor [a.fdb]".
		/// </summary>
		public string FileName
		{
			set 
			{
				m_FileName = value;
				if(m_FileName != "")this.Text = m_FormTile +"["+ m_FileName+"]";
				else this.Text = m_FormTile;
			}
			get
			{
				return m_FileName;
			}
		}
		

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LocalImageCollectionEditor));
			this.buttonRemoveFiles = new System.Windows.Forms.Button();
			this.buttonAddDirectory = new System.Windows.Forms.Button();
			this.buttonAddFile = new System.Windows.Forms.Button();
			this.listViewFileList = new System.Windows.Forms.ListView();
			this.columnHeaderPathName = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderSize = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderAspectRatio = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderDimension = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderTransformed = new System.Windows.Forms.ColumnHeader();
			this.openFileDialogImages = new System.Windows.Forms.OpenFileDialog();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.pictureBoxSelectedImage = new System.Windows.Forms.PictureBox();
			this.buttonClose = new System.Windows.Forms.Button();
			this.mainMenu1F = new System.Windows.Forms.MainMenu(this.components);
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItemNewCollection = new System.Windows.Forms.MenuItem();
			this.menuItemOpenCollection = new System.Windows.Forms.MenuItem();
			this.menuItemSaveCollection = new System.Windows.Forms.MenuItem();
			this.menuItemClose = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItemProcess = new System.Windows.Forms.MenuItem();
			this.menuItemAbort = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItemCheckFiles = new System.Windows.Forms.MenuItem();
			this.menuItemColorsDistribution = new System.Windows.Forms.MenuItem();
			this.statusBar = new System.Windows.Forms.StatusBar();
			this.saveFileDialogImageCollection = new System.Windows.Forms.SaveFileDialog();
			this.openFileDialogImageCollection = new System.Windows.Forms.OpenFileDialog();
			this.groupBoxListOperations = new System.Windows.Forms.GroupBox();
			this.checkBoxRecoursive = new System.Windows.Forms.CheckBox();
			this.panelTransform = new System.Windows.Forms.Panel();
			this.panelTransformMean = new System.Windows.Forms.Panel();
			this.textBoxRank = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.folderBrowserDialogImages = new System.Windows.Forms.FolderBrowserDialog();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxSelectedImage)).BeginInit();
			this.groupBoxListOperations.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonRemoveFiles
			// 
			this.buttonRemoveFiles.Location = new System.Drawing.Point(8, 80);
			this.buttonRemoveFiles.Name = "buttonRemoveFiles";
			this.buttonRemoveFiles.Size = new System.Drawing.Size(96, 23);
			this.buttonRemoveFiles.TabIndex = 16;
			this.buttonRemoveFiles.Text = "Remove File(s)";
			this.buttonRemoveFiles.Click += new System.EventHandler(this.buttonRemoveFiles_Click);
			// 
			// buttonAddDirectory
			// 
			this.buttonAddDirectory.Location = new System.Drawing.Point(8, 48);
			this.buttonAddDirectory.Name = "buttonAddDirectory";
			this.buttonAddDirectory.Size = new System.Drawing.Size(96, 23);
			this.buttonAddDirectory.TabIndex = 15;
			this.buttonAddDirectory.Text = "Add Directory";
			this.buttonAddDirectory.Click += new System.EventHandler(this.buttonAddDirectory_Click);
			// 
			// buttonAddFile
			// 
			this.buttonAddFile.Location = new System.Drawing.Point(8, 16);
			this.buttonAddFile.Name = "buttonAddFile";
			this.buttonAddFile.Size = new System.Drawing.Size(96, 23);
			this.buttonAddFile.TabIndex = 14;
			this.buttonAddFile.Text = "Add File(s)";
			this.buttonAddFile.Click += new System.EventHandler(this.buttonAddFile_Click);
			// 
			// listViewFileList
			// 
			this.listViewFileList.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.listViewFileList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.columnHeaderPathName,
			this.columnHeaderSize,
			this.columnHeaderAspectRatio,
			this.columnHeaderDimension,
			this.columnHeaderTransformed});
			this.listViewFileList.FullRowSelect = true;
			this.listViewFileList.GridLines = true;
			this.listViewFileList.Location = new System.Drawing.Point(8, 120);
			this.listViewFileList.Name = "listViewFileList";
			this.listViewFileList.Size = new System.Drawing.Size(720, 232);
			this.listViewFileList.TabIndex = 13;
			this.listViewFileList.UseCompatibleStateImageBehavior = false;
			this.listViewFileList.View = System.Windows.Forms.View.Details;
			this.listViewFileList.SelectedIndexChanged += new System.EventHandler(this.listViewFileList_SelectedIndexChanged);
			// 
			// columnHeaderPathName
			// 
			this.columnHeaderPathName.Text = "PathName";
			this.columnHeaderPathName.Width = 200;
			// 
			// columnHeaderSize
			// 
			this.columnHeaderSize.Text = "Size (KB)";
			// 
			// columnHeaderAspectRatio
			// 
			this.columnHeaderAspectRatio.Text = "Aspect Ratio";
			this.columnHeaderAspectRatio.Width = 80;
			// 
			// columnHeaderDimension
			// 
			this.columnHeaderDimension.Text = "Dimensions";
			this.columnHeaderDimension.Width = 80;
			// 
			// columnHeaderTransformed
			// 
			this.columnHeaderTransformed.Text = "Processed";
			this.columnHeaderTransformed.Width = 90;
			// 
			// openFileDialogImages
			// 
			this.openFileDialogImages.DefaultExt = "jpg";
			this.openFileDialogImages.Filter = "Image Files(*.bmp;*.JPG;*.GIF)|*.BMP;*.jpg;*.gif|All files (*.*)|*.*";
			this.openFileDialogImages.Multiselect = true;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.pictureBoxSelectedImage);
			this.groupBox1.Location = new System.Drawing.Point(296, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(136, 112);
			this.groupBox1.TabIndex = 17;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Image";
			// 
			// pictureBoxSelectedImage
			// 
			this.pictureBoxSelectedImage.Location = new System.Drawing.Point(8, 16);
			this.pictureBoxSelectedImage.Name = "pictureBoxSelectedImage";
			this.pictureBoxSelectedImage.Size = new System.Drawing.Size(120, 88);
			this.pictureBoxSelectedImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBoxSelectedImage.TabIndex = 0;
			this.pictureBoxSelectedImage.TabStop = false;
			// 
			// buttonClose
			// 
			this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonClose.Location = new System.Drawing.Point(656, 368);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new System.Drawing.Size(75, 23);
			this.buttonClose.TabIndex = 19;
			this.buttonClose.Text = "Close";
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			// 
			// mainMenu1F
			// 
			this.mainMenu1F.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
			this.menuItem1,
			this.menuItem5});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
			this.menuItemNewCollection,
			this.menuItemOpenCollection,
			this.menuItemSaveCollection,
			this.menuItemClose});
			this.menuItem1.Text = "File";
			// 
			// menuItemNewCollection
			// 
			this.menuItemNewCollection.Index = 0;
			this.menuItemNewCollection.Text = "New Collection";
			this.menuItemNewCollection.Click += new System.EventHandler(this.menuItemNewCollection_Click);
			// 
			// menuItemOpenCollection
			// 
			this.menuItemOpenCollection.Index = 1;
			this.menuItemOpenCollection.Text = "Open Collection";
			this.menuItemOpenCollection.Click += new System.EventHandler(this.menuItemOpenCollection_Click);
			// 
			// menuItemSaveCollection
			// 
			this.menuItemSaveCollection.Index = 2;
			this.menuItemSaveCollection.Text = "Save Collection";
			this.menuItemSaveCollection.Click += new System.EventHandler(this.menuItemSaveCollection_Click);
			// 
			// menuItemClose
			// 
			this.menuItemClose.Index = 3;
			this.menuItemClose.Text = "Close";
			this.menuItemClose.Click += new System.EventHandler(this.menuItemClose_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 1;
			this.menuItem5.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
			this.menuItemProcess,
			this.menuItemAbort,
			this.menuItem3,
			this.menuItemCheckFiles,
			this.menuItemColorsDistribution});
			this.menuItem5.Text = "Task";
			// 
			// menuItemProcess
			// 
			this.menuItemProcess.Index = 0;
			this.menuItemProcess.Text = "Process Images ";
			this.menuItemProcess.Click += new System.EventHandler(this.menuItemProcess_Click);
			// 
			// menuItemAbort
			// 
			this.menuItemAbort.Index = 1;
			this.menuItemAbort.Text = "Abort ";
			this.menuItemAbort.Click += new System.EventHandler(this.menuItemAbort_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 2;
			this.menuItem3.Text = "-";
			// 
			// menuItemCheckFiles
			// 
			this.menuItemCheckFiles.Index = 3;
			this.menuItemCheckFiles.Text = "Check Collection Files";
			// 
			// menuItemColorsDistribution
			// 
			this.menuItemColorsDistribution.Index = 4;
			this.menuItemColorsDistribution.Text = "View Color\'s Distribution";
			this.menuItemColorsDistribution.Click += new System.EventHandler(this.menuItemColorsDistribution_Click);
			// 
			// statusBar
			// 
			this.statusBar.Anchor = (((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.statusBar.Dock = System.Windows.Forms.DockStyle.None;
			this.statusBar.Location = new System.Drawing.Point(0, 391);
			this.statusBar.Name = "statusBar";
			this.statusBar.Size = new System.Drawing.Size(736, 22);
			this.statusBar.TabIndex = 20;
			// 
			// saveFileDialogImageCollection
			// 
			this.saveFileDialogImageCollection.DefaultExt = "fdb";
			this.saveFileDialogImageCollection.FileName = "ImageDB1";
			this.saveFileDialogImageCollection.Filter = "Image\'s Collection Files|*.fdb";
			// 
			// openFileDialogImageCollection
			// 
			this.openFileDialogImageCollection.DefaultExt = "fdb";
			this.openFileDialogImageCollection.Filter = "Image\'s Collection Files|*.fdb";
			// 
			// groupBoxListOperations
			// 
			this.groupBoxListOperations.Controls.Add(this.checkBoxRecoursive);
			this.groupBoxListOperations.Controls.Add(this.buttonAddDirectory);
			this.groupBoxListOperations.Controls.Add(this.buttonAddFile);
			this.groupBoxListOperations.Controls.Add(this.buttonRemoveFiles);
			this.groupBoxListOperations.Location = new System.Drawing.Point(8, 0);
			this.groupBoxListOperations.Name = "groupBoxListOperations";
			this.groupBoxListOperations.Size = new System.Drawing.Size(272, 112);
			this.groupBoxListOperations.TabIndex = 21;
			this.groupBoxListOperations.TabStop = false;
			// 
			// checkBoxRecoursive
			// 
			this.checkBoxRecoursive.Location = new System.Drawing.Point(112, 48);
			this.checkBoxRecoursive.Name = "checkBoxRecoursive";
			this.checkBoxRecoursive.Size = new System.Drawing.Size(104, 24);
			this.checkBoxRecoursive.TabIndex = 17;
			this.checkBoxRecoursive.Text = "Recursive";
			// 
			// panelTransform
			// 
			this.panelTransform.Location = new System.Drawing.Point(448, 64);
			this.panelTransform.Name = "panelTransform";
			this.panelTransform.Size = new System.Drawing.Size(64, 48);
			this.panelTransform.TabIndex = 22;
			// 
			// panelTransformMean
			// 
			this.panelTransformMean.Location = new System.Drawing.Point(448, 0);
			this.panelTransformMean.Name = "panelTransformMean";
			this.panelTransformMean.Size = new System.Drawing.Size(64, 48);
			this.panelTransformMean.TabIndex = 23;
			// 
			// textBoxRank
			// 
			this.textBoxRank.Location = new System.Drawing.Point(648, 8);
			this.textBoxRank.Name = "textBoxRank";
			this.textBoxRank.Size = new System.Drawing.Size(72, 20);
			this.textBoxRank.TabIndex = 36;
			this.textBoxRank.Text = "16";
			this.textBoxRank.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(568, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(64, 16);
			this.label1.TabIndex = 37;
			this.label1.Text = "CMP Rank";
			// 
			// timer1
			// 
			this.timer1.Enabled = true;
			this.timer1.Interval = 200;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// LocalImageCollectionEditor
			// 
			this.AcceptButton = this.buttonClose;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonClose;
			this.ClientSize = new System.Drawing.Size(736, 413);
			this.Controls.Add(this.textBoxRank);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.panelTransformMean);
			this.Controls.Add(this.panelTransform);
			this.Controls.Add(this.statusBar);
			this.Controls.Add(this.buttonClose);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.listViewFileList);
			this.Controls.Add(this.groupBoxListOperations);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.mainMenu1F;
			this.Name = "LocalImageCollectionEditor";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Image Collection Editor";
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxSelectedImage)).EndInit();
			this.groupBoxListOperations.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		
		private void buttonAddFile_Click(object sender, System.EventArgs e)
		{
			// Form1.ImageFilter replaces the designer filter on each click; every selected file
			// goes through the duplicate check in AddFileToListView.
			openFileDialogImages.Filter = Form1.ImageFilter;
			if(openFileDialogImages.ShowDialog(this) == DialogResult.OK)
				for(int i=0;i<openFileDialogImages.FileNames.GetLength(0);i++)
					AddFileToListView(openFileDialogImages.FileNames[i]);
		}
		/// <summary>
		/// Adds an unprocessed row with the size in whole kilobytes by integer division, e.g. 1500
		/// bytes shows "1", and "?" for the two image columns. A path already listed is skipped
		/// after a linear scan of column 0, so each add costs time in proportion to the row count.
		/// </summary>
		private void AddFileToListView(string filename)
		{
			try
			{
				bool found=false;
				for(int i=0;i<listViewFileList.Items.Count;i++)
				{
					ListViewItem lvi = listViewFileList.Items[i];
					if(lvi.SubItems[0].Text==filename)
					{
						found=true;
						break;
					}
				}
				if(!found)
				{
					ListViewItem lvi = listViewFileList.Items.Add(filename);
					System.IO.FileInfo fi = new System.IO.FileInfo(filename);
					lvi.SubItems.Add((fi.Length/1024).ToString());
					lvi.SubItems.Add("?");
					lvi.SubItems.Add("?");
					lvi.SubItems.Add("No");
					
				}
			}
			catch(Exception ex)
			{
				// The row is added before the file size is read, so if reading the size fails the
				// row stays with the path only.
				System.Windows.Forms.MessageBox.Show("Error adding: "+filename+"\nError message:"+ex.Message);
			}	
		}
		/// <summary>
		/// Adds a row for an entry already in the collection: the size column is "?" and "Yes" in
		/// column 4 marks the row as backed by m_ImagesCollection.
		/// </summary>
		private void AddFileToListView(ImageFileLink fl)
		{
			ListViewItem lvi = listViewFileList.Items.Add(fl.FileName);
			lvi.SubItems.Add("?");
			lvi.SubItems.Add(fl.ImageAspectRatio.ToString());
			lvi.SubItems.Add(fl.ImageSize.ToString());
			lvi.SubItems.Add("Yes");
		}
		private void buttonRemoveFiles_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.ListView.SelectedIndexCollection si = listViewFileList.SelectedIndices;
			// Goes from the highest selected index down so removing a row does not shift the
			// indices still to be removed. "Yes" rows also drop the collection item at the same
			// index, relying on the row order FillImageListView lays out.
			for(int i=si.Count-1;i>=0;i--)
			{
				if(listViewFileList.Items[si[i]].SubItems[4].Text=="Yes") m_ImagesCollection.RemoveAt(si[i]);
				listViewFileList.Items.RemoveAt(si[i]);
			}
		}
	
		private void listViewFileList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(listViewFileList.SelectedItems!= null)
				if(listViewFileList.SelectedItems.Count>0)
				{
					// The image shown before is let go; a file that cannot be read is reported and
					// the entry's colours are still painted.
					Image previous = pictureBoxSelectedImage.Image;
					try
					{
						pictureBoxSelectedImage.Image = Image.FromFile(listViewFileList.SelectedItems[0].Text);
					}
					catch(Exception ex)
					{
						pictureBoxSelectedImage.Image = null;
						System.Windows.Forms.MessageBox.Show("Error opening: "+listViewFileList.SelectedItems[0].Text+"\nError message:"+ex.Message);
					}
					if(previous != null) previous.Dispose();

					if(m_ImagesCollection != null)
					{
						// The row index doubles as the collection index; rows past the
						// collection's end are unprocessed files and get no colour preview.
						int ind = listViewFileList.SelectedIndices[0];
						if(ind < m_ImagesCollection.Count)
						{
							
							ImageLink imgl = (ImageLink)m_ImagesCollection[ind];
							
							//paint the mean
							Graphics gr = Graphics.FromHwnd(panelTransformMean.Handle);
							using(SolidBrush brush = new SolidBrush(imgl.m_info.Mean))
								gr.FillRectangle(brush,0,0,panelTransform.Width,panelTransform.Height);
							gr.Dispose();

							//paint the fractal
							ImageBlockInfoEx ii = (ImageBlockInfoEx)imgl.m_info;
							gr = Graphics.FromHwnd(panelTransform.Handle);
							// The last element of Frequencies is read as a grid of colours. Each
							// cell steps by the panel size divided by the grid dimension, e.g. a 4
							// by 4 grid on the 64 by 48 panel steps 16 pixels across and 12 down.
							Color[,] c = (Color[,])ii.Frequencies[ii.Frequencies.Count-1];

							for(int i=0; i<c.GetLength(0);i++)
								for(int j=0;j < c.GetLength(1); j++)
								{
									int p_y = panelTransform.Width / c.GetLength(0);
									int p_x = panelTransform.Height / c.GetLength(1);
									using(SolidBrush brush = new SolidBrush(c[i,j]))
										gr.FillRectangle(brush,
											i*p_y,
											j*p_x,
											(i+1)*p_y,
											(j+1)*p_x);
								}
							gr.Dispose();
						}
					}
				}
		}

		private void buttonAddDirectory_Click(object sender, System.EventArgs e)
		{
			if(folderBrowserDialogImages.ShowDialog(this) == DialogResult.OK)
			{
				System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(folderBrowserDialogImages.SelectedPath);
				this.SuspendLayout();
				// Hiding the list view while the folder is added keeps each row insert from being
				// drawn on its own.
				listViewFileList.Visible = false;
				AddDirectory(di, checkBoxRecoursive.Checked);
				listViewFileList.Visible = true;
				this.ResumeLayout(false);
			}
		}
		/// <summary>
		/// Each extension is searched in lower and upper case. Where the file system matches
		/// patterns regardless of case, both searches return the same files, and the duplicate
		/// check in AddFileToListView keeps one row each. With recursive set, subfolders are walked
		/// depth first.
		/// </summary>
		private void AddDirectory(System.IO.DirectoryInfo DI, bool recursive)
		{
			System.IO.FileInfo[] FI=null;
			string[] exts = new string[]{"*.jpg","*.jpeg","*.gif","*.bmp","*.tif","*.tiff","*.png"};
			foreach(string s in exts)
			{
				FI = DI.GetFiles(s.ToLower());
				for(int j=0;j<FI.Length;j++)
					AddFileToListView(FI[j].FullName);
				FI = DI.GetFiles(s.ToUpper());
				for(int j=0;j<FI.Length;j++)
					AddFileToListView(FI[j].FullName);
			}
			if(recursive)
			{
				System.IO.DirectoryInfo[] c = DI.GetDirectories();
				for(int j=0;j<c.Length;j++)
					AddDirectory(c[j],recursive);	
			}
		}

		/// <summary>
		/// Drops only the reference, so a list passed to the constructor keeps its items; the list
		/// view is cleared and the title loses the file name.
		/// </summary>
		private void menuItemNewCollection_Click(object sender, System.EventArgs e)
		{
			FileName = "";
			m_ImagesCollection = null;
			FillImageListView(m_ImagesCollection);
		}

		private void menuItemOpenCollection_Click(object sender, System.EventArgs e)
		{
			if(openFileDialogImageCollection.ShowDialog(this) == DialogResult.OK)
			{
				// The result is assigned before the null check, so a failed load also leaves
				// m_ImagesCollection null while the old rows stay on screen.
				m_ImagesCollection = (ArrayList)FileDB.FromFile(openFileDialogImageCollection.FileName);
				
				if(m_ImagesCollection != null)
				{
					FillImageListView(m_ImagesCollection);
					FileName = openFileDialogImageCollection.FileName;
					this.Refresh();
				}
				else
				{
					System.Windows.Forms.MessageBox.Show(this,"Error Opening Image Collection", "Image Mosaic");
				}
			}
		}

		/// <summary>
		/// Saves only when a collection exists. The whole ArrayList is written with
		/// BinaryFormatter, and FileName, and with it the title, changes only after the write
		/// succeeds.
		/// </summary>
		private void menuItemSaveCollection_Click(object sender, System.EventArgs e)
		{
			if(m_ImagesCollection != null)
			{
				saveFileDialogImageCollection.FileName = FileName;
				if(saveFileDialogImageCollection.ShowDialog(this) == DialogResult.OK)
				{
					try
					{
						using(Stream str = File.Open(saveFileDialogImageCollection.FileName, FileMode.Create))
						{
							BinaryFormatter bf = new BinaryFormatter();
							bf.Serialize(str,m_ImagesCollection);
						}
						FileName=saveFileDialogImageCollection.FileName;
					}
					catch(Exception ex)
					{
						System.Windows.Forms.MessageBox.Show(this,"Error saving: "+saveFileDialogImageCollection.FileName+"\nError message:"+ex.Message, "Image Mosaic");
					}
				}
			}
		}

		/// <summary>
		/// Rebuilds the rows from the collection in its order, so row i matches item i afterwards;
		/// unprocessed rows added earlier are dropped by the Clear.
		/// </summary>
		private void FillImageListView(ArrayList l_ImagesCollection)
		{
			listViewFileList.Visible = false;
			listViewFileList.Items.Clear();
			if(l_ImagesCollection != null)
			{
				for(int i=0;i<l_ImagesCollection.Count;i++)
				{
					ImageFileLink ifl = (ImageFileLink)l_ImagesCollection[i];
					AddFileToListView(ifl);
				}
			}
			listViewFileList.Visible = true;
			this.Refresh();
		}

		private void menuItemProcess_Click(object sender, System.EventArgs e)
		{
			// One run at a time: the runs share the static image list.
			if(WorkThread != null && WorkThread.IsAlive) return;
			ts = new ThreadStart(TrasformImages);
			// TryParse sets CollectionRank to 0 when the text is not a whole number; the return
			// keeps that value from reaching a run.
			if(!int.TryParse(textBoxRank.Text, out CollectionRank))
			{
				System.Windows.Forms.MessageBox.Show(this,"CMP Rank must be a whole number", "Image Mosaic");
				return;
			}

			// One slot per row: slots of rows already processed stay null, and only "No" rows pass
			// their path to the worker.
			ImagesList = new string[listViewFileList.Items.Count];
			for(int i=0;i<listViewFileList.Items.Count;i++)
				if(listViewFileList.Items[i].SubItems[4].Text=="No") ImagesList[i]=listViewFileList.Items[i].Text;
			//call back
			ImageLink.WorkStep = new EventHandler(TrasformImagesProgressCallBack);
			// The add and remove buttons stay disabled until the timer rebuilds the list or Abort
			// runs, so rows cannot change during a run.
			groupBoxListOperations.Enabled = false;
			EndProcessing = new EventHandler(EndProcessingCallback);
			WorkThread = new Thread(ts);
			WorkThread.IsBackground = true;
			WorkThread.Start();
		}
		/// <summary>
		/// Runs on the worker thread: builds entries for ImagesList with the rank, then hands the
		/// new ArrayList to EndProcessing with a null sender.
		/// </summary>
		static private void TrasformImages()
		{
			ArrayList p_ImagesCollection = ImageFileLink.FromFileList(ImagesList,CollectionRank);
			//call back
			EndProcessing.Invoke(null,new PMEventArgs("",p_ImagesCollection));
		}
		/// <summary>
		/// The first message is stored without a lock because a null status has nothing to lock on;
		/// later ones are written under a lock on the current string, which timer1_Tick also takes.
		/// </summary>
		private void TrasformImagesProgressCallBack(object sender, System.EventArgs e)
		{
			PMEventArgs pme = (PMEventArgs)(object)e;
			if(status == null)
				status = pme.Message;
			else
			{
				lock(status)
				{
					status = pme.Message;
				}
			}
		}
		private void EndProcessingCallback(object sender, System.EventArgs e)
		{
			// Called on the worker thread; the collection is changed on the UI thread only.
			if(InvokeRequired)
			{
				// EndProcessing points back to this method, so the call resumes here on the UI
				// thread.
				BeginInvoke(EndProcessing, new object[]{sender, e});
				return;
			}
			PMEventArgs pme = (PMEventArgs)(object)e;
			// New entries go after the existing ones, keeping earlier indices valid for the list
			// view; the summary, e.g. "3 Images Processed" and "10 Images in the collection",
			// appears on the next tick.
			if(m_ImagesCollection == null) m_ImagesCollection =(ArrayList)pme.Data;
			else m_ImagesCollection.AddRange((ArrayList)pme.Data);
			refresh_list = true;
			status = ((ArrayList)pme.Data).Count+ " Images Processed \n"+m_ImagesCollection.Count+" Images in the collection";
		}	

		private void menuItemClose_Click(object sender, System.EventArgs e)
		{
			Abort();
			Close();
		}

		private void menuItemAbort_Click(object sender, System.EventArgs e)
		{
			Abort();
		}
		/// <summary>
		/// A run stopped before EndProcessing delivers nothing; the buttons are re-enabled and the
		/// status cleared even when no run was started.
		/// </summary>
		private void Abort()
		{
			if(WorkThread != null)WorkThread.Abort();
			groupBoxListOperations.Enabled=true;
			status = "";
		}

		private void menuItemColorsDistribution_Click(object sender, System.EventArgs e)
		{
			if(m_ImagesCollection == null || m_ImagesCollection.Count == 0)
			{
				System.Windows.Forms.MessageBox.Show(this,"The collection has no processed images", "Image Mosaic");
				return;
			}
			// Finds the range of each CIELab mean component across the collection, e.g. means of
			// 20 and 70 give Min=20 Max=70; starting from MaxValue and MinValue lets the first
			// entry set both bounds.
			double[] ColMin = new double[3];
			double[] ColMax = new double[3];
			for(int col=0;col<3;col++)
			{
				ColMin[col] = Double.MaxValue;
				ColMax[col] = Double.MinValue;
			}
			foreach(ImageLink imgl in m_ImagesCollection)
			{
				float[] cie = imgl.m_info.CIELabMean;
				for(int col=0;col<3;col++)
				{
					ColMin[col] = Math.Min(ColMin[col], cie[col]);
					ColMax[col] = Math.Max(ColMax[col], cie[col]);
				}
			}
			string str = "";
			for(int col=0;col<3;col++)
				str += " Component"+col+" Min="+ColMin[col]+" Max="+ColMax[col];
			System.Windows.Forms.MessageBox.Show(this,"CIELAB Compnents:"+str, "Image Mosaic");
		}

		private void buttonClose_Click(object sender, System.EventArgs e)
		{
			Abort();
			Close();
		}

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			if(status!= null)
				lock(status) 	if(status!= null)	statusBar.Text = status;
			// Applies a finished run once per refresh_list: the list is rebuilt from the
			// collection and the operation buttons re-enabled.
			if(refresh_list && !refreshing)
			{
				refreshing = true;
				FillImageListView(m_ImagesCollection);
				groupBoxListOperations.Enabled=true;
				refresh_list = false;
				refreshing = false;
			}
		}
	}
}
