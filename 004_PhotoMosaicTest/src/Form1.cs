/*
 * Builds a photo mosaic from a source picture and the images listed in collection files, using the
 * static PMWorkClass for setup, matching, rendering and saving. For a single run, the form reads
 * the tile size and matching options on the UI thread and then runs the matching on a background
 * thread. A 500 ms timer polls PMWorkClass to move the progress bar. When the work is reported
 * finished, the timer copies the output image, timings and statistics into the form. A folder of
 * pictures can instead be processed one after another on the UI thread, each result saved beside
 * its source under a "_" name. The collection set and last source path are read from an XML
 * settings file at start and written back on Dispose.
 */
namespace PhotoMosaicTest
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Threading;
	using System.Diagnostics;
	using ImagesHandler;
	using IMHeuristics;
	using System.Security.Cryptography;
	using System.IO;


	/// <summary>
	/// Summary description for Form1.
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox textImageFile;
		private System.Windows.Forms.Button Match;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox textBoxScale;
		private System.Windows.Forms.CheckBox chekBoxAssociative;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox textBox_bly;
		private System.Windows.Forms.TextBox textBox_blx;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textBoxRank;
		private System.Windows.Forms.TextBox textBoxDifference;
		private System.Windows.Forms.TextBox textBoxRTime;
		private System.Windows.Forms.TextBox textBoxSTime;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.CheckBox checkBoxCIELab;
		private System.Windows.Forms.MainMenu mainMenuPM;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ProgressBar progressBarWork;
		private System.Windows.Forms.Button buttonAbort;
		private System.Threading.Thread WorkThread;
		private System.Threading.ThreadStart ts;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.TextBox textBoxPTime;
		private System.Windows.Forms.StatusBar statusBar1;
		private System.Windows.Forms.CheckBox checkBoxViewTiling;
        /// <summary>
        /// Shared settings object. It is read in the constructor and saved in Dispose, so the
        /// constructor always leaves it non-null.
        /// </summary>
        public static ImSettings AppSettings;
		/// <summary>
		/// Collection files in use, kept as ImageFileDBInfo records in LocalCollections. Dispose
		/// stores it into AppSettings so the next start reloads the same files.
		/// </summary>
		public static ImagesHandler.ImageCollectionsSettings m_Collections;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.TextBox textBoxMinTileDistance;
		private System.Windows.Forms.TabControl tabControlImages;
		private System.Windows.Forms.TabPage tabPageSource;
		private System.Windows.Forms.TabPage tabPageOutput;
		private System.Windows.Forms.TabPage tabPageSettings;
		private System.Windows.Forms.TabPage tabPageStatistics;
		/// <summary>
		/// Image entries from all loaded collection files appended into one list. It is handed to
		/// PMWorkClass.SetUp, and Match_Click refuses to start when it is null or empty.
		/// </summary>
		private ArrayList m_ImagesInfo=null;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItemExit;
		private System.Windows.Forms.MenuItem menuItemSourceImage;
		private System.Windows.Forms.OpenFileDialog openFileDialogImagesCollection;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.MenuItem menuItemImagesCollection;
		private System.Windows.Forms.TabPage tabPageImageCollections;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Button buttonAddCollection;
		private System.Windows.Forms.Button buttonRemoveCollection;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem menuItem8;
		private System.Windows.Forms.GroupBox groupBoxWeb;
		private System.Windows.Forms.ColumnHeader columnHeaderFileName;
		private System.Windows.Forms.ColumnHeader columnHeaderImages;
		private System.Windows.Forms.ListView listViewLocalCollection;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.MenuItem menuItemSaveOutputImage;
		private System.Windows.Forms.Button buttonSaveOutputImage;
		private System.Windows.Forms.SaveFileDialog saveFileDialogImage;
		private CustomControls.TiledUserPictureBox tiledUserPictureBoxOriginal;
		private CustomControls.TiledUserPictureBox tiledUserPictureBoxTransform;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.TextBox textBoxColorCorrection;
		private System.Windows.Forms.ComboBox comboBoxTileUsage;
		/// <summary>
		/// Tile grid shared by the size text boxes, the source preview overlay and
		/// p_Param.SourceBlockSize. GetTiling only replaces its m_Size.
		/// </summary>
		RectangularTiling m_Tiling;
		private System.Windows.Forms.TabPage tabPageSequences;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialogSequence;
		private System.Windows.Forms.Button buttonSequenceDirectory;
		private System.Windows.Forms.Button buttonProcessSequence;
		private System.Windows.Forms.TextBox textBoxSequenceFolder;
		private System.Windows.Forms.NumericUpDown numericUpDownJpgQuality;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.TextBox textBoxWilcard;
		private System.Windows.Forms.TextBox textBoxInfo;
		private System.Windows.Forms.TextBox textBoxStatistics;
		private System.Windows.Forms.Button buttonMosaicInfo;
		private System.Windows.Forms.CheckBox checkBoxImageDifference;
		private System.Windows.Forms.CheckBox checkBoxAutoHeight;
		/// <summary>
		/// Written on the UI thread by GetUISettings and read on the worker thread in
		/// StartMosaicAlgorithm, hence volatile.
		/// </summary>
		volatile AlgorithmParameters p_Param;
		/// <summary>
		/// Reloaded from disk for every run and shown in the source preview. PMWorkClass receives a
		/// clone, so the preview and the matcher do not hold the same Bitmap object.
		/// </summary>
		Bitmap SourceImage; 
		public Form1()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			m_Collections=new ImageCollectionsSettings();
			m_ImagesInfo=new ArrayList();
			// Index 1 selects "Use Tile Distance". GetUISettings casts the selected index straight
			// to EDbImageUsage, so the item order is what maps to the enum values.
			comboBoxTileUsage.SelectedIndex=1;
			// The path comes from the current working directory, not from the executable's folder.
			string strfilename=Directory.GetCurrentDirectory()+Path.DirectorySeparatorChar+"IMPersonalSettings.xml";

            // A null result means no usable settings file; the else branch then starts from a
            // fresh ImSettings.
            AppSettings = ImSettings.ReadSettings(strfilename);	
            if (AppSettings != null)
            {
                try
                {
                    if (AppSettings.LastCollectionSet != null)
                    {
                        m_Collections = AppSettings.LastCollectionSet;
                        // Every file in the saved collection set is loaded again. A null result
                        // becomes an empty list, so Process asks for a collection instead of
                        // failing.
                        m_ImagesInfo = m_Collections.LoadCollections();
                        if (m_ImagesInfo == null)
                            m_ImagesInfo = new ArrayList();
                        UpdateCollectionsList();
                    }
                    if (AppSettings.LastSourceImage != null)
                        textImageFile.Text = AppSettings.LastSourceImage;
                }
                catch (Exception)
                {
                    // After a failure the file list is emptied, so an empty set is what Dispose
                    // saves on exit.
                    MessageBox.Show("Error loading settings context!");
                    m_Collections.LocalCollections.Clear();
                }
            }
            else
                AppSettings = new ImSettings();
            // Set after the read on both paths, so Dispose writes back to the same file it read
            // from.
            AppSettings.AppDir = Directory.GetCurrentDirectory();
            AppSettings.SettingsFileName = strfilename;
            // One ThreadStart serves every run; Match_Click wraps it in a new Thread each time.
            ts = new ThreadStart(StartMosaicAlgorithm);
			m_Tiling=new RectangularTiling(1,1);
			StatusIdle();
			// Written with the current culture's ToString and read back by double.Parse in the
			// same culture, so the decimal separator matches.
			textBoxColorCorrection.Text=0.4.ToString();
            Text = "IMosaic (linux version)";
        }
		/// <summary>
		/// Shared open-dialog filter: the first entry lists the image extensions, the second allows
		/// any file.
		/// </summary>
		public static string ImageFilter="Image Files(*.bmp;*.jpg;*.gif;*.tif;*.png)|*.bmp;*.jpg;*.jpeg;*.gif;*.tif;*.tiff;*.png|All files (*.*)|*.*";
		/// <summary>
		/// Runs on the worker thread. With the "Allow an image be used only once" option a MosaicH
		/// heuristic built on PMWorkClass.DB is passed to the matcher; other options use the default
		/// matching.
		/// </summary>
		private void StartMosaicAlgorithm()
		{
			try
			{
				// p_Param is assigned by GetUISettings before the thread is started, so this read
				// sees the current run's settings.
				if(p_Param.db_images_usage==EDbImageUsage.AllowOnlyOnce)
					PMWorkClass.DoMatching(new MosaicH(PMWorkClass.DB));
				else
					PMWorkClass.DoMatching();
			}
			catch(Exception excp)
			{
				// An exception ends the worker here. The timer then sees the thread is no longer
				// alive and completes the run only if PMWorkClass.WorkIsFinished is set.
				System.Windows.Forms.MessageBox.Show("the Mosaic algortihm cannot terminate: "+excp.Message);
			}
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			// Runs on every Dispose call, whether disposing is true or false, storing the current
			// collections before saving.
			AppSettings.LastCollectionSet=m_Collections;
            AppSettings.SaveSettings(AppSettings.SettingsFileName);
			base.Dispose(disposing);
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.textImageFile = new System.Windows.Forms.TextBox();
            this.Match = new System.Windows.Forms.Button();
            this.textBoxScale = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.buttonSaveOutputImage = new System.Windows.Forms.Button();
            this.chekBoxAssociative = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.textBox_bly = new System.Windows.Forms.TextBox();
            this.textBox_blx = new System.Windows.Forms.TextBox();
            this.textBoxDifference = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxRank = new System.Windows.Forms.TextBox();
            this.textBoxRTime = new System.Windows.Forms.TextBox();
            this.textBoxSTime = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.checkBoxCIELab = new System.Windows.Forms.CheckBox();
            this.mainMenuPM = new System.Windows.Forms.MainMenu(this.components);
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItemSourceImage = new System.Windows.Forms.MenuItem();
            this.menuItem8 = new System.Windows.Forms.MenuItem();
            this.menuItemSaveOutputImage = new System.Windows.Forms.MenuItem();
            this.menuItem6 = new System.Windows.Forms.MenuItem();
            this.menuItemExit = new System.Windows.Forms.MenuItem();
            this.menuItem5 = new System.Windows.Forms.MenuItem();
            this.menuItemImagesCollection = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.progressBarWork = new System.Windows.Forms.ProgressBar();
            this.buttonAbort = new System.Windows.Forms.Button();
            this.label8 = new System.Windows.Forms.Label();
            this.textBoxPTime = new System.Windows.Forms.TextBox();
            this.statusBar1 = new System.Windows.Forms.StatusBar();
            this.checkBoxViewTiling = new System.Windows.Forms.CheckBox();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.label9 = new System.Windows.Forms.Label();
            this.textBoxMinTileDistance = new System.Windows.Forms.TextBox();
            this.tabControlImages = new System.Windows.Forms.TabControl();
            this.tabPageSource = new System.Windows.Forms.TabPage();
            this.tiledUserPictureBoxOriginal = new CustomControls.TiledUserPictureBox();
            this.tabPageSettings = new System.Windows.Forms.TabPage();
            this.buttonMosaicInfo = new System.Windows.Forms.Button();
            this.textBoxInfo = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.checkBoxAutoHeight = new System.Windows.Forms.CheckBox();
            this.label13 = new System.Windows.Forms.Label();
            this.numericUpDownJpgQuality = new System.Windows.Forms.NumericUpDown();
            this.comboBoxTileUsage = new System.Windows.Forms.ComboBox();
            this.label11 = new System.Windows.Forms.Label();
            this.textBoxColorCorrection = new System.Windows.Forms.TextBox();
            this.tabPageImageCollections = new System.Windows.Forms.TabPage();
            this.groupBoxWeb = new System.Windows.Forms.GroupBox();
            this.label10 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.listViewLocalCollection = new System.Windows.Forms.ListView();
            this.columnHeaderFileName = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderImages = new System.Windows.Forms.ColumnHeader();
            this.buttonAddCollection = new System.Windows.Forms.Button();
            this.buttonRemoveCollection = new System.Windows.Forms.Button();
            this.tabPageOutput = new System.Windows.Forms.TabPage();
            this.tiledUserPictureBoxTransform = new CustomControls.TiledUserPictureBox();
            this.tabPageStatistics = new System.Windows.Forms.TabPage();
            this.checkBoxImageDifference = new System.Windows.Forms.CheckBox();
            this.textBoxStatistics = new System.Windows.Forms.TextBox();
            this.tabPageSequences = new System.Windows.Forms.TabPage();
            this.textBoxWilcard = new System.Windows.Forms.TextBox();
            this.textBoxSequenceFolder = new System.Windows.Forms.TextBox();
            this.buttonProcessSequence = new System.Windows.Forms.Button();
            this.buttonSequenceDirectory = new System.Windows.Forms.Button();
            this.openFileDialogImagesCollection = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialogImage = new System.Windows.Forms.SaveFileDialog();
            this.folderBrowserDialogSequence = new System.Windows.Forms.FolderBrowserDialog();
            this.tabControlImages.SuspendLayout();
            this.tabPageSource.SuspendLayout();
            this.tabPageSettings.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownJpgQuality)).BeginInit();
            this.tabPageImageCollections.SuspendLayout();
            this.groupBoxWeb.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.tabPageOutput.SuspendLayout();
            this.tabPageStatistics.SuspendLayout();
            this.tabPageSequences.SuspendLayout();
            this.SuspendLayout();
            // 
            // textImageFile
            // 
            this.textImageFile.Location = new System.Drawing.Point(8, 8);
            this.textImageFile.Name = "textImageFile";
            this.textImageFile.ReadOnly = true;
            this.textImageFile.Size = new System.Drawing.Size(264, 20);
            this.textImageFile.TabIndex = 0;
            this.textImageFile.Text = "C:\\images\\foto_home.jpg";
            // 
            // Match
            // 
            this.Match.Location = new System.Drawing.Point(8, 0);
            this.Match.Name = "Match";
            this.Match.Size = new System.Drawing.Size(64, 23);
            this.Match.TabIndex = 8;
            this.Match.Text = "Process";
            this.Match.Click += new System.EventHandler(this.Match_Click);
            // 
            // textBoxScale
            // 
            this.textBoxScale.Location = new System.Drawing.Point(152, 120);
            this.textBoxScale.Name = "textBoxScale";
            this.textBoxScale.Size = new System.Drawing.Size(72, 20);
            this.textBoxScale.TabIndex = 16;
            this.textBoxScale.Text = "1";
            this.textBoxScale.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(16, 120);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(72, 16);
            this.label4.TabIndex = 17;
            this.label4.Text = "Output scale";
            // 
            // buttonSaveOutputImage
            // 
            this.buttonSaveOutputImage.Location = new System.Drawing.Point(8, 8);
            this.buttonSaveOutputImage.Name = "buttonSaveOutputImage";
            this.buttonSaveOutputImage.Size = new System.Drawing.Size(88, 23);
            this.buttonSaveOutputImage.TabIndex = 18;
            this.buttonSaveOutputImage.Text = "Save output";
            this.buttonSaveOutputImage.Click += new System.EventHandler(this.buttonSaveOutputImage_Click);
            // 
            // chekBoxAssociative
            // 
            this.chekBoxAssociative.Location = new System.Drawing.Point(16, 16);
            this.chekBoxAssociative.Name = "chekBoxAssociative";
            this.chekBoxAssociative.Size = new System.Drawing.Size(152, 16);
            this.chekBoxAssociative.TabIndex = 23;
            this.chekBoxAssociative.Text = "Use Associative memory";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(16, 96);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(72, 16);
            this.label3.TabIndex = 32;
            this.label3.Text = "block height";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(16, 72);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(72, 16);
            this.label2.TabIndex = 31;
            this.label2.Text = "block width";
            // 
            // textBox_bly
            // 
            this.textBox_bly.Location = new System.Drawing.Point(152, 96);
            this.textBox_bly.Name = "textBox_bly";
            this.textBox_bly.Size = new System.Drawing.Size(72, 20);
            this.textBox_bly.TabIndex = 30;
            this.textBox_bly.Text = "32";
            this.textBox_bly.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBox_bly.TextChanged += new System.EventHandler(this.textBox_bly_TextChanged);
            // 
            // textBox_blx
            // 
            this.textBox_blx.Location = new System.Drawing.Point(152, 72);
            this.textBox_blx.Name = "textBox_blx";
            this.textBox_blx.Size = new System.Drawing.Size(72, 20);
            this.textBox_blx.TabIndex = 29;
            this.textBox_blx.Text = "32";
            this.textBox_blx.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBox_blx.TextChanged += new System.EventHandler(this.textBox_blx_TextChanged);
            // 
            // textBoxDifference
            // 
            this.textBoxDifference.Location = new System.Drawing.Point(128, 80);
            this.textBoxDifference.Name = "textBoxDifference";
            this.textBoxDifference.ReadOnly = true;
            this.textBoxDifference.Size = new System.Drawing.Size(88, 20);
            this.textBoxDifference.TabIndex = 33;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(304, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(64, 16);
            this.label1.TabIndex = 35;
            this.label1.Text = "Cmp Rank";
            // 
            // textBoxRank
            // 
            this.textBoxRank.Location = new System.Drawing.Point(392, 16);
            this.textBoxRank.Name = "textBoxRank";
            this.textBoxRank.Size = new System.Drawing.Size(72, 20);
            this.textBoxRank.TabIndex = 34;
            this.textBoxRank.Text = "16";
            this.textBoxRank.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textBoxRTime
            // 
            this.textBoxRTime.Location = new System.Drawing.Point(128, 56);
            this.textBoxRTime.Name = "textBoxRTime";
            this.textBoxRTime.ReadOnly = true;
            this.textBoxRTime.Size = new System.Drawing.Size(88, 20);
            this.textBoxRTime.TabIndex = 36;
            // 
            // textBoxSTime
            // 
            this.textBoxSTime.Location = new System.Drawing.Point(128, 32);
            this.textBoxSTime.Name = "textBoxSTime";
            this.textBoxSTime.ReadOnly = true;
            this.textBoxSTime.Size = new System.Drawing.Size(88, 20);
            this.textBoxSTime.TabIndex = 34;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(8, 32);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(100, 16);
            this.label5.TabIndex = 37;
            this.label5.Text = "Search Time";
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(8, 56);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(100, 16);
            this.label6.TabIndex = 38;
            this.label6.Text = "Rendering Time";
            // 
            // checkBoxCIELab
            // 
            this.checkBoxCIELab.Checked = true;
            this.checkBoxCIELab.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxCIELab.Location = new System.Drawing.Point(16, 40);
            this.checkBoxCIELab.Name = "checkBoxCIELab";
            this.checkBoxCIELab.Size = new System.Drawing.Size(152, 16);
            this.checkBoxCIELab.TabIndex = 41;
            this.checkBoxCIELab.Text = "Use CIELab Metrics";
            // 
            // mainMenuPM
            // 
            this.mainMenuPM.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem1,
            this.menuItem5,
            this.menuItem2});
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 0;
            this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemSourceImage,
            this.menuItem8,
            this.menuItemSaveOutputImage,
            this.menuItem6,
            this.menuItemExit});
            this.menuItem1.Shortcut = System.Windows.Forms.Shortcut.CtrlF;
            this.menuItem1.Text = "File";
            // 
            // menuItemSourceImage
            // 
            this.menuItemSourceImage.Index = 0;
            this.menuItemSourceImage.Text = "Open Source Image";
            this.menuItemSourceImage.Click += new System.EventHandler(this.menuItemSourceImage_Click);
            // 
            // menuItem8
            // 
            this.menuItem8.Index = 1;
            this.menuItem8.Text = "-";
            // 
            // menuItemSaveOutputImage
            // 
            this.menuItemSaveOutputImage.Index = 2;
            this.menuItemSaveOutputImage.Text = "Save Output Image";
            this.menuItemSaveOutputImage.Click += new System.EventHandler(this.menuItemSaveOutputImage_Click);
            // 
            // menuItem6
            // 
            this.menuItem6.Index = 3;
            this.menuItem6.Text = "-";
            // 
            // menuItemExit
            // 
            this.menuItemExit.Index = 4;
            this.menuItemExit.Text = "Exit";
            this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);
            // 
            // menuItem5
            // 
            this.menuItem5.Index = 1;
            this.menuItem5.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemImagesCollection});
            this.menuItem5.Text = "Edit";
            // 
            // menuItemImagesCollection
            // 
            this.menuItemImagesCollection.Index = 0;
            this.menuItemImagesCollection.Text = "Images Collection";
            this.menuItemImagesCollection.Click += new System.EventHandler(this.menuItemImagesCollection_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 2;
            this.menuItem2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem4});
            this.menuItem2.Text = "Help";
            // 
            // menuItem4
            // 
            this.menuItem4.Index = 0;
            this.menuItem4.Text = "About IMosaic";
            this.menuItem4.Click += new System.EventHandler(this.menuItem4_Click);
            // 
            // progressBarWork
            // 
            this.progressBarWork.Location = new System.Drawing.Point(160, 0);
            this.progressBarWork.Name = "progressBarWork";
            this.progressBarWork.Size = new System.Drawing.Size(200, 23);
            this.progressBarWork.Step = 1;
            this.progressBarWork.TabIndex = 42;
            // 
            // buttonAbort
            // 
            this.buttonAbort.Location = new System.Drawing.Point(80, 0);
            this.buttonAbort.Name = "buttonAbort";
            this.buttonAbort.Size = new System.Drawing.Size(75, 23);
            this.buttonAbort.TabIndex = 43;
            this.buttonAbort.Text = "Abort";
            this.buttonAbort.Click += new System.EventHandler(this.buttonAbort_Click);
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(8, 8);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(100, 16);
            this.label8.TabIndex = 45;
            this.label8.Text = "Preprocess Time";
            // 
            // textBoxPTime
            // 
            this.textBoxPTime.Location = new System.Drawing.Point(128, 8);
            this.textBoxPTime.Name = "textBoxPTime";
            this.textBoxPTime.ReadOnly = true;
            this.textBoxPTime.Size = new System.Drawing.Size(88, 20);
            this.textBoxPTime.TabIndex = 44;
            // 
            // statusBar1
            // 
            this.statusBar1.Location = new System.Drawing.Point(0, 366);
            this.statusBar1.Name = "statusBar1";
            this.statusBar1.Size = new System.Drawing.Size(483, 22);
            this.statusBar1.TabIndex = 46;
            // 
            // checkBoxViewTiling
            // 
            this.checkBoxViewTiling.Checked = true;
            this.checkBoxViewTiling.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxViewTiling.Location = new System.Drawing.Point(288, 8);
            this.checkBoxViewTiling.Name = "checkBoxViewTiling";
            this.checkBoxViewTiling.Size = new System.Drawing.Size(168, 16);
            this.checkBoxViewTiling.TabIndex = 48;
            this.checkBoxViewTiling.Text = "View Tiling over the Image";
            this.checkBoxViewTiling.CheckedChanged += new System.EventHandler(this.checkBoxViewTiling_CheckedChanged);
            // 
            // timer1
            // 
            this.timer1.Interval = 500;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(288, 64);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(96, 16);
            this.label9.TabIndex = 51;
            this.label9.Text = "min tile distance";
            // 
            // textBoxMinTileDistance
            // 
            this.textBoxMinTileDistance.Location = new System.Drawing.Point(392, 64);
            this.textBoxMinTileDistance.Name = "textBoxMinTileDistance";
            this.textBoxMinTileDistance.Size = new System.Drawing.Size(72, 20);
            this.textBoxMinTileDistance.TabIndex = 50;
            this.textBoxMinTileDistance.Text = "3";
            this.textBoxMinTileDistance.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // tabControlImages
            // 
            this.tabControlImages.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControlImages.Controls.Add(this.tabPageSource);
            this.tabControlImages.Controls.Add(this.tabPageSettings);
            this.tabControlImages.Controls.Add(this.tabPageImageCollections);
            this.tabControlImages.Controls.Add(this.tabPageOutput);
            this.tabControlImages.Controls.Add(this.tabPageStatistics);
            this.tabControlImages.Controls.Add(this.tabPageSequences);
            this.tabControlImages.Location = new System.Drawing.Point(0, 32);
            this.tabControlImages.Name = "tabControlImages";
            this.tabControlImages.SelectedIndex = 0;
            this.tabControlImages.Size = new System.Drawing.Size(483, 328);
            this.tabControlImages.TabIndex = 52;
            // 
            // tabPageSource
            // 
            this.tabPageSource.Controls.Add(this.tiledUserPictureBoxOriginal);
            this.tabPageSource.Controls.Add(this.textImageFile);
            this.tabPageSource.Controls.Add(this.checkBoxViewTiling);
            this.tabPageSource.Location = new System.Drawing.Point(4, 22);
            this.tabPageSource.Name = "tabPageSource";
            this.tabPageSource.Size = new System.Drawing.Size(475, 302);
            this.tabPageSource.TabIndex = 0;
            this.tabPageSource.Text = "Source";
            // 
            // tiledUserPictureBoxOriginal
            // 
            this.tiledUserPictureBoxOriginal.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tiledUserPictureBoxOriginal.Image = null;
            this.tiledUserPictureBoxOriginal.Location = new System.Drawing.Point(0, 40);
            this.tiledUserPictureBoxOriginal.Name = "tiledUserPictureBoxOriginal";
            this.tiledUserPictureBoxOriginal.NotImageColor = System.Drawing.Color.Black;
            this.tiledUserPictureBoxOriginal.OffsetX = 0;
            this.tiledUserPictureBoxOriginal.OffsetY = 0;
            this.tiledUserPictureBoxOriginal.Size = new System.Drawing.Size(475, 259);
            this.tiledUserPictureBoxOriginal.TabIndex = 49;
            this.tiledUserPictureBoxOriginal.TabStop = false;
            this.tiledUserPictureBoxOriginal.Tiling = null;
            // 
            // tabPageSettings
            // 
            this.tabPageSettings.Controls.Add(this.buttonMosaicInfo);
            this.tabPageSettings.Controls.Add(this.textBoxInfo);
            this.tabPageSettings.Controls.Add(this.chekBoxAssociative);
            this.tabPageSettings.Controls.Add(this.checkBoxCIELab);
            this.tabPageSettings.Controls.Add(this.label4);
            this.tabPageSettings.Controls.Add(this.label3);
            this.tabPageSettings.Controls.Add(this.label2);
            this.tabPageSettings.Controls.Add(this.textBox_bly);
            this.tabPageSettings.Controls.Add(this.textBox_blx);
            this.tabPageSettings.Controls.Add(this.textBoxScale);
            this.tabPageSettings.Controls.Add(this.groupBox1);
            this.tabPageSettings.Location = new System.Drawing.Point(4, 22);
            this.tabPageSettings.Name = "tabPageSettings";
            this.tabPageSettings.Size = new System.Drawing.Size(475, 302);
            this.tabPageSettings.TabIndex = 2;
            this.tabPageSettings.Text = "Settings";
            // 
            // buttonMosaicInfo
            // 
            this.buttonMosaicInfo.Location = new System.Drawing.Point(8, 208);
            this.buttonMosaicInfo.Name = "buttonMosaicInfo";
            this.buttonMosaicInfo.Size = new System.Drawing.Size(144, 23);
            this.buttonMosaicInfo.TabIndex = 54;
            this.buttonMosaicInfo.Text = "Update Mosaic Info";
            this.buttonMosaicInfo.Click += new System.EventHandler(this.buttonMosaicInfo_Click);
            // 
            // textBoxInfo
            // 
            this.textBoxInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxInfo.Location = new System.Drawing.Point(0, 232);
            this.textBoxInfo.Multiline = true;
            this.textBoxInfo.Name = "textBoxInfo";
            this.textBoxInfo.ReadOnly = true;
            this.textBoxInfo.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxInfo.Size = new System.Drawing.Size(467, 64);
            this.textBoxInfo.TabIndex = 53;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.checkBoxAutoHeight);
            this.groupBox1.Controls.Add(this.label13);
            this.groupBox1.Controls.Add(this.numericUpDownJpgQuality);
            this.groupBox1.Controls.Add(this.comboBoxTileUsage);
            this.groupBox1.Controls.Add(this.label11);
            this.groupBox1.Controls.Add(this.textBoxColorCorrection);
            this.groupBox1.Controls.Add(this.textBoxRank);
            this.groupBox1.Controls.Add(this.textBoxMinTileDistance);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(472, 200);
            this.groupBox1.TabIndex = 52;
            this.groupBox1.TabStop = false;
            // 
            // checkBoxAutoHeight
            // 
            this.checkBoxAutoHeight.Location = new System.Drawing.Point(88, 96);
            this.checkBoxAutoHeight.Name = "checkBoxAutoHeight";
            this.checkBoxAutoHeight.Size = new System.Drawing.Size(56, 16);
            this.checkBoxAutoHeight.TabIndex = 41;
            this.checkBoxAutoHeight.Text = "(Auto)";
            this.checkBoxAutoHeight.CheckedChanged += new System.EventHandler(this.checkBoxAutoHeight_CheckedChanged);
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(16, 176);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(120, 16);
            this.label13.TabIndex = 40;
            this.label13.Text = "Quality (if jpg image)";
            // 
            // numericUpDownJpgQuality
            // 
            this.numericUpDownJpgQuality.Location = new System.Drawing.Point(152, 176);
            this.numericUpDownJpgQuality.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownJpgQuality.Name = "numericUpDownJpgQuality";
            this.numericUpDownJpgQuality.Size = new System.Drawing.Size(72, 20);
            this.numericUpDownJpgQuality.TabIndex = 39;
            this.numericUpDownJpgQuality.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            // 
            // comboBoxTileUsage
            // 
            this.comboBoxTileUsage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTileUsage.Items.AddRange(new object[] {
            "No Restriction on image usage",
            "Use Tile Distance",
            "Allow an image be used only once"});
            this.comboBoxTileUsage.Location = new System.Drawing.Point(288, 40);
            this.comboBoxTileUsage.Name = "comboBoxTileUsage";
            this.comboBoxTileUsage.Size = new System.Drawing.Size(176, 21);
            this.comboBoxTileUsage.TabIndex = 38;
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(16, 144);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(128, 16);
            this.label11.TabIndex = 36;
            this.label11.Text = "Color Correction (0 to 1)";
            // 
            // textBoxColorCorrection
            // 
            this.textBoxColorCorrection.Location = new System.Drawing.Point(152, 144);
            this.textBoxColorCorrection.Name = "textBoxColorCorrection";
            this.textBoxColorCorrection.Size = new System.Drawing.Size(72, 20);
            this.textBoxColorCorrection.TabIndex = 35;
            this.textBoxColorCorrection.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // tabPageImageCollections
            // 
            this.tabPageImageCollections.Controls.Add(this.groupBoxWeb);
            this.tabPageImageCollections.Controls.Add(this.groupBox2);
            this.tabPageImageCollections.Location = new System.Drawing.Point(4, 22);
            this.tabPageImageCollections.Name = "tabPageImageCollections";
            this.tabPageImageCollections.Size = new System.Drawing.Size(475, 302);
            this.tabPageImageCollections.TabIndex = 4;
            this.tabPageImageCollections.Text = "Image\'s Collections";
            // 
            // groupBoxWeb
            // 
            this.groupBoxWeb.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxWeb.Controls.Add(this.label10);
            this.groupBoxWeb.Controls.Add(this.textBox1);
            this.groupBoxWeb.Location = new System.Drawing.Point(8, 200);
            this.groupBoxWeb.Name = "groupBoxWeb";
            this.groupBoxWeb.Size = new System.Drawing.Size(459, 96);
            this.groupBoxWeb.TabIndex = 2;
            this.groupBoxWeb.TabStop = false;
            this.groupBoxWeb.Text = "Web Query";
            // 
            // label10
            // 
            this.label10.Enabled = false;
            this.label10.Location = new System.Drawing.Point(16, 32);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(100, 16);
            this.label10.TabIndex = 1;
            this.label10.Text = "keywords";
            // 
            // textBox1
            // 
            this.textBox1.Enabled = false;
            this.textBox1.Location = new System.Drawing.Point(128, 32);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(312, 20);
            this.textBox1.TabIndex = 0;
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.listViewLocalCollection);
            this.groupBox2.Controls.Add(this.buttonAddCollection);
            this.groupBox2.Controls.Add(this.buttonRemoveCollection);
            this.groupBox2.Location = new System.Drawing.Point(8, 8);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(459, 184);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Local Images Collections";
            // 
            // listViewLocalCollection
            // 
            this.listViewLocalCollection.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewLocalCollection.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderFileName,
            this.columnHeaderImages});
            this.listViewLocalCollection.Location = new System.Drawing.Point(8, 16);
            this.listViewLocalCollection.Name = "listViewLocalCollection";
            this.listViewLocalCollection.Size = new System.Drawing.Size(443, 128);
            this.listViewLocalCollection.TabIndex = 3;
            this.listViewLocalCollection.UseCompatibleStateImageBehavior = false;
            this.listViewLocalCollection.View = System.Windows.Forms.View.Details;
            // 
            // columnHeaderFileName
            // 
            this.columnHeaderFileName.Text = "File Name";
            this.columnHeaderFileName.Width = 276;
            // 
            // columnHeaderImages
            // 
            this.columnHeaderImages.Text = "# of Images";
            this.columnHeaderImages.Width = 96;
            // 
            // buttonAddCollection
            // 
            this.buttonAddCollection.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left));
            this.buttonAddCollection.Location = new System.Drawing.Point(8, 152);
            this.buttonAddCollection.Name = "buttonAddCollection";
            this.buttonAddCollection.Size = new System.Drawing.Size(104, 23);
            this.buttonAddCollection.TabIndex = 0;
            this.buttonAddCollection.Text = "Add Collection(s)";
            this.buttonAddCollection.Click += new System.EventHandler(this.buttonAddCollection_Click);
            // 
            // buttonRemoveCollection
            // 
            this.buttonRemoveCollection.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left));
            this.buttonRemoveCollection.Location = new System.Drawing.Point(120, 152);
            this.buttonRemoveCollection.Name = "buttonRemoveCollection";
            this.buttonRemoveCollection.Size = new System.Drawing.Size(128, 23);
            this.buttonRemoveCollection.TabIndex = 2;
            this.buttonRemoveCollection.Text = "Remove Collection(s)";
            this.buttonRemoveCollection.Click += new System.EventHandler(this.buttonRemoveCollection_Click);
            // 
            // tabPageOutput
            // 
            this.tabPageOutput.Controls.Add(this.tiledUserPictureBoxTransform);
            this.tabPageOutput.Controls.Add(this.buttonSaveOutputImage);
            this.tabPageOutput.Location = new System.Drawing.Point(4, 22);
            this.tabPageOutput.Name = "tabPageOutput";
            this.tabPageOutput.Size = new System.Drawing.Size(475, 302);
            this.tabPageOutput.TabIndex = 1;
            this.tabPageOutput.Text = "Output";
            // 
            // tiledUserPictureBoxTransform
            // 
            this.tiledUserPictureBoxTransform.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tiledUserPictureBoxTransform.Image = null;
            this.tiledUserPictureBoxTransform.Location = new System.Drawing.Point(0, 40);
            this.tiledUserPictureBoxTransform.Name = "tiledUserPictureBoxTransform";
            this.tiledUserPictureBoxTransform.NotImageColor = System.Drawing.Color.Black;
            this.tiledUserPictureBoxTransform.OffsetX = 0;
            this.tiledUserPictureBoxTransform.OffsetY = 0;
            this.tiledUserPictureBoxTransform.Size = new System.Drawing.Size(475, 264);
            this.tiledUserPictureBoxTransform.TabIndex = 50;
            this.tiledUserPictureBoxTransform.TabStop = false;
            this.tiledUserPictureBoxTransform.Tiling = null;
            // 
            // tabPageStatistics
            // 
            this.tabPageStatistics.Controls.Add(this.checkBoxImageDifference);
            this.tabPageStatistics.Controls.Add(this.textBoxStatistics);
            this.tabPageStatistics.Controls.Add(this.textBoxPTime);
            this.tabPageStatistics.Controls.Add(this.textBoxRTime);
            this.tabPageStatistics.Controls.Add(this.textBoxSTime);
            this.tabPageStatistics.Controls.Add(this.label5);
            this.tabPageStatistics.Controls.Add(this.textBoxDifference);
            this.tabPageStatistics.Controls.Add(this.label8);
            this.tabPageStatistics.Controls.Add(this.label6);
            this.tabPageStatistics.Location = new System.Drawing.Point(4, 22);
            this.tabPageStatistics.Name = "tabPageStatistics";
            this.tabPageStatistics.Size = new System.Drawing.Size(475, 302);
            this.tabPageStatistics.TabIndex = 3;
            this.tabPageStatistics.Text = "Statistics";
            // 
            // checkBoxImageDifference
            // 
            this.checkBoxImageDifference.Location = new System.Drawing.Point(16, 80);
            this.checkBoxImageDifference.Name = "checkBoxImageDifference";
            this.checkBoxImageDifference.Size = new System.Drawing.Size(104, 16);
            this.checkBoxImageDifference.TabIndex = 55;
            this.checkBoxImageDifference.Text = "Difference";
            // 
            // textBoxStatistics
            // 
            this.textBoxStatistics.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxStatistics.Location = new System.Drawing.Point(4, 115);
            this.textBoxStatistics.Multiline = true;
            this.textBoxStatistics.Name = "textBoxStatistics";
            this.textBoxStatistics.ReadOnly = true;
            this.textBoxStatistics.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxStatistics.Size = new System.Drawing.Size(467, 72);
            this.textBoxStatistics.TabIndex = 54;
            // 
            // tabPageSequences
            // 
            this.tabPageSequences.Controls.Add(this.textBoxWilcard);
            this.tabPageSequences.Controls.Add(this.textBoxSequenceFolder);
            this.tabPageSequences.Controls.Add(this.buttonProcessSequence);
            this.tabPageSequences.Controls.Add(this.buttonSequenceDirectory);
            this.tabPageSequences.Location = new System.Drawing.Point(4, 22);
            this.tabPageSequences.Name = "tabPageSequences";
            this.tabPageSequences.Size = new System.Drawing.Size(475, 302);
            this.tabPageSequences.TabIndex = 5;
            this.tabPageSequences.Text = "Sequences";
            // 
            // textBoxWilcard
            // 
            this.textBoxWilcard.Location = new System.Drawing.Point(56, 40);
            this.textBoxWilcard.Name = "textBoxWilcard";
            this.textBoxWilcard.Size = new System.Drawing.Size(100, 20);
            this.textBoxWilcard.TabIndex = 3;
            this.textBoxWilcard.Text = "*.jpg";
            // 
            // textBoxSequenceFolder
            // 
            this.textBoxSequenceFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxSequenceFolder.Location = new System.Drawing.Point(56, 16);
            this.textBoxSequenceFolder.Name = "textBoxSequenceFolder";
            this.textBoxSequenceFolder.Size = new System.Drawing.Size(411, 20);
            this.textBoxSequenceFolder.TabIndex = 2;
            // 
            // buttonProcessSequence
            // 
            this.buttonProcessSequence.Location = new System.Drawing.Point(8, 80);
            this.buttonProcessSequence.Name = "buttonProcessSequence";
            this.buttonProcessSequence.Size = new System.Drawing.Size(112, 23);
            this.buttonProcessSequence.TabIndex = 1;
            this.buttonProcessSequence.Text = "Process Sequence";
            this.buttonProcessSequence.Click += new System.EventHandler(this.buttonProcessSequence_Click);
            // 
            // buttonSequenceDirectory
            // 
            this.buttonSequenceDirectory.Location = new System.Drawing.Point(8, 16);
            this.buttonSequenceDirectory.Name = "buttonSequenceDirectory";
            this.buttonSequenceDirectory.Size = new System.Drawing.Size(40, 23);
            this.buttonSequenceDirectory.TabIndex = 0;
            this.buttonSequenceDirectory.Text = "...";
            this.buttonSequenceDirectory.Click += new System.EventHandler(this.buttonSequenceDirectory_Click);
            // 
            // openFileDialogImagesCollection
            // 
            this.openFileDialogImagesCollection.DefaultExt = "fdb";
            this.openFileDialogImagesCollection.Filter = "Image\'s Collection Files|*.fdb";
            this.openFileDialogImagesCollection.Multiselect = true;
            // 
            // saveFileDialogImage
            // 
            this.saveFileDialogImage.DefaultExt = "jpg";
            this.saveFileDialogImage.FileName = "output";
            this.saveFileDialogImage.Filter = "Image Files (*.jpg; *.jpeg; *.png; *.bmp; *.gif; *.tiff ) | *.jpg; *.jpeg; *.png;" +
                " *.bmp; *.gif; *.tif; *.tiff";
            // 
            // Form1
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(483, 388);
            this.Controls.Add(this.tabControlImages);
            this.Controls.Add(this.statusBar1);
            this.Controls.Add(this.buttonAbort);
            this.Controls.Add(this.progressBarWork);
            this.Controls.Add(this.Match);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Menu = this.mainMenuPM;
            this.MinimumSize = new System.Drawing.Size(400, 300);
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "IMosaic ";
            this.tabControlImages.ResumeLayout(false);
            this.tabPageSource.ResumeLayout(false);
            this.tabPageSource.PerformLayout();
            this.tabPageSettings.ResumeLayout(false);
            this.tabPageSettings.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownJpgQuality)).EndInit();
            this.tabPageImageCollections.ResumeLayout(false);
            this.groupBoxWeb.ResumeLayout(false);
            this.groupBoxWeb.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.tabPageOutput.ResumeLayout(false);
            this.tabPageStatistics.ResumeLayout(false);
            this.tabPageStatistics.PerformLayout();
            this.tabPageSequences.ResumeLayout(false);
            this.tabPageSequences.PerformLayout();
            this.ResumeLayout(false);

        }
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			// Runs the form's message loop on this STA thread until the form closes.
			Application.Run(new Form1());
		}
		/// <summary>
		/// Lets the user pick a source picture, shows it in the source preview, redraws the grid
		/// over it, and remembers its path for the next start.
		/// </summary>
		private void OpenSourceImage()
		{
			OpenFileDialog od=new OpenFileDialog();
			od.Filter=ImageFilter;
			if(od.ShowDialog()==DialogResult.OK)
			{
				textImageFile.Text=od.FileName;
				// The image shown before is let go, so its file is not held open.
				Image previous=tiledUserPictureBoxOriginal.Image;
				try
				{
					tiledUserPictureBoxOriginal.Image=Image.FromFile(textImageFile.Text);
				}
				catch(Exception excp)
				{
					MessageBox.Show(this,"Cannot read the source image: "+excp.Message,"Image Mosaic");
					// The path box already holds the new name at this point, while the preview
					// keeps the previous picture.
					return;
				}
				if(previous!=null)
					previous.Dispose();
				// Reapplies the current tile size and overlay choice to the newly shown picture.
				GetTiling();
				this.Invalidate();
                AppSettings.LastSourceImage = textImageFile.Text;
			}
		}
		private void buttonChoseFile_Click(object sender, System.EventArgs e)
		{
			OpenSourceImage();
		}
		
		/// <summary>
		/// Joins the ToString of each element, separated by spaces, into a single message box.
		/// </summary>
		private void ShowResults(ArrayList BlocksMatch)
		{
			string str="";
			for(int i=0;i<BlocksMatch.Count;i++)
			{
				str+=BlocksMatch[i].ToString()+" ";
			}
			MessageBox.Show(str);
		}
		/// <summary>
		/// Copies the controls into a new p_Param and shows SourceImage in the preview. SourceImage
		/// must already be loaded, and int.Parse or double.Parse throw on non-numeric text, which
		/// the callers catch.
		/// </summary>
		private void GetUISettings()
		{
			// A static flag, so it changes the metric for every ImageBlockInfo, not just this run.
			ImageBlockInfo.UseCIELABMetrics=checkBoxCIELab.Checked;
			int nrank=int.Parse(textBoxRank.Text);
			
			// The source shown before is let go, so its file is not held open.
			Image previous=tiledUserPictureBoxOriginal.Image;
			// The preview shows SourceImage itself rather than a copy, so that bitmap stays in use
			// after this call.
			tiledUserPictureBoxOriginal.Image=SourceImage;
			// When the same object is already shown, it is not disposed, since that would destroy
			// the image being displayed.
			if(previous!=null && previous!=SourceImage)
				previous.Dispose();
			// Called before m_Tiling.m_Size is read, so the block size reflects the current text
			// boxes.
			GetTiling();
			p_Param=new AlgorithmParameters();
			p_Param.SourceBlockSize=m_Tiling.m_Size;
			p_Param.db_images_usage=(EDbImageUsage)comboBoxTileUsage.SelectedIndex;
			p_Param.MinTileDistance=int.Parse(textBoxMinTileDistance.Text);
			p_Param.ColorCorrection=double.Parse(textBoxColorCorrection.Text);
			p_Param.UseAssociativeMemory=chekBoxAssociative.Checked;
			p_Param.rank=nrank;
			
			double scale=double.Parse(textBoxScale.Text);
			// The scale applies to both sides and is truncated: scale 1.5 on a 640x480 source
			// gives 960x720, and 0.33 on a 100-pixel side gives 33.
			p_Param.OutputSize=new Size((int)(scale*SourceImage.Width),(int)(scale*SourceImage.Height));
		}

		private void Match_Click(object sender, System.EventArgs e)
		{
			progressBarWork.Value=0;
			bool error=false;
			if(m_ImagesInfo==null)
				error=true;
			if(m_ImagesInfo!=null)
			{
				if(m_ImagesInfo.Count==0)
					error=true;
			}
			if(error)
			{
				MessageBox.Show(this,"Load an Image Collection First!","Image Mosaic");
				return;
			}
			// The Process and sequence buttons are disabled before any work starts; every failure
			// path below calls StatusIdle to enable them again.
			StatusProcessing();
			// The source is reloaded from the path shown each run, so changes to the file on disk
			// are picked up. A source that cannot be read or a setting that is not a number is
			// reported, and the form goes back to idle.
			try
			{
				SourceImage=new Bitmap(textImageFile.Text);
				GetUISettings();
			}
			catch(Exception excp)
			{
				StatusIdle();
				MessageBox.Show(this,"Cannot read the source image or the settings: "+excp.Message,"Image Mosaic");
				return;
			}
			
			PMWorkClass.SetUp(m_ImagesInfo,(Bitmap)SourceImage.Clone(),p_Param);
			// Assigned rather than added with +=, so only this form's handler is attached for the
			// run.
			PMWorkClass.WorkFinished=new EventHandler(WorkFinished);
			WorkThread=new Thread(ts);
			// As a background thread it does not keep the process alive once the form closes.
			WorkThread.IsBackground=true;
			// The timer is enabled before Start so polling covers the whole run.
			timer1.Enabled=true;
			WorkThread.Start();
		}

		private void buttonDB_Click(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		/// Updates m_Tiling from the width and height boxes and attaches the grid to the source
		/// preview or removes it.
		/// </summary>
		private void GetTiling()
		{
			// With either box empty, the previous size is kept.
			if(textBox_blx.Text.Length>0 && textBox_bly.Text.Length>0)						
				{
					try
					{
						// Each side is clamped to at least 1, so "0" becomes 1. Text that is not a
						// number throws, is swallowed, and leaves the old size.
						m_Tiling.m_Size=new Size(Math.Max(1,int.Parse(textBox_blx.Text)),Math.Max(1,int.Parse(textBox_bly.Text)));
					}
					catch
					{
					}
				}
			if(checkBoxViewTiling.Checked==true)
				tiledUserPictureBoxOriginal.Tiling=m_Tiling;
			else
                tiledUserPictureBoxOriginal.Tiling = null;
		}


		private void SaveOutputImage()
		{
			// A name typed without an extension gets the one of the chosen type; the JPEG quality
			// value is used only for a jpg file.
			saveFileDialogImage.Filter="png files(*.png)|*.png|jpg files(*.jpg)|*.jpg";
			saveFileDialogImage.AddExtension=true;
			if(saveFileDialogImage.ShowDialog()==DialogResult.OK)
			{
				// With no output yet, or a file that cannot be written, the save is reported as failed.
				try
				{
					// The quality comes from the numeric box, which starts at 100 and has a
					// minimum of 1.
					PMWorkClass.SaveImage(tiledUserPictureBoxTransform.Image,saveFileDialogImage.FileName,(int)numericUpDownJpgQuality.Value);
				}
				catch(Exception excp)
				{
					MessageBox.Show(this,"Cannot save the output: "+excp.Message,"Image Mosaic");
				}
			}
		}
		/// <summary>
		/// Converts every pixel of the source file to CIELab and shows the smallest and largest
		/// value of each of the three components.
		/// </summary>
		private void menuItemCIELabRanges_Click(object sender, System.EventArgs e)
		{
			Bitmap m=(Bitmap)Image.FromFile(textImageFile.Text);
			double[] ColMin=new double[3];
			double[] ColMax=new double[3];
			for(int col=0;col<3;col++)
			{
				// Starting min at the largest double and max at the smallest means the first pixel
				// sets both.
				ColMin[col]=Double.MaxValue;
				ColMax[col]=Double.MinValue;
			}
			// GetPixel is called once per pixel, so the time grows with width times height.
			for(int i=0;i<m.Width;i++)
			{
				for(int j=0;j<m.Height;j++)
				{
					float[] cie=ColorTransform.RGBToCIELab(m.GetPixel(i,j));
					for(int col=0;col<3;col++)
					{
						if(cie[col]<ColMin[col])
							ColMin[col]=cie[col];
						if(cie[col]>ColMax[col])
							ColMax[col]=cie[col];
					}
				}
			}
			string str="";
			for(int col=0;col<3;col++)
			{
				str+=" Component"+col+" Min="+ColMin[col]+" Max="+ColMax[col];
			}
			MessageBox.Show("CIELAB Compnents:"+str);
		}

		/// <summary>
		/// Moves a finished run's results into the form: the output image and its info, the three
		/// timings, the optional difference, and the statistics text.
		/// </summary>
		private void WorkFinished(object Sender, EventArgs args)
		{
			// The output control gets its own copy, taken before PMWorkClass.Release is called.
			tiledUserPictureBoxTransform.Image=(Image)PMWorkClass.OutputImage.Clone();
			tiledUserPictureBoxTransform.Info=PMWorkClass.OutputInfo;
			textBoxPTime.Text=PMWorkClass.PreprocessingTime.ToString();
			textBoxSTime.Text=PMWorkClass.SearchTime.ToString();
			textBoxRTime.Text=PMWorkClass.RenderingTime.ToString();
			PMWorkClass.Release();
			tabControlImages.SelectedTab=tabPageOutput;
			StatusStatistics();
			if(checkBoxImageDifference.Checked==true)
			{
				// Computed on the UI thread only when requested, comparing the output with the
				// picture in the source preview.
				textBoxDifference.Text=ImageStatistics.Distance((Bitmap)tiledUserPictureBoxTransform.Image,(Bitmap)tiledUserPictureBoxOriginal.Image).ToString();
			}
			textBoxStatistics.Text=PMWorkClass.rm.GetStatistics();
			StatusIdle();
		}
		/// <summary>
		/// Returns the form to the ready state. Stopping the timer here also ends polling after an
		/// abort.
		/// </summary>
		private void StatusIdle()
		{
			statusBar1.Text="Status: Idle";
			Match.Enabled=true;
			buttonProcessSequence.Enabled=true;
			progressBarWork.Value=0;
			timer1.Enabled=false;
		}
		private void StatusStatistics()
		{
			statusBar1.Text="Status: Calculating Statistics";
			// The timer is stopped before the statistics step, so no further tick can enter
			// WorkFinished while it runs.
			timer1.Enabled=false;
		}
		private void StatusProcessing()
		{
			statusBar1.Text="Status: Processing";
			Match.Enabled=false;
			// The sequence shares PMWorkClass with the worker, so it waits until the run ends.
			buttonProcessSequence.Enabled=false;
		}

		private void AbortThread()
		{
			if(WorkThread!=null)
			{
				if(WorkThread.IsAlive)
				{
					// Join waits at most 100 ms. WorkThread is then cleared either way, so the
					// timer's progress branch is skipped from here on.
					WorkThread.Abort();
					WorkThread.Join(100);
				}
				WorkThread=null;
			}
			StatusIdle();

		}
		private void buttonAbort_Click(object sender, System.EventArgs e)
		{
			AbortThread();
		}

		/// <summary>
		/// Loads each selected collection file. It records the file name and image count in
		/// LocalCollections and appends the file's images to m_ImagesInfo.
		/// </summary>
		private void AddImagesCollection()
		{
			if(openFileDialogImagesCollection.ShowDialog(this)==DialogResult.OK)
			{
				for(int i=0;i<openFileDialogImagesCollection.FileNames.Length;i++)
				{
					//Load the file into the arraylist
					ICollection ImagesCollection=m_Collections.LoadCollection(openFileDialogImagesCollection.FileNames[i]);
					ImageFileDBInfo info=new ImageFileDBInfo(openFileDialogImagesCollection.FileNames[i],ImagesCollection.Count);
					m_Collections.LocalCollections.Add(info);
					m_ImagesInfo.AddRange(ImagesCollection);
				}
				UpdateCollectionsList();
				if(m_ImagesInfo==null)
				{
					MessageBox.Show(this,"Error Opening Images's Collection file","Image Mosaic");
				}
			} 
		}
		/// <summary>
		/// Rebuilds the list view with one row per LocalCollections entry, in the same order.
		/// buttonRemoveCollection_Click relies on that order to map selected rows back to entries.
		/// </summary>
		private void UpdateCollectionsList()
		{
			//clear the items in the list view
			listViewLocalCollection.Items.Clear();
			//add the items
			for(int i=0;i<m_Collections.LocalCollections.Count;i++)
			{
				ImageFileDBInfo info=(ImageFileDBInfo) m_Collections.LocalCollections[i];
				ListViewItem item=listViewLocalCollection.Items.Add(info.filename);
				item.SubItems.Add(info.imagecount.ToString());
			}
		}

		private void textBox_blx_TextChanged(object sender, System.EventArgs e)
		{
			GetTiling();
			// In auto mode, setting the height text fires textBox_bly_TextChanged, which calls
			// GetTiling again with the new height.
			UpdateBlockLY();
			// Passing true repaints child controls too, so the grid overlay redraws.
			this.Invalidate(true);
		}

		private void textBox_bly_TextChanged(object sender, System.EventArgs e)
		{
			GetTiling();
			this.Invalidate(true);
		}

		private void checkBoxViewTiling_CheckedChanged(object sender, System.EventArgs e)
		{
			GetTiling();
			this.Invalidate(true);
		}
		private void menuItem4_Click(object sender, System.EventArgs e)
		{
			AboutForm af=new AboutForm();
			af.ShowDialog(this);
		}
		
		/// <summary>
		/// Polls the worker. While it is alive and PMWorkClass.WorkTotal is positive, the bar
		/// tracks progress: with a total of 300 and 120 done it shows "Processing (120 of 300)".
		/// </summary>
		private void timer1_Tick(object sender, System.EventArgs e)
		{
			if(WorkThread!=null)
			{
				//check to see the progress of the thread
				if(PMWorkClass.WorkTotal>0)
				{
					progressBarWork.Maximum=PMWorkClass.WorkTotal;
					progressBarWork.Minimum=0;
					if(WorkThread.IsAlive)
					{
						// A current count above the maximum is skipped, since ProgressBar.Value
						// throws outside Minimum..Maximum.
						if(PMWorkClass.WorkCurrent<=progressBarWork.Maximum)
						{
							progressBarWork.Value=PMWorkClass.WorkCurrent;
							statusBar1.Text="Status: Processing ("+PMWorkClass.WorkCurrent+" of "+progressBarWork.Maximum+")";
						}
						return; //when thread if no terminated yet 
					}
				}
			}
			// Reached once the thread has stopped, when no total is known yet, or after an abort
			// cleared WorkThread.
			if(PMWorkClass.WorkIsFinished)
			{
				timer1.Enabled=false;
				WorkFinished(null,null);
				// The flag is cleared so a later tick cannot deliver the same results twice.
				PMWorkClass.WorkIsFinished=false;
				StatusIdle();
			}
		}

		private void menuItemExit_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void menuItemSourceImage_Click(object sender, System.EventArgs e)
		{
			OpenSourceImage();	
			// Switches to the Source tab so the chosen picture is visible.
			tabControlImages.SelectedIndex=0;
		}

		private void menuItemImagesCollection_Click(object sender, System.EventArgs e)
		{
			LocalImageCollectionEditor frm=new LocalImageCollectionEditor(null);
			frm.Show();
		}

		private void buttonAddCollection_Click(object sender, System.EventArgs e)
		{
			AddImagesCollection();
		}

		private void buttonRemoveCollection_Click(object sender, System.EventArgs e)
		{
			//remove the items from the collections based on their index
			ListView.SelectedIndexCollection Indices=listViewLocalCollection.SelectedIndices;
			// Walks the selected indices from last to first, so each removal does not shift the
			// positions of the ones still to be removed.
			for(int i=Indices.Count-1;i>=0;i--)
				{
					m_Collections.LocalCollections.RemoveAt(Indices[i]);
				}
			UpdateCollectionsList();
			// The image list is rebuilt by reloading every remaining file rather than removing
			// entries from it.
			m_ImagesInfo=m_Collections.LoadCollections();
		}


		private void menuItemSaveOutputImage_Click(object sender, System.EventArgs e)
		{
			SaveOutputImage();
		}

		private void buttonSaveOutputImage_Click(object sender, System.EventArgs e)
		{
			SaveOutputImage();		
		}

		private void buttonSequenceDirectory_Click(object sender, System.EventArgs e)
		{
			if(folderBrowserDialogSequence.ShowDialog()==DialogResult.OK)
			{
				textBoxSequenceFolder.Text=folderBrowserDialogSequence.SelectedPath;
			}
		}

		/// <summary>
		/// Processes each matching file on the UI thread, so the form handles no messages until the
		/// loop ends. Each result is saved with the current settings and quality.
		/// </summary>
		private void buttonProcessSequence_Click(object sender, System.EventArgs e)
		{
			try
			{
				// crreate the directory info
				DirectoryInfo dirInfo=new DirectoryInfo(textBoxSequenceFolder.Text);
				// select the image
				FileInfo[] filesInfo=null;
				// The wildcard text goes straight to GetFiles; with the default "*.jpg" the earlier
				// "_" outputs also match on a later run, so a "_" file beside its source is skipped.
				filesInfo=dirInfo.GetFiles(textBoxWilcard.Text); 
				for(int i=0;i<filesInfo.Length;i++)
				{
					// A "_" file whose name without the prefix exists in the same folder is
					// skipped: with "a.jpg" present, "_a.jpg" is not processed again.
					if(filesInfo[i].Name.StartsWith("_") && File.Exists(Path.Combine(filesInfo[i].DirectoryName,filesInfo[i].Name.Substring(1))))
						continue;
					SourceImage=new Bitmap(filesInfo[i].FullName);
					GetUISettings();
					// do the processing
					PMWorkClass.SetUp(m_ImagesInfo,(Bitmap)SourceImage.Clone(),p_Param);
					// This path calls the matching without a heuristic argument, whatever the
					// tile-usage choice.
					PMWorkClass.DoMatching();
					// save the outoputs
					string outputFileName=filesInfo[i].DirectoryName +Path.DirectorySeparatorChar+"_" +filesInfo[i].Name;
					PMWorkClass.SaveImage(PMWorkClass.OutputImage,outputFileName,(int)numericUpDownJpgQuality.Value);
				}
			}
			catch(Exception excp)
			{
				// Any failure stops the remaining files; outputs already saved stay on disk.
				MessageBox.Show(this,"The sequence stopped: "+excp.Message,"Image Mosaic");
			}
		}

		private void buttonMosaicInfo_Click(object sender, System.EventArgs e)
		{
			try
			{
				SourceImage=new Bitmap(textImageFile.Text);
				GetUISettings();
			}
			catch(Exception excp)
			{
				MessageBox.Show(this,"Cannot read the source image or the settings: "+excp.Message,"Image Mosaic");
				return;
			}
			textBoxInfo.Text="";
			// Integer division drops partial blocks: a 650x480 source with 32x32 blocks gives 20 x
			// 15 = 300.
			textBoxInfo.Text+="Number of mosaic's blocks= "+((SourceImage.Size.Width/(p_Param.SourceBlockSize.Width))*(SourceImage.Height/p_Param.SourceBlockSize.Height))+Environment.NewLine;
			textBoxInfo.Text+="Output image size= [" +p_Param.OutputSize.Width+" x "+p_Param.OutputSize.Height+"]"+Environment.NewLine;
		}

		private void checkBoxAutoHeight_CheckedChanged(object sender, System.EventArgs e)
		{
			// While auto is on, the height box is read-only, so typed text cannot override the
			// computed value.
			if(checkBoxAutoHeight.Checked==false)
			{
				textBox_bly.ReadOnly=false;
			}
			else
			{
				textBox_bly.ReadOnly=true;
			}
			UpdateBlockLY();
		}
		
		/// <summary>
		/// Divides the block width by FileDB.AverageAspectRatio over the loaded images; a width of
		/// 32 and a ratio of 1.6 give 20. The caller truncates the result.
		/// </summary>
		private double RecalculateLy()
		{
			double averageAcpectRatio=FileDB.AverageAspectRatio(m_ImagesInfo);
			return (int.Parse(textBox_blx.Text)/averageAcpectRatio);
		}

		private void UpdateBlockLY()
		{
			// Only in auto mode. Any failure, such as non-numeric width text, is swallowed and
			// leaves the height text unchanged.
			if(checkBoxAutoHeight.Checked==true)
			{
				try
				{
					textBox_bly.Text=((int)(RecalculateLy())).ToString();
				}
				catch
				{
					
				}
			}
		}
	}//class Form1
}//namespace PhotoMosaicTest
