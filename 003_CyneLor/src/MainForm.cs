/*
 * Drives the main window of a PDF page-range editor. Each list row stands for one span of an
 * opened document, with its file name, first and last page, extra rotation in degrees and path,
 * and the user splits, narrows, rotates, reorders and deletes rows before handing the list to
 * SaveForm. Current records the shown row, its document id, page and rotation; handlers change it
 * and set drawbox.Image to null, and the 200 ms drawTimer then calls ShowPDF, which on a cache
 * miss lets CachePDF start a BackgroundWorker that renders the page at DPI into the row's page
 * cache and shows it on completion. The library and those caches are read and filled inside lock
 * (DPL.library) in ShowPDF and the worker. Language, preview DPI, window size, column widths and
 * splitter position are read from Settings on load and written back on close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Drawing;
using System.Globalization;
using CyneLor.Properties;

namespace CyneLor
{
	public partial class MainForm : Form
	{
		/// <summary>
		/// Opens PDF files and returns the document ids kept in each row's Tag; its ExpireDocuments
		/// and ExpireAllDocuments are called when rows go away.
		/// </summary>
		private FileOperations fileOP; //ファイルOP
		/// <summary>
		/// Renders a page number at a given DPI into an Image; only the render worker calls it.
		/// </summary>
		private RenderOperations renderer; //RenderOP
		
		//マウスドラッグ用
		private bool IsDragging = false;
		/// <summary>
		/// Preview panning state: set by drawbox_MouseDown, read by drawbox_MouseMove and cleared
		/// by drawbox_MouseUp. DraggingOldX/Y hold the last pointer position in drawbox
		/// coordinates, and OriginX/Y hold the offset still being added to the drawbox location.
		/// </summary>
		private MouseButtons DraggingButton = MouseButtons.None;
		private double DraggingOldX;
		private double DraggingOldY;
		private double OriginX = 0;
		private double OriginY = 0;
		//

		private Panel rotatePanel = new Panel();
		/// <summary>
		/// Two floating panels are built in InitializeCustomControl and looked up by name through
		/// FindControl. The extract panel takes a custom from–to range; the rotate panel asks
		/// whether a multi-page row is rotated whole or only on its shown page.
		/// </summary>
		private Panel extractPanel = new Panel();

		//sort用
		private ListViewColumnSorter lvwColumnSorter;

		//status
		private bool edited = false;
		/// <summary>
		/// The shown row: index is its position in itemView, and -1 means no row, which most
		/// handlers check first. documentID, pageNumber and degree are what ShowPDF and the timer
		/// render, copied in from the row's columns by the handlers.
		/// </summary>
		private CurrentItem Current;

		/// <summary>
		/// Resolution passed to renderer.RenderPage for previews. Only 48, 72, 96 and 120 are
		/// accepted from settings or the menu, and a change drops every cached page so pages are
		/// rendered again at the new value.
		/// </summary>
		private int DPI = 72;

		#region WinAPIs
		/// <summary>
		/// Win32 list-view messages for reading and setting extended styles (LVM_FIRST + 55 and +
		/// 54), plus the double-buffer style bit; MainForm_Load uses them once.
		/// </summary>
		private const int LVM_FIRST = 0x1000;
		private const int LVM_SETEXTENDEDLISTVIEWSTYLE = LVM_FIRST + 54;
		private const int LVM_GETEXTENDEDLISTVIEWSTYLE = LVM_FIRST + 55;
		private const int LVS_EX_DOUBLEBUFFER = 0x00010000;

		/// <summary>
		/// Holds the SendMessage import that turns on double buffering in the list view's native
		/// control.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
		internal class NativeMethods
		{
			[System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SendMessage")]
			public static extern int SendMessage(
			IntPtr hWnd, int msg, int wParam, IntPtr lParam);
		}
		#endregion

		/// <summary>
		/// Setup order matters. The UI culture is set before InitializeComponent and
		/// InitializeUIMessage so that resources and Lang strings load in that language. fileOP
		/// must exist before Reset calls ExpireAllDocuments. The licence check runs last; if no
		/// saved key passes and its dialog is cancelled, Application.Exit is requested.
		/// </summary>
		public MainForm()
		{
			initializeUICulture();
			fileOP = new FileOperations();
			renderer = new RenderOperations();
			InitializeComponent();
			lvwColumnSorter = new ListViewColumnSorter();
			this.itemView.ListViewItemSorter = lvwColumnSorter;
			// The wheel is handled at form level, for Ctrl+wheel zoom and for page stepping; see
			// MainForm_MouseWheel.
			MouseWheel += new MouseEventHandler(MainForm_MouseWheel);
			InitializeUIMessage();
			InitializeCustomControl();
			Reset();
			LicenceChecker lc = new LicenceChecker();
			if (!lc.checkSavedKey())
			{
				if (lc.ShowDialog() == DialogResult.Cancel)
					Application.Exit();
			}
		}

		/// <summary>
		/// Sets the current thread's UI culture from the nextLanguage setting: "Japanese" gives
		/// ja-JP, "English" gives en-US, and any other value follows the system culture, giving
		/// ja-JP only when it is exactly ja-JP and en-US otherwise. Lang and the form resources
		/// read this culture, so it has to run before any text is loaded.
		/// </summary>
		private void initializeUICulture()
		{
			if (CyneLor.Properties.Settings.Default.nextLanguage.Equals("Japanese"))
				Thread.CurrentThread.CurrentUICulture = CultureInfo.CreateSpecificCulture("ja-JP");
			else if (CyneLor.Properties.Settings.Default.nextLanguage.Equals("English"))
			{
				Thread.CurrentThread.CurrentUICulture = CultureInfo.CreateSpecificCulture("en-US");
			}
			else //auto
			{
				if (CultureInfo.CurrentCulture.Name == "ja-JP")
					Thread.CurrentThread.CurrentUICulture = CultureInfo.CreateSpecificCulture("ja-JP");
				else
				{
					Thread.CurrentThread.CurrentUICulture = CultureInfo.CreateSpecificCulture("en-US");
				}
			}
		}

		/// <summary>
		/// Rewrites the visible texts from Lang for the current UI culture; it runs at startup and
		/// again when the language menu changes.
		/// </summary>
		private void InitializeUIMessage()
		{
			openStrip.Text = Lang.toolstripbutton1;
			saveStrip.Text = Lang.toolstripbutton2;
			saveEachStrip.Text = Lang.toolstripbutton3;
			exitStrip.Text = Lang.toolstripbutton4;
			toolStripButton5.Text = Lang.toolstripbutton5;
			toolStripButton6.Text = Lang.toolstripbutton6;

			webToolStripMenuItem.Text = Lang.toolstripbutton7;
			updateToolStripMenuItem.Text = Lang.toolstripbutton8;

			System.Diagnostics.FileVersionInfo versionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
			string version = versionInfo.FileVersion.ToString();
			string[] versionParts = version.Split('.');
			version = versionParts[0] + "." + versionParts[1] + "." + versionParts[2];
			versionToolStripMenuItem.Text = Lang.toolstripbutton11 + version;

			// Font sizes depend on the language. An explicit English setting shrinks three buttons
			// to 7 and 6 point. Automatic selection that resolves to a culture other than ja-JP
			// enlarges them to 9 point. Japanese keeps the designer fonts.
			if (Settings.Default.nextLanguage.Equals("English"))
			{
				extractCustomButton.Font = new Font("Arial", 7f);
				openPDFButton.Font = new Font("Arial", 6f);
				downButton.Font = new Font("Arial", 6f);
			}
			else
			{
				if (CultureInfo.CurrentUICulture.Name != "ja-JP")
				{
					extractCustomButton.Font = new Font("Arial", 9f);
					openPDFButton.Font = new Font("Arial", 9f);
					downButton.Font = new Font("Arial", 9f);
				}
			}
			helpToolStripMenuItem.Text = Lang.toolstripbutton9;
			toolStripTextBox1.Text = Lang.toolstripbutton10;

			itemView.Columns[0].Text = Lang.listviewHeader1;
			itemView.Columns[1].Text = Lang.listviewHeader2;
			itemView.Columns[2].Text = Lang.listviewHeader3;
			itemView.Columns[3].Text = Lang.listviewHeader4;
			itemView.Columns[4].Text = Lang.listviewHeader5;

			splitButton.Text = Lang.splitButton;
			splitAllButton.Text = Lang.splitAllButton;
			extractButton.Text = Lang.extractButton;
			extractCustomButton.Text = Lang.extractCustomButton;
			rotateLeftCheckBox.Text = Lang.rotateLeftCheckBox;
			rotateRightCheckBox.Text = Lang.rotateRightCheckBox;
			deleteButton.Text = Lang.deleteButton;
			deleteAllButton.Text = Lang.deleteAllButton;
			upButton.Text = Lang.upButton;
			downButton.Text = Lang.downButton;
			openPDFButton.Text = Lang.openPDFButton;
			instructions.Text = Lang.label1_02;
		}

		/// <summary>
		/// Builds the extract and rotate pop-up panels in code and adds them to the right split
		/// panel. Their controls are later found only by name, so the names given here must stay
		/// unique across the whole form.
		/// </summary>
		private void InitializeCustomControl()
		{
			//抽出用
			extractPanel.Name = "extractPanel";
			extractPanel.Size = new Size(190, 48);
			// Places the panel just under the custom extract button, two pixels in: with the
			// button at (6, 203) and 25 high, the panel lands at (8, 228).
			extractPanel.Location = new Point(extractCustomButton.Location.X + 2, extractCustomButton.Location.Y + extractCustomButton.Size.Height);
			extractPanel.BackColor = SystemColors.Control;
			extractPanel.BorderStyle = BorderStyle.FixedSingle;
			splitContainer1.Panel2.Controls.Add(extractPanel);

			Button okButton = new Button();
			okButton.Name = "okButton";
			okButton.Location = new Point(123, 8);
			okButton.Size = new Size(55, 30);
			okButton.Text = Lang.extractButton2;
			extractPanel.Controls.Add(okButton);

			TextBox fromBox = new TextBox();
			fromBox.Name = "fromBox";
			fromBox.Location = new Point(10, 10);
			fromBox.Size = new Size(40, 20);
			fromBox.Font = new Font("Arial", 10f);
			extractPanel.Controls.Add(fromBox);
			fromBox.KeyPress += new KeyPressEventHandler(fromBox_KeyPress);

			TextBox toBox = new TextBox();
			toBox.Name = "toBox";
			toBox.Location = new Point(70, 10);
			toBox.Size = new Size(40, 20);
			toBox.Font = new Font("Arial", 10f);
			toBox.KeyPress += new KeyPressEventHandler(toBox_KeyPress);
			extractPanel.Controls.Add(toBox);

			Label middleLabel = new Label();
			middleLabel.Name = "middleLabel";
			middleLabel.Location = new Point(50, 10);
			middleLabel.Size = new Size(30, 20);
			middleLabel.Text = "~";
			middleLabel.Font = new Font("Arial", 14f);
			middleLabel.ForeColor = Color.Black;
			extractPanel.Controls.Add(middleLabel);

			// BringToFront keeps the panel above the designer buttons it overlaps.
			extractPanel.BringToFront();
			extractPanel.Visible = false;
			// The VisibleChanged handler is attached after the panel is hidden, so hiding it here
			// does not run the handler.
			extractPanel.VisibleChanged += new EventHandler(extractPanel_VisibleChanged);
			okButton.Click += new EventHandler(okButton_Click);

			//回転用
			rotatePanel.Name = "rotatePanel";
			rotatePanel.Size = new Size(250, 50);
			rotatePanel.BackColor = SystemColors.Control;
			rotatePanel.BorderStyle = BorderStyle.FixedSingle;
			splitContainer1.Panel2.Controls.Add(rotatePanel);

			Button rotateOkButton = new Button();
			rotateOkButton.Name = "rotateOkButton";
			rotateOkButton.Location = new Point(180, 8);
			rotateOkButton.Size = new Size(55, 30);
			rotateOkButton.Text = "OK";
			rotatePanel.Controls.Add(rotateOkButton);
			rotateOkButton.Click += new EventHandler(rotateOkButton_Click);

			RadioButton rotateAll = new RadioButton();
			rotateAll.Name = "rotateAll";
			rotateAll.Location = new Point(5, 5);
			rotateAll.Size = new Size(200, 20);
			rotateAll.Text = Lang.rotateString01;
			// rotateAll starts checked, and rotatePanel_VisibleChanged checks it again each time
			// the panel opens, so rotating the whole row is the default choice.
			rotateAll.Checked = true;
			rotatePanel.Controls.Add(rotateAll);

			RadioButton rotatePart = new RadioButton();
			rotatePart.Name = "rotatePart";
			rotatePart.Location = new Point(5, 25);
			rotatePart.Size = new Size(200, 20);
			rotatePart.Text = Lang.rotateString02;
			rotatePanel.Controls.Add(rotatePart);

			// As with the extract panel, this panel is raised above the buttons and hidden before
			// its VisibleChanged handler is attached.
			rotatePanel.BringToFront();
			rotatePanel.Visible = false;
			rotatePanel.VisibleChanged += new EventHandler(rotatePanel_VisibleChanged);
		}

		/// <summary>
		/// Returns the form to its empty state: no preview, 100% zoom, page 1, no shown row and no
		/// unsaved edits. It also calls fileOP.ExpireAllDocuments and deletes row files with a .tmp
		/// extension, so it runs on close and before rows are cleared.
		/// </summary>
		private void Reset()
		{
			drawbox.Image = null;
			zoomBox1.Text = "100%";
			// zoomBox1.Tag holds the zoom as an int percent; setZoom and the wheel handler read it
			// rather than the combo text.
			zoomBox1.Tag = 100;
			edited = false;
			Current.documentID = 0;
			Current.pageNumber = 1;
			Current.degree = 0;
			Current.index = -1;
			pageBox.Text = "1";
			instructions.Text = Lang.label1_02;
			fileOP.ExpireAllDocuments();

			// Each row's SubItems[4].Tag holds the path fileOP reported for it, and those ending
			// in .tmp are deleted.
			foreach (ListViewItem lvi in itemView.Items)
			{
				if (itemView.Items[0].SubItems[0].Text == "")
				{
					break;
				}
				string fullpath = (string)lvi.SubItems[4].Tag;
				if (Path.GetExtension(fullpath) == ".tmp")
				{
					File.Delete(fullpath);
				}
			}
		}

		/// <summary>
		/// Drops every row's page cache by clearing SubItems[0].Tag, so ShowPDF builds new empty
		/// caches and the timer renders again. GC.Collect then asks for the dropped images to be
		/// collected.
		/// </summary>
		private void ExpireCache()
		{
			foreach (ListViewItem lvi in itemView.Items)
			{
				if (lvi.SubItems[0].Tag != null)
					lvi.SubItems[0].Tag = null;
			}
			GC.Collect();
		}
		/// <summary>
		/// File openのbody
		/// </summary>
		/// <param name="files"></param>
		/// <returns></returns>
		private bool Open(string[] files)
		{
			// Adds a row for each path ending in .pdf, compared case-insensitively, and makes the
			// last file opened the shown row. Row layout: SubItems[0].Tag is the page cache, [1]
			// and [2] the first and last page, [3] the rotation, [4] the original path with the
			// fileOP path in its Tag, and the row Tag is the document id. Returns false when no
			// file opened, leaving Current untouched.
			int tmpid = 0;
			itemView.MultiSelect = false;
			foreach (string tmpfile in files)
			{
				if (Path.GetExtension(tmpfile).ToLower() != ".pdf")
					continue;
				int openid = fileOP.Open(tmpfile);
				// A zero id is treated as a failed open and the file is skipped; tmpid keeps the
				// last file that opened.
				if (openid != 0)
				{
					tmpid = openid;
					// The page count is read from the library straight after fileOP.Open, and the
					// new row spans page 1 to that count with rotation 0.
					int pageCount = DPL.library.PageCount();
					string[] items = { Path.GetFileName(tmpfile), "1", pageCount.ToString(), "0", tmpfile, "" };
					itemView.Items.Add(new ListViewItem(items));
					itemView.Items[itemView.Items.Count - 1].Tag = tmpid;//id
					// This path, not the column 4 text, is what Reset deletes and what
					// deleteButton_Click compares to decide whether another row still uses the
					// document.
					itemView.Items[itemView.Items.Count - 1].SubItems[4].Tag = fileOP.Property_fullpath;//tmpフルパス
					//for current
					Current.path = tmpfile;
					Current.filename = Path.GetFileName(tmpfile);
				}
			}
			// tmpid stays 0 when nothing opened, including when no path ends in .pdf.
			if (tmpid == 0)
				return false;
			itemView.AutoResizeColumn(1, ColumnHeaderAutoResizeStyle.ColumnContent);
			itemView.AutoResizeColumn(2, ColumnHeaderAutoResizeStyle.ColumnContent);
			itemView.MultiSelect = true;
			//current
			Current.documentID = tmpid;
			Current.pageNumber = 1;
			Current.degree = 0;
			Current.index = itemView.Items.Count - 1;
			//scroll
			scrollBar.Maximum = DPL.library.PageCount();
			scrollBar.Minimum = 1;
			scrollBar.Value = 1;
			pageBox.Text = Current.pageNumber.ToString();
			//プレビュー部
			drawbox.Image = null;
			ShowPDF(Current.index, Current.documentID, Current.pageNumber, Current.degree);

			return true;
		}
		/// <summary>
		/// 文字通りの変換だよ
		/// </summary>
		/// <param name="flip"></param>
		/// <param name="degree"></param>
		/// <returns></returns>
		private int TransDegree(RotateFlip flip, int degree)
		{
			// Steps a rotation by a quarter turn within 0, 90, 180 and 270. Left turns 0 into 270
			// and 90 into 0; Right turns 270 into 0 and 180 into 270. Any other flip value returns
			// the degree unchanged.
			if (flip == RotateFlip.Left)
			{
				if (degree == 0)
				{
					degree = 270;
				}
				else
				{
					degree -= 90;
				}
			}
			else if (flip == RotateFlip.Right)
			{
				if (degree == 270)
				{
					degree = 0;
				}
				else
				{
					degree += 90;
				}
			}
			return degree;
		}
		/// <summary>
		/// PDFのプレビュー
		/// </summary>
		/// <param name="index"></param>
		/// <param name="documentID"></param>
		/// <param name="pageNumber"></param>
		/// <param name="degree"></param>
		/// <returns></returns>
		private bool ShowPDF(int index, int documentID, int pageNumber, int degree)
		{
			// Shows the page from the row's cache and returns true when it is there. Returns false
			// when there are no rows, no shown row, or the page is not cached, which tells
			// drawTimer_Tick to queue a render. Exceptions are swallowed and still return true.
			if (itemView.Items.Count == 0 || index == -1)
				return false;
			try
			{
				// The cache and the library are shared with the render worker, so they are read under
				// its lock.
				lock (DPL.library)
				{
					DPL.library.SelectDocument(documentID);
					DPL.library.SelectPage(pageNumber);

					itemView.BeginUpdate();
					SortedList<int, Image> caches;
					// The row's cache is created here on first use and stored on the row, so by
					// the time CachePDF casts SubItems[0].Tag it is a list. The timer calls
					// ShowPDF before CachePDF.
					if (itemView.Items[index].SubItems[0].Tag == null)
					{
						caches = new SortedList<int, Image>();
						itemView.Items[index].SubItems[0].Tag = caches;
					}
					else
						caches = (SortedList<int, Image>)itemView.Items[index].SubItems[0].Tag;

					drawbox.BackColor = Color.White;

					// A hit also needs pageNumber to equal Current.pageNumber, so a call for a
					// page the user has already left draws nothing.
					if (caches.Count != 0 && caches.ContainsKey(pageNumber) && pageNumber == Current.pageNumber)
					{
						// The cached image is cloned so that the rotation applied for display
						// never changes the cached original. degree here is only the row's own
						// rotation.
						Image drawimg = (Image)caches[pageNumber].Clone();
						drawimg.RotateFlip(RotateFlipType.RotateNoneFlipNone);
						if (degree == 90)
							drawimg.RotateFlip(RotateFlipType.Rotate90FlipNone);
						else if (degree == 180)
							drawimg.RotateFlip(RotateFlipType.Rotate180FlipNone);
						else if (degree == 270)
							drawimg.RotateFlip(RotateFlipType.Rotate270FlipNone);

						// The preview is filled only when it is empty, so callers that want a
						// redraw set drawbox.Image to null first.
						if (drawbox.Image == null)
						{
							drawbox.Image = drawimg;
							instructions.Text = "[" + itemView.Items[index].SubItems[1].Text + "-" + itemView.Items[index].SubItems[2].Text + "] " + Lang.label1 + "  " + itemView.Items[index].SubItems[0].Text;
							Current.pageNumber = pageNumber;
							setDrawboxPosition(degree);
						}
					}
					else
					{
						return false;
					}
				}
			}
			catch (Exception ex)
			{
			}
			finally
			{
				// EndUpdate pairs with the BeginUpdate inside the lock, and it also runs on the
				// cache-miss return.
				itemView.EndUpdate();
			}
			return true;
		}
		/// <summary>
		/// PDFキャッシュ
		/// </summary>
		/// <param name="index"></param>
		/// <param name="documentID"></param>
		/// <param name="pageNumber"></param>
		/// <param name="degree"></param>
		private void CachePDF(int index, int documentID, int pageNumber, int degree)
		{
			// Queues a background render of the requested page. cs.caches is the same list object
			// stored on the row, so the worker's Add fills the row's cache directly.
			CacheStruct cs;
			cs = new CacheStruct();
			cs.caches = (SortedList<int, Image>)itemView.Items[index].SubItems[0].Tag;
			cs.index = index;
			cs.documentID = documentID;
			cs.pageNumber = pageNumber;
			// The loop runs for i = 0 only, so just the requested page is queued.
			for (int i = 0; i <= 0; i++)
			{
				cs.pageNumber = pageNumber + i;
				// A worker starts when the cache is empty, or when the page is missing and the row
				// is still the shown one. Because the timer ticks every 200 ms, several workers
				// can be queued for one page; the worker's ContainsKey check under the lock keeps
				// only the first render.
				if (cs.caches.Count == 0 || (cs.caches.Count != 0 && !cs.caches.ContainsKey(cs.pageNumber) && cs.index == Current.index))
				{
					// A new BackgroundWorker is made per request. Because it is started from the
					// UI thread, its RunWorkerCompleted handler runs back on the UI thread, where
					// it may touch the controls.
					var renderWorker = new BackgroundWorker();
					renderWorker.RunWorkerCompleted += renderWorker_RunWorkerCompleted;
					renderWorker.DoWork += renderWorker_DoWork;
					renderWorker.RunWorkerAsync(cs);
				}
			}
		}
		/// <summary>
		/// 描画域の配置など
		/// </summary>
		/// <param name="setPageDegree"></param>
		private void setDrawboxPosition(int setPageDegree)
		{
			// Sizes and places drawbox to fit the current page inside the canvas with a 50 pixel
			// margin, then applies the zoom. Page width and height come from the library's
			// selected page. The row rotation plus the page's own rotation decide whether width
			// and height are swapped.
			itemView.BeginUpdate();
			double height =  DPL.library.PageHeight();
			double width = DPL.library.PageWidth();
			int pdfDegree = DPL.library.PageRotation();
			// One wrap of 360 brings the sum into range: for example, 270 + 180 = 450 becomes 90.
			int drawDegree = setPageDegree + pdfDegree;
			if (!(drawDegree < 360))
				drawDegree -= 360;
			else if (drawDegree < 0)
				drawDegree += 360;

			// For a quarter turn, the box is laid out with width and height exchanged.
			if (drawDegree == 90.0d || drawDegree == 270.0d)
			{
				var swap = height;
				height = width;
				width = swap;
			}
			int margin = 50; // とりあえずハードコーディング
			// Zoom is expressed so that 72 maps one page unit to one pixel. Worked example with a
			// 314 × 536 canvas and a 612 × 792 page: fitZoomV = 486 / 792 × 72 ≈ 44, and fitZoomH
			// = 264 / 612 × 72 ≈ 31.
			int fitZoomV = Convert.ToInt32(((canvas.Height - margin) / height) * 72);
			int fitZoomH = Convert.ToInt32(((canvas.Width - margin) / width) * 72);
			int left = 0;
			int top = 0;
			int useZoom = 72;
			// The page is fitted along the side where it is relatively longer than the canvas. In
			// the example, 792 / 612 ≈ 1.29 is below 536 / 314 ≈ 1.71, so width decides: zoom 31,
			// left 25, and top (586 − 406) / 2 = 89.
			if (height > width)
			{
				if ((height / width) > ((double)canvas.Height / (double)canvas.Width))
				{
					useZoom = fitZoomV;
					left = (int)(canvas.Width + margin - canvas.Height / height * width) / 2;
					top = margin / 2;
				}
				else
				{
					useZoom = fitZoomH;
					left = margin / 2;
					top = (int)(canvas.Height + margin - (height * (int)canvas.Width / width)) / 2;
				}
			}
			else if (width > height)
			{
				if ((width / height) > ((double)canvas.Width / (double)canvas.Height))
				{
					useZoom = fitZoomH;
					left = margin / 2;
					top = (int)(canvas.Height + margin - (height * (int)canvas.Width / width)) / 2;
				}
				else
				{
					useZoom = fitZoomV;
					left = (int)(canvas.Width + margin - (width * (int)canvas.Height / height)) / 2;
					top = margin / 2;
				}
			}
			else //square
			{
				// A square page uses the vertical fit and is placed at the canvas corner (0, 0).
				useZoom = fitZoomV;
				left = 0;
				top = 0;
			}
			// Integer arithmetic truncates: in the example, 612 × 31 / 72 = 263 and 792 × 31 / 72
			// = 341.
			int drawWidth = (int)width * useZoom / 72;
			int drawHeight = (int)height * useZoom / 72;
			// Tag keeps this unzoomed fit size as the base that setZoom scales, so successive zoom
			// changes do not compound.
			drawbox.Tag = new Size(drawWidth, drawHeight);
			drawbox.Size = new Size(drawWidth, drawHeight);
			drawbox.Location = new Point(left, top);
			setZoom();
			drawbox.Visible = true;
			itemView.EndUpdate();
		}
		/// <summary>
		/// 分割のbody
		/// </summary>
		/// <param name="row"></param>
		/// <param name="splitPage"></param>
		/// <returns></returns>
		private bool SplitList(int row, int splitPage)
		{
			// Replaces a row with two rows that share its cache, path tag and document id: one
			// from from to splitPage − 1, and one from splitPage to to. For example, row 3–10
			// split at 6 gives 3–5 followed by 6–10. Returns false without change when splitPage
			// is 1, the row covers one page, or splitPage is not in (from, to].
			string fullpath = "";
			int lv4data = 0;
			if (splitPage == 1)
				return false;
			int fromPage = int.Parse(itemView.Items[row].SubItems[1].Text);
			int toPage = int.Parse(itemView.Items[row].SubItems[2].Text);
			if (!(fromPage < toPage))
				return false;
			if (!(fromPage < splitPage && splitPage <= toPage))
				return false;
			fullpath = itemView.Items[row].SubItems[4].Tag.ToString();
			lv4data = (int)itemView.Items[row].Tag;

			//cache for clone
			SortedList<int, Image> caches = (SortedList<int, Image>)itemView.Items[row].SubItems[0].Tag;

			//up division
			string[] items1 = { itemView.Items[row].SubItems[0].Text, fromPage.ToString(), (splitPage - 1).ToString(), itemView.Items[row].SubItems[3].Text, itemView.Items[row].SubItems[4].Text, "" };

			//down division
			string[] items2 = { itemView.Items[row].SubItems[0].Text, splitPage.ToString(), toPage.ToString(), itemView.Items[row].SubItems[3].Text, itemView.Items[row].SubItems[4].Text, "" };
			// The lower half is inserted first at row; the upper half is then inserted at the same
			// index, which pushes the lower half to row + 1 and leaves the halves in page order.
			itemView.Items[row].Remove();
			itemView.Items.Insert(row, new ListViewItem(items2));

			itemView.Items[row].SubItems[0].Tag = caches;
			itemView.Items[row].SubItems[4].Tag = fullpath;
			itemView.Items[row].Tag = lv4data;
			itemView.Items.Insert(row, new ListViewItem(items1));

			itemView.Items[row].SubItems[0].Tag = caches;
			itemView.Items[row].SubItems[4].Tag = fullpath;
			itemView.Items[row].Tag = lv4data;

			// The page columns are resized to fit the new numbers.
			itemView.AutoResizeColumn(1, ColumnHeaderAutoResizeStyle.ColumnContent);
			itemView.AutoResizeColumn(2, ColumnHeaderAutoResizeStyle.ColumnContent);
			return true;
		}
		/// <summary>
		/// 抽出のbody
		/// </summary>
		/// <param name="row"></param>
		/// <param name="extract1"></param>
		/// <param name="extract2"></param>
		/// <returns></returns>
		private bool ExtractList(int row, int extract1, int extract2)
		{
			ListViewItem lvi = itemView.Items[0];
			int from = int.Parse(lvi.SubItems[1].Text);
			int to = int.Parse(lvi.SubItems[2].Text);
			if (from > to)
				return false;
			// The row is narrowed by rewriting its from and to texts; callers check that the new
			// range lies inside the old one.
			itemView.Items[row].SubItems[1].Text = extract1.ToString();
			itemView.Items[row].SubItems[2].Text = extract2.ToString();
			return true;
		}
		/// <summary>
		/// 回転のbody
		/// </summary>
		/// <param name="flip"></param>
		/// <param name="split"></param>
		private void RotateOperation(RotateFlip flip, bool split)
		{
			// Rotates each selected row by a quarter turn and reloads its preview. With one
			// multi-page row selected it also shows the rotate panel, and when split is true it
			// first cuts that row so the shown page stands alone.
			var viewenum = itemView.SelectedItems.GetEnumerator();
			itemView.BeginUpdate();
			while (viewenum.MoveNext())
			{
				int i = ((ListViewItem)viewenum.Current).Index;

				int fromPage = int.Parse(((ListViewItem)viewenum.Current).SubItems[1].Text);
				int toPage = int.Parse(((ListViewItem)viewenum.Current).SubItems[2].Text);
				if (itemView.SelectedItems.Count == 1 && fromPage != toPage)
				{
					Panel rotatepanel = (Panel)FindControl(this, "rotatePanel");
					CheckBox lorr;
					if (flip == RotateFlip.Left)
						lorr = rotateLeftCheckBox;
					else
						lorr = rotateRightCheckBox;
					rotatepanel.Location = new Point(lorr.Location.X + 2, lorr.Location.Y + lorr.Size.Height);
					rotatepanel.Visible = true;
					if (split)
					{
						// Two splits isolate page c. Row 1–10 at page 4 first becomes 1–3 and
						// 4–10, and i moves to 4–10; splitting that at 5 leaves 4–4, which is the
						// row rotated. When c is the row's first page, the first split fails and
						// only the second one runs.
						int c = int.Parse(pageBox.Text);
						if (SplitList(i, c))
						{
							i++;
							itemView.Items[i].Selected = true;
						}
						if (!SplitList(i, c + 1))
						{
							itemView.Items[i].Selected = true;
						}
					}
				}
				string fullpath = itemView.Items[i].SubItems[4].Tag.ToString();//カレント
				// Current takes the row's page, document and new rotation, and the new degree is
				// written back to column 3 so that later redraws read it.
				Current.pageNumber = int.Parse(pageBox.Text);
				Current.degree = int.Parse(itemView.Items[i].SubItems[3].Text);
				Current.degree = TransDegree(flip, Current.degree);
				itemView.Items[i].SubItems[3].Text = Current.degree.ToString();
				int id = (int)itemView.Items[i].Tag;//カレント
				Current.documentID = id;
				Current.index = i;
				drawbox.Image = null;
				// Only this row's cache link is cleared; rows split from the same file keep
				// theirs. ShowPDF then finds a new empty cache and returns false, leaving the
				// render to the timer.
				itemView.Items[i].SubItems[0].Tag = null;
				ShowPDF(Current.index, Current.documentID, Current.pageNumber, Current.degree);
				itemView.Items[i].Selected = true;
				itemView.Items[i].Focused = true;
			}
			itemView.EndUpdate();
		}
		/// <summary>
		/// 選択色
		/// </summary>
		private void makeColorItemView()
		{
			// Flashes the selected rows red for 100 ms, blocking the UI thread between two
			// refreshes, then restores the window colour.
			foreach (ListViewItem li in itemView.SelectedItems)
			{
				li.BackColor = Color.FromArgb(220, 128, 128);
			}
			itemView.Refresh();
			Thread.Sleep(100);
			foreach (ListViewItem li in itemView.SelectedItems)
			{
				li.BackColor = SystemColors.Window;
			}
			itemView.Refresh();
		}
		/// <param name="hParent"></param>
		/// <param name="stName"></param>
		/// <returns></returns>
		public static Control FindControl(Control hParent, string stName)
		{
			// Depth-first search by Name: a control's children are searched before the control's
			// own name is compared, and the first match is returned, or null if there is none. The
			// lookups in this form start at this, so the names searched for must not repeat.
			foreach (Control hControl in hParent.Controls)
			{
				// Control.HasChildren プロパティを使うと子も探せる
				if (hControl.HasChildren)
				{
					Control hRet = FindControl(hControl, stName);
					if (hRet != null)
					{
						return hRet;
					}
				}
				if (hControl.Name == stName)
				{
					return hControl;
				}
			}
			return null;
		}
		/// <summary>
		/// ズーム
		/// </summary>
		private void setZoom()
		{
			// Scales drawbox from its base size in Tag by the percent in zoomBox1.Tag, keeping the
			// centre fixed. It does nothing while drawbox is hidden. setDrawboxPosition stores a
			// Size in Tag before making drawbox visible; the designer's Tag value is not a Size.
			if (!drawbox.Visible) return;

			Size resource = drawbox.Size;
			if (drawbox.Tag != null)
				resource = (Size)drawbox.Tag;

			double imgZoom = 1.0d;
			imgZoom = (int)zoomBox1.Tag;

			Point center = new Point(drawbox.Left + drawbox.Width / 2, drawbox.Top + drawbox.Height / 2);

			// Math.Round rounds halves to even, so a 263 × 341 base at 150% becomes 394 × 512.
			drawbox.Size = new Size((int)Math.Round(resource.Width * imgZoom / 100), (int)Math.Round(resource.Height * imgZoom / 100));
			drawbox.Location = new Point(center.X - drawbox.Width / 2, center.Y - drawbox.Height / 2);

		}
		#region bgWorker
		/// <summary>
		/// 描画BWのDoWork
		/// </summary>
		private void renderWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			CacheStruct cs = (CacheStruct)e.Argument;
			Image drawimg = null;
			try
			{
				// This runs off the UI thread. A failed render is swallowed and the struct is
				// still returned, so the page stays missing from the cache and the timer asks for
				// it again.
				// The library and the row's cache are shared with the UI thread, so the check, the
				// render of the row's own document and the add run under the library's lock.
				lock (DPL.library)
				{
					if (!cs.caches.ContainsKey(cs.pageNumber))
					{
						DPL.library.SelectDocument(cs.documentID);
						// The page is rendered at the DPI in effect when the worker runs, not the
						// DPI in effect when it was queued.
						drawimg = renderer.RenderPage(cs.pageNumber, DPI);

						cs.caches.Add(cs.pageNumber, drawimg);
					}
				}
				e.Result = cs;
			}
			catch (Exception ex)
			{
				e.Result = cs;
			}
		}
		/// <summary>
		/// 描画BWのRunWorkerCompleted
		/// </summary>
		private void renderWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// Runs on the UI thread after a render. The result is drawn only if the preview is
			// still empty and the same row and page are still current; otherwise the rendered page
			// just stays in the cache for later.
			CacheStruct cs = (CacheStruct)e.Result;
			SortedList<int, Image> caches = cs.caches;
			itemView.BeginUpdate();
			try
			{
				lock (DPL.library)
				{
					// When the page is still missing after the worker, the struct's list is stored
					// on the row again.
					if (cs.caches.Count == 0 || (cs.caches.Count != 0 && !cs.caches.ContainsKey(cs.pageNumber)))
						itemView.Items[cs.index].SubItems[0].Tag = caches;

					if (drawbox.Image == null && Current.index == cs.index && Current.pageNumber == cs.pageNumber)
					{
						// If the render failed, this lookup throws and the empty catch leaves the
						// preview blank, so the timer asks again on its next tick.
						Image drawimg = (Image)caches[cs.pageNumber].Clone();
						drawimg.RotateFlip(RotateFlipType.RotateNoneFlipNone);
						// The rotation is read from the row at completion time, so a rotation made
						// while the worker ran is applied.
						int degree = int.Parse(itemView.Items[cs.index].SubItems[3].Text);
						if (degree == 90)
							drawimg.RotateFlip(RotateFlipType.Rotate90FlipNone);
						else if (degree == 180)
							drawimg.RotateFlip(RotateFlipType.Rotate180FlipNone);
						else if (degree == 270)
							drawimg.RotateFlip(RotateFlipType.Rotate270FlipNone);

						drawbox.Image = drawimg;
						instructions.Text = "[" + itemView.Items[cs.index].SubItems[1].Text + "-" + itemView.Items[cs.index].SubItems[2].Text + "] " + Lang.label1 + "  " + itemView.Items[cs.index].SubItems[0].Text;
						Current.pageNumber = cs.pageNumber;
						setDrawboxPosition(degree);
					}
				}
			}
			catch (Exception ex)
			{
			}
			finally
			{
				itemView.EndUpdate();
			}
		}
		#endregion
		/// <summary>
		/// formのロード
		/// </summary>
		private void MainForm_Load(object sender, EventArgs e)
		{
			//ちらつき対策
			int style = NativeMethods.SendMessage(itemView.Handle, LVM_GETEXTENDEDLISTVIEWSTYLE, 0, (IntPtr)0);
			// Turns on the list view's native double buffering by OR-ing the style bit into its
			// current extended style.
			style |= LVS_EX_DOUBLEBUFFER;
			NativeMethods.SendMessage(itemView.Handle, LVM_SETEXTENDEDLISTVIEWSTYLE, 0, (IntPtr)style);

			if (Settings.Default.nextLanguage.Equals("English"))
				englishToolStripMenuItem.Checked = true;
			else if (Settings.Default.nextLanguage.Equals("Japanese"))
				japaneseToolStripMenuItem.Checked = true;
			else
				autoToolStripMenuItem.Checked = true;
			// A saved size of 0 × 0 means none was stored, so the default 721 × 645 is used.
			if (Settings.Default.FormSize != new Size(0, 0))
				this.Size = Settings.Default.FormSize;
			else
				this.Size = new Size(721, 645);
			// A saved DPI of 0, or one outside 48, 72, 96 and 120, falls back to 72 with its menu
			// item checked.
			if (Settings.Default.selectedDPI != 0)
			{
				DPI = Settings.Default.selectedDPI;
				if (DPI == 72)
					dPIToolStripMenuItem1.Checked = true;
				else if (DPI == 48)
					dPIToolStripMenuItem.Checked = true;
				else if (DPI == 96)
					dPIToolStripMenuItem2.Checked = true;
				else if (DPI == 120)
					dPIToolStripMenuItem3.Checked = true;
				else
				{
					dPIToolStripMenuItem1.Checked = true;
					DPI = 72;
				}
			}
			else
			{
				dPIToolStripMenuItem1.Checked = true;
				DPI = 72;
			}
			//itemviewを前回のサイズに合わせる
			itemView.Columns[0].Width = Settings.Default.itemViewHeader0;
			itemView.Columns[1].Width = Settings.Default.itemViewHeader1;
			itemView.Columns[2].Width = Settings.Default.itemViewHeader2;
			itemView.Columns[3].Width = Settings.Default.itemViewHeader3;
			itemView.Columns[4].Width = Settings.Default.itemViewHeader4;
			splitContainer1.SplitterDistance = Settings.Default.splitcontainerDistance;
		}
		/// <summary>
		/// Shwon
		/// </summary>
		private void MainForm_Shown(object sender, EventArgs e)
		{
			// The command-line arguments include the program path itself; Open skips it along with
			// every other non-PDF argument. SelectedIndexChanged is detached while the rows are
			// added.
			string[] args = Environment.GetCommandLineArgs();
			itemView.SelectedIndexChanged -= new EventHandler(itemView_SelectedIndexChanged);
			itemView.BeginUpdate();
			Open(args);
			itemView.EndUpdate();
			itemView.SelectedIndexChanged += new EventHandler(itemView_SelectedIndexChanged);
			// Selecting row 0 fires SelectedIndexChanged. When several files opened, Current
			// points at the last one, so row 0 is loaded instead. With one file the index already
			// matches, and the preview queued by Open stays.
			if (itemView.Items.Count != 0)
			{
				itemView.MultiSelect = false;
				itemView.Items[0].Selected = true;
				itemView.Items[0].Focused = true;
				itemView.MultiSelect = true;
			}
		}
		//シャットダウン
		private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Unsaved edits ask for confirmation, and No cancels the close. Otherwise Reset
			// deletes the temporary files and the settings are stored.
			if (edited)
			{
				if (MessageBox.Show(Lang.Dialog01, Lang.Title03, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
				{
					e.Cancel = true;
					return;
				}
			}
			Reset();
			if (englishToolStripMenuItem.Checked)
				Settings.Default.nextLanguage = "English";
			else if (japaneseToolStripMenuItem.Checked)
				Settings.Default.nextLanguage = "Japanese";
			else
				Settings.Default.nextLanguage = "Auto";
			// While the window is maximized, a fixed 730 × 730 is saved in place of the maximized
			// size.
			if (this.WindowState != FormWindowState.Maximized)
				Settings.Default.FormSize = this.Size;
			else
				Settings.Default.FormSize = new Size(730, 730);
			// The checked DPI item is stored; with none checked, 72 is stored.
			if (dPIToolStripMenuItem1.Checked)
				Settings.Default.selectedDPI = 72;
			else if (dPIToolStripMenuItem.Checked)
				Settings.Default.selectedDPI = 48;
			else if (dPIToolStripMenuItem2.Checked)
				Settings.Default.selectedDPI = 96;
			else if (dPIToolStripMenuItem3.Checked)
				Settings.Default.selectedDPI = 120;
			else
			{
				Settings.Default.selectedDPI = 72;
			}
			//itemviewのカラム幅を記録
			Settings.Default.itemView = itemView;
			Settings.Default.itemViewHeader0 = itemView.Columns[0].Width;
			Settings.Default.itemViewHeader1 = itemView.Columns[1].Width;
			Settings.Default.itemViewHeader2 = itemView.Columns[2].Width;
			Settings.Default.itemViewHeader3 = itemView.Columns[3].Width;
			Settings.Default.itemViewHeader4 = itemView.Columns[4].Width;
			Settings.Default.splitcontainerDistance = splitContainer1.SplitterDistance;
			Settings.Default.Save();
		}
		//自動にする
		private void autoToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Shared by the three language items. All are unchecked and the clicked one is
			// checked, the choice is saved, and the culture and Lang texts are applied at once.
			englishToolStripMenuItem.Checked = false;
			japaneseToolStripMenuItem.Checked = false;
			autoToolStripMenuItem.Checked = false;
			((ToolStripMenuItem)sender).Checked = true;
			if (englishToolStripMenuItem.Checked)
				Settings.Default.nextLanguage = "English";
			else if (japaneseToolStripMenuItem.Checked)
				Settings.Default.nextLanguage = "Japanese";
			else
				Settings.Default.nextLanguage = "Auto";
			Settings.Default.Save();
			initializeUICulture();
			InitializeUIMessage();
		}
		//DPIを変える
		private void dPIToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Shared by the four DPI items: the clicked one becomes the only checked item and sets
			// DPI. Only an actual change clears the preview and every cache, so picking the
			// current item again does nothing more.
			dPIToolStripMenuItem.Checked = false;
			dPIToolStripMenuItem1.Checked = false;
			dPIToolStripMenuItem2.Checked = false;
			dPIToolStripMenuItem3.Checked = false;
			((ToolStripMenuItem)sender).Checked = true;
			int formerDPI = DPI;
			if (dPIToolStripMenuItem1.Checked)
				DPI = 72;
			else if (dPIToolStripMenuItem.Checked)
				DPI = 48;
			else if (dPIToolStripMenuItem2.Checked)
				DPI = 96;
			else if (dPIToolStripMenuItem3.Checked)
				DPI = 120;
			else
			{
				DPI = 72;
			}
			if (formerDPI != DPI)
			{
				drawbox.Image = null;
				ExpireCache();
			}
		}
		//最新版を確認
		private void updateToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Runs the update checker found next to the executable and blocks the UI until it
			// exits. Exit code 2 starts the update executer and quits, with edited cleared so
			// closing does not prompt; 3 opens the web page; any other code does nothing. Failures
			// to start the checker are swallowed.
			string exeDir = System.IO.Path.GetDirectoryName(Application.ExecutablePath);
			string updateChecker = System.IO.Path.Combine(exeDir, "CyneLorUpdateChecker.exe");
			if (!File.Exists(updateChecker))
			{
				MessageBox.Show("アップデートチェッカーが見つかりませんでした。\r\n中止します。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			try
			{
				System.Diagnostics.Process p = System.Diagnostics.Process.Start(updateChecker,"-forsell");
				p.WaitForExit();
				int returnValue = p.ExitCode;
				if (returnValue == 2)
				{
					string updateExecuter = Path.Combine(exeDir, "CyneLorUpdateExecuter.exe");
					System.Diagnostics.Process.Start(updateExecuter, "-forsell");
					edited = false;
					Application.Exit();
				}
				else if (returnValue == 3)
				{
					try
					{
						System.Diagnostics.Process.Start("https://contoso.example/");
					}
					catch
					{
						MessageBox.Show("webページを開けませんでした。");
					}
					return;
				}
				else
				{
					return;
				}
			}
			catch
			{
			}
		}
		//既存DocをCloseしてExit
		private void toolStripButton4_Click(object sender, EventArgs e)
		{
			// Application.Exit raises FormClosing, so the unsaved-edits prompt and the settings
			// save still run, and the prompt can cancel the exit.
			Application.Exit();
		}
		//ファイルopen
		private void openStrip_Click(object sender, EventArgs e)
		{
			// The open dialog allows several files; only .pdf paths become rows.
			OpenFileDialog ofd = new OpenFileDialog();
			ofd.FileName = "";
			ofd.Filter = Lang.DialogOpen1;
			ofd.FilterIndex = 1;
			ofd.RestoreDirectory = true;
			ofd.CheckFileExists = true;
			ofd.CheckPathExists = true;
			ofd.Multiselect = true;
			if (ofd.ShowDialog() == DialogResult.OK)
			{
				// SelectedIndexChanged is detached across Open and the selection of the last row,
				// which Open has already made current, and it is put back on both paths.
				itemView.SelectedIndexChanged -= new EventHandler(itemView_SelectedIndexChanged);
				itemView.BeginUpdate();
				if (!Open(ofd.FileNames))
				{
					itemView.EndUpdate();
					itemView.SelectedIndexChanged += new EventHandler(itemView_SelectedIndexChanged);
					return;
				}
				itemView.MultiSelect = false;
				itemView.Items[itemView.Items.Count - 1].Selected = true;
				itemView.Items[itemView.Items.Count - 1].Focused = true;
				itemView.MultiSelect = true;
				pageBox.Focus();
				itemView.EndUpdate();
				itemView.SelectedIndexChanged += new EventHandler(itemView_SelectedIndexChanged);
			}
		}
		//保存
		private void saveStrip_Click(object sender, EventArgs e)
		{
			// Opens SaveForm in merge mode over the whole list; the dialog result is not used
			// here.
			if (itemView.Items.Count == 0)
			{
				MessageBox.Show(Lang.Dialog11, Lang.Title01, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			//saveform
			SaveForm sf = new SaveForm();
			DPL.library.SelectDocument(Current.documentID);
			sf.saveAsMerge = true;
			sf.View = itemView;
			// The default output name replaces ".pdf" and then ".PDF" in the shown row's path with
			// "_merged.pdf", so report.pdf becomes report_merged.pdf; Tag keeps that default.
			sf.textBox1.Text = itemView.Items[Current.index].SubItems[4].Text.Replace(".pdf", "_merged.pdf"); //saveform
			sf.textBox1.Text = sf.textBox1.Text.Replace(".PDF", "_merged.pdf");
			sf.textBox1.Tag = sf.textBox1.Text;
			sf.label10.Visible = false;
			sf.prefix.Visible = false;
			sf.Text = Lang.saveForm05;
			sf.checkBox1.Enabled = true;
			if (sf.ShowDialog() == DialogResult.OK)
			{
			}
		}
		//分けて保存
		private void saveEachStrip_Click(object sender, EventArgs e)
		{
			// Opens SaveForm in per-row mode. The base name is the shown row's path with ".pdf"
			// removed, the prefix controls are shown, and checkBox1 is disabled.
			DPL.library.SelectDocument(Current.documentID);
			if (itemView.Items.Count == 0)
			{
				MessageBox.Show(Lang.Dialog11, Lang.Title01, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			SaveForm sf = new SaveForm();
			DPL.library.SelectDocument(Current.documentID);
			sf.View = itemView;
			sf.saveAsMerge = false;
			sf.textBox1.Text = itemView.Items[Current.index].SubItems[4].Text.Replace(".pdf", "");
			sf.textBox1.Tag = itemView.Items[Current.index].SubItems[4].Text.Replace(".pdf", "");
			sf.label10.Visible = true;
			sf.prefix.Visible = true;
			sf.Text = Lang.saveForm04;
			sf.checkBox1.Enabled = false;
			sf.ShowDialog();
		}
		//回転パネルの出し入れ
		private void rotatePanel_VisibleChanged(object sender, EventArgs e)
		{
			//workercontrol
			if (rotatePanel.Visible)
			{
				// While the rotate panel is open, the MouseEnter handlers that move focus to
				// pageBox are detached, because moving focus away from the rotate check box would
				// run its Leave handler and close the panel. Each handler is removed twice because
				// the extract panel paths can attach it twice; removing a handler that is not
				// attached does nothing.
				drawbox.MouseEnter -= new EventHandler(drawbox_MouseEnter);
				canvas.MouseEnter -= new EventHandler(canvas_MouseEnter);
				drawbox.MouseEnter -= new EventHandler(drawbox_MouseEnter);
				canvas.MouseEnter -= new EventHandler(canvas_MouseEnter);
				RadioButton rotateAll = (RadioButton)FindControl(this, "rotateAll");
				// Each time the panel opens, rotating the whole row is selected.
				rotateAll.Checked = true;
			}
			else
			{
				drawbox.MouseEnter += new EventHandler(drawbox_MouseEnter);
				canvas.MouseEnter += new EventHandler(canvas_MouseEnter);
			}
		}
		//左回転のチェック
		private void rotateLeftCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			// Unchecking hides the rotate panel, and checking with no selection is undone.
			// Checking also unchecks Right, whose handler hides the panel. Then either the panel
			// is shown for a single multi-page row, or the selection is rotated at once and the
			// box unchecks itself, which re-enters this handler and only hides the panel.
			if (itemView.Items.Count == 0 || itemView.SelectedItems.Count == 0)
			{
				rotateLeftCheckBox.Checked = false;
				return;
			}
			Panel rotatepanel = (Panel)FindControl(this, "rotatePanel");
			if (!rotateLeftCheckBox.Checked)
			{
				rotatepanel.Visible = false;
				return;
			}
			if (rotateRightCheckBox.Checked)
				rotateRightCheckBox.Checked = false;

			if (itemView.SelectedItems.Count == 1 && int.Parse(itemView.SelectedItems[0].SubItems[1].Text) != int.Parse(itemView.SelectedItems[0].SubItems[2].Text))
			{
				rotatepanel.Location = new Point(rotateLeftCheckBox.Location.X + 2, rotateLeftCheckBox.Location.Y + rotateLeftCheckBox.Size.Height);
				rotatepanel.Visible = true;
			}
			else
			{
				itemView.SelectedIndexChanged -= new EventHandler(itemView_SelectedIndexChanged);
				itemView.BeginUpdate();
				RotateOperation(RotateFlip.Left, false);
				rotateLeftCheckBox.Checked = false;
				itemView.EndUpdate();
				itemView.SelectedIndexChanged += new EventHandler(itemView_SelectedIndexChanged);
			}
			// edited is set even when only the panel was opened.
			edited = true;
		}
		//右回転のチェック
		private void rotateRightCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			// Mirrors the left handler for a clockwise quarter turn.
			if (itemView.Items.Count == 0 || itemView.SelectedItems.Count == 0)
			{
				rotateRightCheckBox.Checked = false;
				return;
			}
			Panel rotatepanel = (Panel)FindControl(this, "rotatePanel");
			if (!rotateRightCheckBox.Checked)
			{
				rotatepanel.Visible = false;
				return;
			}
			if (rotateLeftCheckBox.Checked)
				rotateLeftCheckBox.Checked = false;
			if (itemView.SelectedItems.Count == 1 && int.Parse(itemView.SelectedItems[0].SubItems[1].Text) != int.Parse(itemView.SelectedItems[0].SubItems[2].Text))
			{
				rotatepanel.Location = new Point(rotateRightCheckBox.Location.X + 2, rotateRightCheckBox.Location.Y + rotateRightCheckBox.Size.Height);
				rotatepanel.Visible = true;
			}
			else
			{
				itemView.SelectedIndexChanged -= new EventHandler(itemView_SelectedIndexChanged);
				itemView.BeginUpdate();
				RotateOperation(RotateFlip.Right, false);
				rotateRightCheckBox.Checked = false;
				itemView.EndUpdate();
				itemView.SelectedIndexChanged += new EventHandler(itemView_SelectedIndexChanged);
			}

			edited = true;
		}
		/// <summary>
		/// 現在ページで分割
		/// </summary>
		private void splitButton_Click(object sender, EventArgs e)
		{
			// Splits the shown row at the shown page, so that page starts the lower half. Several
			// selected rows, a one-page row, or being on the row's first page are refused with a
			// warning.
			if (Current.index == -1) return;
			if (itemView.SelectedItems.Count > 1)
			{
				MessageBox.Show(Lang.Dialog10, Lang.Title01, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			ListViewItem lvi = itemView.Items[Current.index];
			int from = int.Parse(lvi.SubItems[1].Text);
			int to = int.Parse(lvi.SubItems[2].Text);
			if (!(from < to))
			{
				MessageBox.Show(Lang.Dialog08, Lang.Title01, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			//current
			if (int.Parse(pageBox.Text) == from)
			{
				MessageBox.Show(Lang.Dialog09, Lang.Title01, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			// Row 1–10 viewed at page 4 becomes 1–3 and 4–10. Selecting the lower row fires
			// SelectedIndexChanged, which shows it from its first page, page 4.
			int splitRow = lvi.Index;
			SplitList(splitRow, int.Parse(pageBox.Text));
			itemView.Items[splitRow + 1].Selected = true;
			itemView.Items[splitRow + 1].Focused = true;
			edited = true;
		}
		/// <summary>
		/// 分割
		/// </summary>
		private void splitAllButton_Click(object sender, EventArgs e)
		{
			// Splits the shown row into one row per page, then selects the first of them.
			if (Current.index == -1) return;
			if (itemView.SelectedItems.Count > 1)
			{
				MessageBox.Show(Lang.Dialog10, Lang.Title01, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			itemView.SelectedIndexChanged -= new EventHandler(itemView_SelectedIndexChanged);
			itemView.BeginUpdate();
			ListViewItem lvi = itemView.Items[Current.index];
			int from = int.Parse(lvi.SubItems[1].Text);
			int to = int.Parse(lvi.SubItems[2].Text);
			if (!(from < to))
			{
				MessageBox.Show(Lang.Dialog08, Lang.Title01, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				itemView.EndUpdate();
				itemView.SelectedIndexChanged += new EventHandler(itemView_SelectedIndexChanged);
				return;
			}
			int splitRow = Current.index;
			int init = splitRow;
			// Each pass splits off the page at splitRow and moves on to the remainder: row 3–6
			// becomes 3–3, 4–4, 5–5 and 6–6 after three passes.
			for (int i = from; i < to; i++)
			{
				SplitList(splitRow, i + 1);
				splitRow++;
			}
			splitRow = init;
			itemView.Items[init].Selected = true;
			itemView.Items[init].Focused = true;
			// The scroll bar now spans the single page of the selected row.
			scrollBar.Maximum = int.Parse(itemView.Items[Current.index].SubItems[2].Text);
			scrollBar.Minimum = int.Parse(itemView.Items[Current.index].SubItems[1].Text);
			scrollBar.Value = int.Parse(itemView.Items[Current.index].SubItems[1].Text);
			itemView.EndUpdate();
			edited = true;
			itemView.SelectedIndexChanged += new EventHandler(itemView_SelectedIndexChanged);
		}
		/// <summary>
		/// 抽出のTextBox用 数値だけ許可
		/// </summary>
		private void fromBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Only digits and backspace get through; every other key press is marked handled.
			if((e.KeyChar < '0' || e.KeyChar > '9') && e.KeyChar != '\b')
				e.Handled = true;
		}
		/// <summary>
		/// 抽出のTextBox用 数値だけ許可
		/// </summary>
		private void toBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			if ((e.KeyChar < '0' || e.KeyChar > '9') && e.KeyChar != '\b')
				e.Handled = true;
		}
		/// <summary>
		/// extractPanelの表示非表示
		/// </summary>
		private void extractPanel_VisibleChanged(object sender, EventArgs e)
		{
			//workercontrol
			if (extractPanel.Visible)
			{
				// Detaches the focus-moving MouseEnter handlers while the extract panel is open,
				// for the same reason as with the rotate panel.
				drawbox.MouseEnter -= new EventHandler(drawbox_MouseEnter);
				canvas.MouseEnter -= new EventHandler(canvas_MouseEnter);
				drawbox.MouseEnter -= new EventHandler(drawbox_MouseEnter);
				canvas.MouseEnter -= new EventHandler(canvas_MouseEnter);
			}
			else
			{
				drawbox.MouseEnter += new EventHandler(drawbox_MouseEnter);
				canvas.MouseEnter += new EventHandler(canvas_MouseEnter);
			}
		}
		/// <summary>
		/// 抽出の処理
		/// </summary>
		private void extractButton_Click(object sender, EventArgs e)
		{
			// Narrows the shown row to just the shown page. This is refused when several rows are
			// selected or when the row already covers one page.
			if (Current.index == -1) return;
			if (itemView.SelectedItems.Count > 1)
			{
				MessageBox.Show(Lang.Dialog10, Lang.Title01, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			if (itemView.Items[Current.index].SubItems[1].Text == itemView.Items[Current.index].SubItems[2].Text)
			{
				MessageBox.Show(Lang.Dialog23, Lang.Title01, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			int i = itemView.Items[Current.index].Index;
			ExtractList(i, int.Parse(pageBox.Text), int.Parse(pageBox.Text));
			itemView.Items[i].Selected = true;
			itemView.Items[i].Focused = true;
			edited = true;
		}
		//抽出パネルの出し入れ
		private void extractCustomButton_CheckedChanged(object sender, EventArgs e)
		{
			// Checking fills the range boxes with the shown row's range and opens the extract
			// panel; unchecking closes it. Without rows or a shown row, the check is undone.
			if (itemView.Items.Count == 0 || Current.index == -1)
			{
				extractCustomButton.Checked = false;
				return;
			}
			Control extractpanel = FindControl(this, "extractPanel");
			TextBox fromBox = (TextBox)FindControl(this, "fromBox");
			TextBox toBox = (TextBox)FindControl(this, "toBox");
			if (extractCustomButton.Checked)
			{
				fromBox.Text = itemView.Items[Current.index].SubItems[1].Text;
				toBox.Text = itemView.Items[Current.index].SubItems[2].Text;
				((Panel)extractpanel).Visible = true;
				drawbox.MouseEnter -= new EventHandler(drawbox_MouseEnter);
				canvas.MouseEnter -= new EventHandler(canvas_MouseEnter);
			}
			else
			{
				((Panel)extractpanel).Visible = false;
				// Together with extractPanel_VisibleChanged, this attaches each handler twice; the
				// double removals in the VisibleChanged handlers undo both.
				drawbox.MouseEnter += new EventHandler(drawbox_MouseEnter);
				canvas.MouseEnter += new EventHandler(canvas_MouseEnter);
			}
		}
		/// <summary>
		/// 削除
		/// </summary>
		private void deleteButton_Click(object sender, EventArgs e)
		{
			// Removes the selected rows and picks a new shown row at the old index, clamped to the
			// last row, or resets the form when no rows remain. A document is passed to
			// fileOP.ExpireDocuments only when no remaining row has the same path tag, since split
			// rows share it.
			try
			{
				if (itemView.Items.Count == 0)
					return;
				// The timer is detached so no render starts while rows are being removed; it is
				// reattached in finally.
				drawTimer.Tick -= new EventHandler(drawTimer_Tick);
				int removeRow = Current.index;
				itemView.BeginUpdate();
				var viewenum = itemView.SelectedItems.GetEnumerator();
				while (viewenum.MoveNext())
				{
					string removeFullPath = (string)((ListViewItem)viewenum.Current).SubItems[4].Tag;
					itemView.Items.Remove((ListViewItem)viewenum.Current);
					bool flag = false;
					foreach (ListViewItem lvi in itemView.Items)
					{
						string fullPath = (string)lvi.SubItems[4].Tag;
						if (removeFullPath == fullPath)
							flag = true;
					}
					if (!flag)
						fileOP.ExpireDocuments(removeFullPath);
				}
				// Example: with five rows and the last one shown (index 4) deleted, index 4 is
				// past the end and becomes 3.
				if (removeRow != 0 && itemView.Items.Count != 0)
				{
					//upper limit
					if (removeRow > itemView.Items.Count - 1)
						removeRow = itemView.Items.Count - 1;
					itemView.Items[removeRow].Selected = true;
					itemView.Items[removeRow].Focused = true;
					pageBox.Text = itemView.Items[removeRow].SubItems[1].Text;
					Current.pageNumber = int.Parse(pageBox.Text);
					Current.index = removeRow;
					// The new row's document, first page, rotation and range are copied into
					// Current and the scroll bar.
					Current.documentID = (int)itemView.SelectedItems[0].Tag;
					Current.degree = int.Parse(itemView.Items[Current.index].SubItems[3].Text);
					scrollBar.Maximum = int.Parse(itemView.Items[Current.index].SubItems[2].Text);
					scrollBar.Minimum = int.Parse(itemView.Items[Current.index].SubItems[1].Text);
					scrollBar.Value = int.Parse(itemView.Items[Current.index].SubItems[1].Text);
				}
				else if (removeRow == 0 && itemView.Items.Count != 0)
				{
					itemView.Items[0].Selected = true;
					itemView.Items[0].Focused = true;
					pageBox.Text = itemView.Items[removeRow].SubItems[1].Text;
					Current.pageNumber = int.Parse(pageBox.Text);
					Current.index = 0;
					Current.documentID = (int)itemView.SelectedItems[0].Tag;
					Current.degree = int.Parse(itemView.Items[Current.index].SubItems[3].Text);
					scrollBar.Maximum = int.Parse(itemView.Items[Current.index].SubItems[2].Text);
					scrollBar.Minimum = int.Parse(itemView.Items[Current.index].SubItems[1].Text);
					scrollBar.Value = int.Parse(itemView.Items[Current.index].SubItems[1].Text);
				}
				else if (itemView.Items.Count == 0)
				{
					drawbox.Visible = false;
					Reset();
				}

			}
			catch
			{
				// Any failure leaves page 1 and an empty scroll bar.
				pageBox.Text = "1";
				scrollBar.Maximum = 0;
			}
			finally
			{
				// Clearing the image lets the timer draw the newly shown row.
				drawbox.Image = null;
				if (itemView.Items.Count == 0)
				{
					drawbox.Image = null;
				}
				drawTimer.Tick += new EventHandler(drawTimer_Tick);
				itemView.EndUpdate();
			}
		}
		//クリア
		private void deleteAllButton_Click(object sender, EventArgs e)
		{
			try
			{
				// Reset walks the rows to delete their temporary files, so it runs before they are
				// cleared.
				Reset();
				itemView.Items.Clear();
				drawbox.Visible = false;
			}
			catch
			{
			}
			finally
			{
				// The scroll bar and page box return to their empty values whether or not clearing
				// succeeded.
				scrollBar.Maximum = 0;
				pageBox.Text = "1";
				drawbox.Visible = false;
				drawbox.Image = null;
			}
		}
		//移動(上)
		private void upButton_Click(object sender, EventArgs e)
		{
			// Moves each selected row one place up, going through the selection in list order, so
			// a block of rows shifts together. Nothing moves when the first selected row is
			// already at the top. Current.index follows the last row moved.
			if (itemView.Items.Count == 0 || itemView.SelectedItems.Count == 0 || itemView.SelectedItems[0].Index == 0)
				return;
			itemView.SelectedIndexChanged -= new EventHandler(itemView_SelectedIndexChanged);
			itemView.BeginUpdate();
			ListView.SelectedListViewItemCollection items = itemView.SelectedItems;
			var viewenum = items.GetEnumerator();
			while (viewenum.MoveNext())
			{
				int index = ((ListViewItem)viewenum.Current).Index;
				if (index > 0)
				{
					itemView.Items[index].Remove();
					itemView.Items.Insert(index - 1, (ListViewItem)viewenum.Current);
					itemView.Items[index - 1].Selected = true;
					itemView.Items[index - 1].Focused = true;
					Current.index = index - 1;
				}
			}
			itemView.SelectedIndexChanged += new EventHandler(itemView_SelectedIndexChanged);
			itemView.EndUpdate();
			edited = true;
		}
		private void downButton_Click(object sender, EventArgs e)
		{
			// Moves the selected rows one place down, starting with the lowest selected row so
			// that rows below get out of the way first. Nothing moves when the first selected row
			// is the last row.
			if (itemView.Items.Count == 0 || itemView.SelectedItems.Count == 0 || itemView.SelectedItems[0].Index == itemView.Items.Count - 1)
				return;
			itemView.SelectedIndexChanged -= new EventHandler(itemView_SelectedIndexChanged);
			itemView.BeginUpdate();
			ListView.SelectedListViewItemCollection items = itemView.SelectedItems;
			for (int i = 1; i <= items.Count; i++)
			{
				int index = items[items.Count - i].Index;
				int itemCount = itemView.Items.Count;
				// Only a row that has a row beneath it is moved.
				if (0 <= index && index < itemCount - 1)
				{
					ListViewItem item = items[items.Count - i];
					itemView.Items[index].Remove();
					itemView.Items.Insert(index + 1, item);
					itemView.Items[index + 1].Selected = true;
					itemView.Items[index + 1].Focused = true;
					Current.index = index + 1;
				}
			}
			itemView.EndUpdate();
			edited = true;
			itemView.SelectedIndexChanged += new EventHandler(itemView_SelectedIndexChanged);
		}
		//開く
		private void openPDFButton_Click(object sender, EventArgs e)
		{
			// Opens the selected row's original file with the shell's default program. Several
			// selected rows are refused, a missing file is ignored, and start failures are
			// swallowed.
			if (itemView.Items.Count == 0)
				return;
			if (itemView.SelectedItems.Count > 1)
			{
				MessageBox.Show(Lang.Dialog10, Lang.Title01, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			if (!File.Exists(itemView.Items[Current.index].SubItems[4].Text))
				return;
			try
			{
				if (itemView.Items.Count != 0)
					System.Diagnostics.Process.Start(itemView.SelectedItems[0].SubItems[4].Text);
			}
			catch
			{
			}
		}
		//topaneのimg切り替え
		private void itemView_SelectedIndexChanged(object sender, EventArgs e)
		{

			// Loads a newly selected row. When the first selected row differs from the shown one,
			// Current takes that row's document, first page and rotation, the scroll bar takes its
			// range, and the preview is cleared for ShowPDF or the timer.
			if (itemView.Items.Count == 0 || Current.index == -1 || itemView.SelectedItems.Count == 0)
				return;
			if (Current.index != itemView.SelectedItems[0].Index)
			{
				drawbox.Image = null;
				Current.documentID = (int)itemView.SelectedItems[0].Tag;
				Current.index = itemView.SelectedItems[0].Index;
				Current.pageNumber = int.Parse(itemView.Items[Current.index].SubItems[1].Text);
				Current.degree = int.Parse(itemView.Items[Current.index].SubItems[3].Text);
				scrollBar.Maximum = int.Parse(itemView.Items[Current.index].SubItems[2].Text);
				scrollBar.Minimum = int.Parse(itemView.Items[Current.index].SubItems[1].Text);
				// Setting Value can itself fire scrollBar_ValueChanged, which also updates pageBox
				// and calls ShowPDF.
				scrollBar.Value = int.Parse(itemView.Items[Current.index].SubItems[1].Text);
				pageBox.Text = Current.pageNumber.ToString();
				ShowPDF(Current.index, Current.documentID, Current.pageNumber, Current.degree);
			}
		}
		//formのresize
		private void MainForm_Resize(object sender, EventArgs e)
		{
			// Any resize while a page is shown resets the zoom to 100%, item 6 of the designer
			// list, and refits the page to the new canvas.
			if (!drawbox.Visible)
				return;
			zoomBox1.SelectedIndex = 6;
			zoomBox1.Tag = 100;
			setDrawboxPosition(Current.degree);
			setZoom();
		}
		/// <summary>
		/// Set by OnResize once the form is visible, and cleared by MainForm_ResizeEnd after it
		/// calls ShowPDF again.
		/// </summary>
		private bool resize_flag = false;
		private void MainForm_ResizeEnd(object sender, EventArgs e)
		{
			if (resize_flag)
			{
				ShowPDF(Current.index, Current.documentID, Current.pageNumber, Current.degree);
				resize_flag = false;
			}
		}

		/// <summary>
		/// base.OnResize raises Resize, so MainForm_Resize runs before the flag is set.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			if (this.Visible)
				resize_flag = true;
		}
		/// <summary>
		/// Refits the page when the list and preview panes change width, using the shown row's
		/// rotation.
		/// </summary>
		private void splitContainer1_SplitterMoved(object sender, SplitterEventArgs e)
		{
			if (itemView.Items.Count == 0)
				return;
			int degree = int.Parse(itemView.Items[Current.index].SubItems[3].Text);
			setDrawboxPosition(degree);
		}
		/// <summary>
		/// With Ctrl held, the wheel zooms; otherwise a full notch steps one page within the shown
		/// row's range.
		/// </summary>
		private void MainForm_MouseWheel(object sender, MouseEventArgs e)
		{
			if (itemView.Items.Count == 0 || itemView.FocusedItem == null)
				return;
			if ((ModifierKeys & Keys.Control) == Keys.Control)
			{
				//Zoom IN/OUT 
				double w = 0;
				int zoomValue = (int)zoomBox1.Tag;
				if (e.Delta > 0)
					w += 0.1;
				else
					w -= 0.1;
				// Steps are 10 points up to 100% and 20 above it. From 100, one notch up gives
				// 110, which is above 100, so 120; from 120, one notch down gives 110, then 100;
				// from 100, one notch down gives 90. The result is kept between 10 and 500.
				zoomValue = (int)zoomBox1.Tag + (int)(w * 100);
				if (zoomValue > 100)
					zoomValue += (int)(w * 100);
				if (zoomValue < 10)
					zoomValue = 10;
				else if (zoomValue > 500)
					zoomValue = 500;
				zoomBox1.Tag = zoomValue;
				// The computed zoom is shown as a twelfth list entry at index 11, replacing any
				// earlier one. setZoom is called here because selecting the entry does not run
				// DropDownClosed.
				if (zoomBox1.Items.Count > 11)
					zoomBox1.Items.RemoveAt(11);
				zoomBox1.Items.Add(zoomValue.ToString() + "%");
				zoomBox1.SelectedIndex = 11;
				setZoom();
			}
			else
			{
				// Deltas below 120, such as those from fine-grained wheels, are ignored.
				if (Math.Abs(e.Delta) < 120)
					return;
				int scrollDelta = 0;
				int nowPage = int.Parse(pageBox.Text);
				int maxPage = int.Parse(itemView.Items[Current.index].SubItems[2].Text);
				int minPage = int.Parse(itemView.Items[Current.index].SubItems[1].Text);
				if (e.Delta < 0 && nowPage < maxPage)
					scrollDelta = 1;
				else if (e.Delta > 0 && nowPage > minPage)
					scrollDelta = -1;
				else
					return;
				Current.pageNumber = nowPage + scrollDelta;
				// The range is set before Value so that the new page fits, and the ValueChanged
				// handler then updates the page box and the preview.
				scrollBar.Maximum = maxPage;
				scrollBar.Minimum = minPage;
				scrollBar.Value = Current.pageNumber;
			}
		}
		private void MainForm_MouseEnter(object sender, EventArgs e)
		{
		}
		/// <summary>
		/// Entering the canvas or the page image moves focus to the read-only page box; the pop-up
		/// panels detach these handlers while they are open.
		/// </summary>
		private void canvas_MouseEnter(object sender, EventArgs e)
		{
			pageBox.Focus();
		}
		private void drawbox_MouseEnter(object sender, EventArgs e)
		{
			pageBox.Focus();
		}
		//ページ番号の変更
		private void pageBox_TextChanged(object sender, EventArgs e)
		{
			// pageBox is read-only and is set in code only from numbers, so Parse sees digits; the
			// number is mirrored to pageLabel.
			Current.pageNumber = int.Parse(pageBox.Text);
			pageLabel.Text = pageBox.Text;
			pageLabel.Refresh();
		}
		//スクロールバーに連動
		private void scrollBar_ValueChanged(object sender, EventArgs e)
		{
			// Every page change goes through here: the page box, Current.pageNumber and the
			// preview follow the scroll bar value.
			Current.pageNumber = scrollBar.Value;
			pageBox.Text = scrollBar.Value.ToString();
			drawbox.Image = null;
			ShowPDF(Current.index, Current.documentID, Current.pageNumber, Current.degree);
		}
		//抽出パネルのok
		private void okButton_Click(object sender, EventArgs e)
		{
			// Applies the custom extract range. It is accepted only when both boxes hold numbers,
			// the range differs from the row's current one, from ≤ to, and it lies inside the row.
			// For row 2–9, 3–5 is accepted, while 2–9, 1–5 and 6–4 are refused with a warning and
			// the boxes are reset.
			if (itemView.FocusedItem == null)
				return;
			if (itemView.SelectedItems.Count > 1)
			{
				MessageBox.Show(Lang.Dialog10, Lang.Title01, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			TextBox fromBox = (TextBox)FindControl(this, "fromBox");
			TextBox toBox = (TextBox)FindControl(this, "toBox");
			try
			{
				if (fromBox.Text != string.Empty && toBox.Text != string.Empty && ((int.Parse(itemView.Items[Current.index].SubItems[1].Text) != int.Parse(fromBox.Text) || int.Parse(itemView.Items[Current.index].SubItems[2].Text) != int.Parse(toBox.Text)) && int.Parse(fromBox.Text) <= int.Parse(toBox.Text) && int.Parse(fromBox.Text) >= int.Parse(itemView.Items[Current.index].SubItems[1].Text)) && int.Parse(toBox.Text) <= int.Parse(itemView.Items[Current.index].SubItems[2].Text))
				{
					int index = itemView.SelectedItems[0].Index;
					ExtractList(index, int.Parse(fromBox.Text), int.Parse(toBox.Text));
					itemView.Items[index].Focused = true;
					Current.index = index;
					Current.pageNumber = int.Parse(itemView.Items[index].SubItems[1].Text);
					Current.degree = int.Parse(itemView.Items[index].SubItems[3].Text);
					ShowPDF(Current.index, Current.documentID, Current.pageNumber, Current.degree);
				}
				else
				{
					MessageBox.Show(Lang.Dialog23, Lang.Title01, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					fromBox.Text = itemView.Items[Current.index].SubItems[1].Text;
					toBox.Text = itemView.Items[Current.index].SubItems[2].Text;
					return;
				}
			}
			catch
			{
			}
			// After a success, or after a parse failure such as a number too large for int,
			// unchecking the button closes the panel; after the warning the panel stays open.
			if (extractCustomButton.Checked)
				extractCustomButton.Checked = false;
		}
		//回転パネルのOK
		private void rotateOkButton_Click(object sender, EventArgs e)
		{
			// Reads the direction from whichever rotate box is checked and the scope from the
			// radio buttons, where rotatePart means the shown page is split out first. Unchecking
			// both boxes afterwards closes the panel through their handlers.
			RotateFlip flip = RotateFlip.Right;
			RadioButton rp = (RadioButton)FindControl(this, "rotatePart");
			if (rotateLeftCheckBox.Checked)
				flip = RotateFlip.Left;
			else if (rotateRightCheckBox.Checked)
				flip = RotateFlip.Right;
			if (rp.Checked)
				RotateOperation(flip, true);
			else
				RotateOperation(flip, false);
			rotateRightCheckBox.Checked = false;
			rotateLeftCheckBox.Checked = false;

		}
		//タイマー
		private void drawTimer_Tick(object sender, EventArgs e)
		{
			// Polls every 200 ms: while the preview is empty, it tries the cache and, on a miss,
			// queues a render. This is how cleared previews get redrawn after page, row, rotation
			// or DPI changes.
			if (Current.index == -1 || Current.pageNumber == -1) return;

			if (drawbox.Image == null)
			{
				if (!ShowPDF(Current.index, Current.documentID, Current.pageNumber, Current.degree))
					CachePDF(Current.index, Current.documentID, Current.pageNumber, Current.degree);
			}
		}
		/// <summary>
		/// PDFドラッグ時
		/// </summary>
		private void itemView_DragEnter(object sender, DragEventArgs e)
		{
			// File drops whose first name ends in .pdf, in any case, show a copy cursor. A drag
			// whose data lists the list view's selected-item collection type, as started by
			// itemView_ItemDrag, shows a move cursor instead. For an internal drag the file list
			// is null, but the GetDataPresent test fails first, so the list is never indexed.
			string[] filenames = (string[])e.Data.GetData(DataFormats.FileDrop, false);
			//ファイルの場合は「コピー」のカーソルをつける
			if (e.Data.GetDataPresent(DataFormats.FileDrop) && filenames[0].Substring(filenames[0].Length - 4, 4).ToLower() == ".pdf")
				e.Effect = DragDropEffects.Copy;
			else
			{
				e.Effect = DragDropEffects.None;
			}

			for (int i = e.Data.GetFormats().Length - 1; i >= 0; i--)
			{
				if (e.Data.GetFormats()[i].Equals("System.Windows.Forms.ListView+SelectedListViewItemCollection"))
					e.Effect = DragDropEffects.Move;
			}
		}
		/// <summary>
		/// itermのドラッグ＆ドロップ
		/// </summary>
		private void itemView_DragDrop(object sender, DragEventArgs e)
		{
			//ドロップされたデータを取得
			string[] filenames = (string[])e.Data.GetData(DataFormats.FileDrop, false);
			// Dropped files are opened and the last row is selected; any other drop is a row move.
			if (filenames != null)
			{
				itemView.SelectedIndexChanged -= new EventHandler(itemView_SelectedIndexChanged);
				itemView.BeginUpdate();
				Open(filenames);
				itemView.EndUpdate();
				itemView.SelectedIndexChanged += new EventHandler(itemView_SelectedIndexChanged);
				int count = itemView.Items.Count;
				if (count != 0)
				{
					itemView.MultiSelect = false;
					itemView.Items[count - 1].Selected = true;
					itemView.Items[count - 1].Focused = true;
					itemView.MultiSelect = true;
				}
			}
			else //内部移動
			{
				//ドロップされたアイテムの添え字を取得
				Point pt = itemView.PointToClient(new Point(e.X, e.Y));
				// Dropping outside any row does nothing.
				ListViewItem item = itemView.GetItemAt(pt.X, pt.Y);
				if (item == null)
					return;
				int index = item.Index;
				//選択アイテム
				ListViewItem lvi = new ListViewItem();
				// Only the first selected row moves: its clone is inserted at the target and the
				// original is removed. Dropping row 4 on row 1 leaves it at 1, but dropping row 1
				// on row 4 leaves it at 3, because removing the original shifts it up.
				lvi = itemView.SelectedItems[0];
				//コピー
				ListViewItem cloneItem = (ListViewItem)lvi.Clone();

				//指定の位置に選択アイテムのコピーを挿入
				itemView.Items.Insert(index, cloneItem);

				//元の選択アイテムを削除
				itemView.Items.Remove(lvi);

				//挿入したアイテムを選択状態にする
				cloneItem.Selected = true;
				cloneItem.Focused = true;
				Current.index = cloneItem.Index;
			}

		}
		/// <summary>
		/// アイテムのドラッグ開始時
		/// </summary>
		private void itemView_ItemDrag(object sender, ItemDragEventArgs e)
		{
			// DoDragDrop blocks until the drop finishes, so SelectedIndexChanged stays detached
			// through itemView_DragDrop as well.
			itemView.SelectedIndexChanged -= new EventHandler(itemView_SelectedIndexChanged);
			//ドラッグ開始
			itemView.DoDragDrop(itemView.SelectedItems, DragDropEffects.Move);
			itemView.SelectedIndexChanged += new EventHandler(itemView_SelectedIndexChanged);
		}
		/// <summary>
		/// カラムクリックイベント(ソート用)
		/// </summary>
		private void itemView_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			// クリックされた列が、今までクリックされた列と同じかどうかを確認
			if (e.Column == lvwColumnSorter.SortColumn)
			{
				// 順番を、昇順から降順に、または降順から昇順に切り替えます
				if (lvwColumnSorter.Order == SortOrder.Ascending)
				{
					lvwColumnSorter.Order = SortOrder.Descending;
				}
				else
				{
					lvwColumnSorter.Order = SortOrder.Ascending;
				}
			}
			else
			{
				// クリックされた列にこれまで入れられていた Index をセットし、昇順でソートする準備をします
				lvwColumnSorter.SortColumn = e.Column;
				lvwColumnSorter.Order = SortOrder.Ascending;
			}

			// ListView の Sort メソッドを呼び出して、リストを並び替えます
			// Current.index follows the shown row to its new place.
			ListViewItem currentItem = Current.index >= 0 ? itemView.Items[Current.index] : null;
			itemView.Sort();
			if (currentItem != null)
				Current.index = currentItem.Index;
		}
		/// <summary>
		/// テキストドラッグ中
		/// </summary>
		private void itemView_DragOver(object sender, DragEventArgs e)
		{

		}
		/// <summary>
		/// extract panelが消えた
		/// </summary>
		private void extractCustomButton_Leave(object sender, EventArgs e)
		{
			// Losing focus closes the extract panel unless the pointer is over it, so a click into
			// the panel's boxes keeps it open. The panel rectangle and the pointer are both taken
			// in the panel's client coordinates.
			Control extractpanel = FindControl(this, "extractPanel");
			Rectangle rt = GetWindowRectangle(extractpanel);
			Point ssp = MousePosition;
			Point sop = extractpanel.PointToClient(ssp);
			bool a = rt.Contains(sop);
			if (!a)
				extractCustomButton.Checked = false;
		}
		/// <summary>
		/// 回転panelが消えた(左)
		/// </summary>
		private void rotateLeftCheckBox_Leave(object sender, EventArgs e)
		{
			// Applies the same test to the rotate panel. When the pointer is over it, focus
			// returns to the check box, so a later Leave runs the test again.
			Panel rotatepanel = (Panel)FindControl(this, "rotatePanel");
			Rectangle rt = GetWindowRectangle(rotatepanel);

			Point ssp = MousePosition;
			Point sop = rotatepanel.PointToClient(ssp);
			bool a = rt.Contains(sop);
			if (!a)
				rotateLeftCheckBox.Checked = false;
			else
				rotateLeftCheckBox.Focus();
		}
		/// <summary>
		/// 回転panelが消えた(右)
		/// </summary>
		private void rotateRightCheckBox_Leave(object sender, EventArgs e)
		{
			Control rotatepanel = FindControl(this, "rotatePanel");
			Rectangle rt = GetWindowRectangle(rotatepanel);
			Point ssp = MousePosition;
			Point sop = rotatepanel.PointToClient(ssp);
			bool a = rt.Contains(sop);
			if (!a)
				rotateRightCheckBox.Checked = false;
			else
				rotateRightCheckBox.Focus();
		}
		/// <summary>
		/// コントロール間の位置を測る
		/// </summary>
		/// <param name="ctrl"></param>
		/// <returns></returns>
		private Rectangle GetWindowRectangle(Control ctrl)
		{
			// Returns a control's outer bounds in its own client coordinates: the origin is offset
			// by any border, and the size is Bounds.Size. A form's Bounds are already in screen
			// coordinates, so no parent is needed.
			if (ctrl is Form)
			{
				Point p1 = ctrl.PointToClient(ctrl.Bounds.Location);
				Rectangle r1 = new Rectangle(p1, ctrl.Bounds.Size);
				return r1;
			}
			Point ptLoc = ctrl.Parent.PointToScreen(ctrl.Bounds.Location);
			Point pt = ctrl.PointToClient(ptLoc);
			Rectangle r = new Rectangle(pt, ctrl.Bounds.Size);
			return r;
		}
		/// <summary>
		/// canvasクリック時
		/// </summary>
		private void canvas_Click(object sender, EventArgs e)
		{
			// Clicking the preview area moves focus to the page box.
			pageBox.Focus();
			pageBox.SelectionStart = pageBox.SelectionStart;
		}
		/// <summary>
		/// drawboxクリック時
		/// </summary>
		private void drawbox_Click(object sender, EventArgs e)
		{
			pageBox.Focus();
			pageBox.SelectionStart = pageBox.SelectionStart;
		}
		/// <summary>
		/// webメニュー
		/// </summary>
		private void webToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Opens the web page with the shell's default handler.
			System.Diagnostics.Process.Start("https://contoso.example/");
		}

		private void helpToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Opens the help PDF next to the executable with the default viewer, or reports that
			// it is missing; start failures are swallowed.
			string exeDir = System.IO.Path.GetDirectoryName(Application.ExecutablePath);
			string updateChecker = System.IO.Path.Combine(exeDir, "CyneLorHelp.pdf");
			if (!File.Exists(updateChecker))
			{
				MessageBox.Show("ヘルプが見つかりませんでした。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			try
			{
				System.Diagnostics.Process.Start(updateChecker);
			}
			catch
			{
			}
		}

		private void versionToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Shows the full file version with all its parts, unlike the three-part menu text.
			System.Diagnostics.FileVersionInfo versionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
			string version = versionInfo.FileVersion.ToString();
			MessageBox.Show("CyneLor Version :  " + version, "version infomation",
							MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		private void itemView_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
		{
		}

		/// <summary>
		/// previewのドラッグ
		/// </summary>
		private void drawbox_MouseDown(object sender, MouseEventArgs e)
		{
			// Records the button and pointer position; only the left button starts a pan and shows
			// the move cursor.
			DraggingButton = e.Button;
			DraggingOldX = e.X;
			DraggingOldY = e.Y;
			switch (DraggingButton)
			{
				case MouseButtons.Left:
					IsDragging = true;
					this.Cursor = Cursors.SizeAll;
					break;
			}
		}
		/// <summary>
		/// Update of preview position
		/// </summary>
		private void drawbox_MouseMove(object sender, MouseEventArgs e)
		{
			if (IsDragging && DraggingButton == MouseButtons.Left)
			{
				// Pointer deltas in drawbox coordinates accumulate in OriginX/Y and are added to
				// the current location.
				OriginX += e.X - DraggingOldX;
				OriginY += e.Y - DraggingOldY;
				int newXLocation = drawbox.Location.X + (int)Math.Round(OriginX);
				int newYLocation = drawbox.Location.Y + (int)Math.Round(OriginY);
				// Horizontal limit: an image wider than the canvas may not be dragged so far that
				// a gap opens at either side, while a narrower image must stay inside the canvas.
				// When a step would break the limit in the direction of travel, the axis keeps its
				// location and its offset resets to 0.
				if (drawbox.Width > canvas.Width)
				{
					if (newXLocation > 0 && DraggingOldX <= e.X || (newXLocation < (canvas.Width - drawbox.Width) && DraggingOldX >= e.X))
					{
						newXLocation = drawbox.Location.X;
						OriginX = 0;
					}
				}
				else
				{
					if (newXLocation < 0 && DraggingOldX >= e.X || (newXLocation > (canvas.Width - drawbox.Width) && DraggingOldX <= e.X))
					{
						newXLocation = drawbox.Location.X;
						OriginX = 0;
					}
				}


				// The same rule applies vertically, using heights.
				if (drawbox.Height > canvas.Height)
				{
					if (newYLocation > 0 && DraggingOldY <= e.Y || (newYLocation < (canvas.Height - drawbox.Height) && DraggingOldY >= e.Y))
					{
						newYLocation = drawbox.Location.Y;
						OriginY = 0;
					}
				}
				else
				{
					if (newYLocation < 0 && DraggingOldY >= e.Y || (newYLocation > (canvas.Height - drawbox.Height) && DraggingOldY <= e.Y))
					{
						newYLocation = drawbox.Location.Y;
						OriginY = 0;
					}
				}

				drawbox.Location = new Point(newXLocation, newYLocation);
				// The last position is updated after the move, so the next delta is measured from
				// here.
				this.DraggingOldX = e.X;
				this.DraggingOldY = e.Y;
			}

		}

		/// <summary>
		/// Opening the list removes the computed twelfth entry, so only the standard values appear.
		/// </summary>
		private void zoomBox1_DropDown(object sender, EventArgs e)
		{
			if (zoomBox1.Items.Count > 11)
				zoomBox1.Items.RemoveAt(11);
		}

		/// <summary>
		/// After the list closes, a choice from the standard entries becomes the zoom percent, with
		/// its text parsed into Tag after removing "%". If index 11 is reported, the computed value
		/// in Tag is added back and reselected. With nothing selected, the current Tag is
		/// reapplied.
		/// </summary>
		private void zoomBox1_DropDownClosed(object sender, EventArgs e)
		{
			if (!drawbox.Visible) return;
			if (zoomBox1.SelectedIndex == 11)
			{
				zoomBox1.Items.Add(((int)zoomBox1.Tag).ToString() + "%");
				zoomBox1.SelectedIndex = 11;
			}
			else if (zoomBox1.SelectedIndex != -1)
			{

				string tmp5 = zoomBox1.Items[zoomBox1.SelectedIndex].ToString().Replace("%", "");
				zoomBox1.Tag = int.Parse(tmp5);
			}
			setZoom();
		}
		/// <summary>
		/// Ends a left-button pan and restores the cursor; releasing any button clears
		/// DraggingButton.
		/// </summary>
		private void drawbox_MouseUp(object sender, MouseEventArgs e)
		{
			switch (e.Button)
			{
				case MouseButtons.Left:
					IsDragging = false;
					this.Cursor = Cursors.Default;
					break;
			}
			DraggingButton = MouseButtons.None;
		}
	}
}
