/*
 * Produces PDF and image output from page ranges of source PDFs using the Patagames Pdfium
 * library. DevidePDF writes each list item's range to its own numbered PDF or to numbered image
 * files. MergePDF imports every range into one document, retargets internal links and copies
 * matching bookmarks, then saves once. Both load sources through the shared Cache keyed by path,
 * stamp the DocumentProperty metadata, combine each item's rotation with PlusFlips, and may
 * rasterize pages and apply SecurityItem passwords. Both check ViewModels.CancelToken.Token
 * between items and report progress from 0 to 100, turning a missing file, a cancellation or an
 * exception into a false result.
 */
using NLog;
using Patagames.Pdf;
using Patagames.Pdf.Enums;
using Patagames.Pdf.Net;
using Patagames.Pdf.Net.BasicTypes;
using CyneLor.Common.Core;
using static CyneLor.Common.Core.Enums;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace CyneLor.Model
{
	class PDFFactory
	{
		/// <summary>
		/// SetSecurity ORs this into the chosen permission bits, and uses it alone when no
		/// permission was chosen.
		/// </summary>
		private const PdfUserAccessPermission ReservedPermissionBits = unchecked((PdfUserAccessPermission)(-3904));
		/// <summary>
		/// Passed as the permission set when only a user password is given.
		/// </summary>
		private const PdfUserAccessPermission UserOnlyPermissions = unchecked((PdfUserAccessPermission)(-4));
		/// <summary>
		/// The algorithm value passed to every SetPasswordProtection call.
		/// </summary>
		private const EncriptionAlgorithm PasswordAlgorithm = (EncriptionAlgorithm)1;

		/// <summary>
		/// Both objects are held by reference, so edits the caller makes after construction are
		/// seen by later saves.
		/// </summary>
		DocumentProperty dp;
		SecurityItem securityItem;
		private readonly Logger logger = LogManager.GetCurrentClassLogger();
		public PDFFactory(DocumentProperty property, SecurityItem security)
		{
			this.dp = property;
			this.securityItem = security;
		}

		/// <summary>
		/// Checks every source path before writing anything and returns false at the first missing
		/// file. It then creates the output folder if needed and processes each item in a fresh
		/// document, which is disposed after its files are written.
		/// </summary>
		public async Task<bool> DevidePDF(string newpath, List<ListModel> list, int version, int dpi, RasterImageFormat format, int jpgQuality, string prefix, int dpiSplit, int jpgQualitySplit, SaveFileTypeName saveType, IProgress<int> progress)
		{
			try
			{
				foreach (var item in list)
				{
					if (!File.Exists(item.FilePath))
					{
						logger.Warn("The file is Not found. " + item.FilePath);
						return false;
					}
				}
				if (!Directory.Exists(newpath))
				{
					Directory.CreateDirectory(newpath);
				}
				// Progress counts pages across all ranges; tCnt below counts ranges and numbers the
				// files, doneCnt counts the pages of the ranges already written.
				var total = list.Sum(item => int.Parse(item.EndPage) - int.Parse(item.StartPage) + 1);
				var tCnt = 0;
				var doneCnt = 0;
				progress.Report(0);
				int lCnt = list.Count;
				// Incremented before its first use, so image numbering starts at 1.
				int pageCnt = 0;

				foreach (var item in list)
				{
					// Cancellation is only seen between items, so a range already started is
					// written completely.
					if (ViewModels.CancelToken.Token)
                    {
						return false;
                    }
					var path = item.FilePath;
					PdfDocument eachDoc = null;
					// A source is loaded only on first use and then reused from Cache, so later
					// items naming the same file share one PdfDocument.
					if (path != string.Empty && !Cache.ContainsKey(path))
					{
						eachDoc = PdfDocument.Load(path);
						Cache.Add(path, eachDoc);
					}
					if (Cache.ContainsKey(path))
					{
						eachDoc = Cache.Get(path);
					}
					if (eachDoc == null || eachDoc.Pages == null)
					{
						logger.Error("SplitPDF() eachDoc or eachDoc.Pages is null. path: {0}", path);
						return false;
					}
					using (var newDoc = PdfDocument.CreateNew())
					{
						logger.Info("DevidePDF() setPropertyToDoc");
						SetPropertyToDoc(newDoc);
						// Page strings are 1-based. For pages 3 to 5, start is 2 and curCnt is 3.
						// A non-numeric value makes int.Parse throw, which ends in the catch and a
						// false result.
						int start = int.Parse(item.StartPage) - 1;
						int curCnt = int.Parse(item.EndPage) - 1 - start + 1;
						// Page count before import, which is 0 for a new document, so the imported
						// pages begin at this index.
						int dstCnt = newDoc.Pages.Count;

						// ImportPages takes the 1-based range text, such as "3-5", and appends
						// those pages.
						newDoc.Pages.ImportPages(eachDoc, string.Format("{0}-{1}", item.StartPage, item.EndPage), newDoc.Pages.Count);

						for (int i = 0; i < curCnt; i++)
						{
							// The item's rotation is added to the rotation each page carried over
							// from the source.
							newDoc.Pages[dstCnt + i].Rotation = PlusFlips(item.RotationPage, newDoc.Pages[dstCnt + i].Rotation);
						}
						pageCnt++;
						// Zero-padding width comes from the item count. With 12 items, pgLen is 2
						// and the format is "d2".
						int pgLen = lCnt.ToString().Length;
						string filePath = string.Empty;
						// Encryption happens only when enabled and at least one password is
						// non-empty.
						if (securityItem.checkEnabled)
						{
							if (securityItem.userPassword != string.Empty || securityItem.ownerPassword != string.Empty)
							{
								logger.Info("DevidePDF() setSecurity path:{0}", item.FilePath);
								SetSecurity(newDoc);
							}
						}
						if (SaveParameter.rasterize)
						{
							// Pages are reported on the 95-point scale, continuing from the pages
							// already done.
							RasterizeDocument(newDoc, doneCnt, total, progress, dpi, format, jpgQuality);
						}
						if (saveType == SaveFileTypeName.PDF)
						{
							// With prefix "out_", 12 items and tCnt 3, the file is "out_03.pdf".
							// tCnt starts at 0.
							filePath = Path.Combine(newpath, prefix + tCnt.ToString("d" + pgLen.ToString()) + ".pdf");
							newDoc.Save(filePath, SaveFlags.NoIncremental, version);
						}
						else
						{
							// Images are rendered from newDoc, so rotation and any rasterization
							// are already applied.
							for (int p = 0; p < newDoc.Pages.Count; p++)
							{
								// pageCnt grows by one on each page after the range's first, so image
								// numbers run on consecutively: a three-page range after pageCnt 1
								// yields 2, 3, 4.
								if (p > 0)
								{
									pageCnt++;
								}
								string ext = ".jpg";
								if (saveType == SaveFileTypeName.JPG)
								{
									ext = ".jpg";
								}
								else if (saveType == SaveFileTypeName.PNG)
								{
									ext = ".png";
								}
								else if (saveType == SaveFileTypeName.BMP)
								{
									ext = ".bmp";
								}
								// With pgLen 2 and pageCnt 7, the name is prefix + "07" + ext.
								filePath = Path.Combine(newpath, prefix + pageCnt.ToString("d" + pgLen.ToString()) + ext);
								SaveAsImage(newDoc.Pages[p], filePath, dpiSplit, saveType, jpgQualitySplit);
							}
						}


						tCnt++;
						doneCnt += curCnt;
						// With 10 pages in total and 4 done, 40 is reported.
						int percent = doneCnt * 100 / total;
						progress.Report(percent);
					}
				}
				progress.Report(100);
				return true;
			}
			catch (Exception ex)
			{
				// Files written for earlier items stay on disk. Only the message is logged.
				logger.Error("DevidePDF() ex:{0}", ex.Message);
				return false;
			}
		}

		/// <summary>
		/// ImageとしてPDFを保存する。
		/// </summary>
		/// <param name="page"></param>
		/// <param name="savePath"></param>
		/// <param name="dpi"></param>
		/// <param name="saveType"></param>
		/// <param name="jpgQuality"></param>
		public void SaveAsImage(PdfPage page, string savePath, int dpi = 300, SaveFileTypeName saveType = SaveFileTypeName.JPG, int jpgQuality = 70)
		{
			// Page size is in points (1/72 inch). A 612-point width at 300 dpi gives 2550 pixels.
			int width = (int)(page.Width * dpi / 72.0);
			int height = (int)(page.Height * dpi / 72.0);

			// レンダリングビットマップ作成
			using (var bmp = new PdfBitmap(width, height, true, false))
			{
				// The white fill gives pages without their own background a white backdrop instead
				// of a transparent one.
				bmp.FillRect(0, 0, width, height, FS_COLOR.White);

				// DPI指定でレンダリング
				page.Render(bmp, 0, 0, width, height, PageRotate.Normal,
					RenderFlags.FPDF_ANNOT | RenderFlags.FPDF_LCD_TEXT);

				using (Image img = bmp.GetImage())
				{
					// Any other saveType writes no file.
					switch (saveType)
					{
						case SaveFileTypeName.JPG:
							SaveAsJpeg(img, savePath, jpgQuality);
							break;
						case SaveFileTypeName.PNG:
							img.Save(savePath, ImageFormat.Png);
							break;
						case SaveFileTypeName.BMP:
							img.Save(savePath, ImageFormat.Bmp);
							break;
					}
				}
			}
		}

		/// <summary>
		/// JPEG保存の補助メソッド。
		/// </summary>
		/// <param name="image"></param>
		/// <param name="outPath"></param>
		/// <param name="quality"></param>
		void SaveAsJpeg(Image image, string outPath, int quality)
		{
			// First throws if no JPEG encoder is installed, and the caller's catch turns that into
			// a false result.
			var jpegEncoder = ImageCodecInfo.GetImageEncoders()
							 .First(c => c.FormatID == ImageFormat.Jpeg.Guid);
			EncoderParameters encoderParams = new EncoderParameters(1);
			encoderParams.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, quality);
			image.Save(outPath, jpegEncoder, encoderParams);
		}

		/// <summary>
		/// processedPages is a copy, so the caller's counter does not advance. Progress tops out at
		/// 95. In MergePDF, 10 pages make total 20 and tCnt 10, so the first rasterized page
		/// reports 11*95/20 = 52.
		/// </summary>
		public void RasterizeDocument(PdfDocument newDoc, int processedPages, int totalPages, IProgress<int> progress, int dpi = 300, RasterImageFormat format = RasterImageFormat.JPG, int jpgQuality = 80)
		{
			int pageCount = newDoc.Pages.Count;

			// Page count stays the same because RasterizePage inserts one page and deletes one.
			// The loop index therefore keeps pointing at the next page not yet converted.
			for (int index = 0; index < pageCount; index++)
			{
				// Stops between pages, leaving earlier pages as images and later ones unchanged.
				if (ViewModels.CancelToken.Token)
                {
					logger.Warn("MergePDF() Canceled.");
					return;
                }
				RasterizePage(newDoc, index, dpi, format, jpgQuality);
				processedPages++;
				int lPercent = totalPages > 0 ? (processedPages * 95 / totalPages) : 0;
				progress.Report(lPercent);
			}
		}

		/// <summary>
		/// Renders the page to a bitmap, places the bitmap on a new page of the same size right
		/// after it, then deletes the original. The image page ends up at pageIndex.
		/// </summary>
		public void RasterizePage(PdfDocument doc, int pageIndex, int dpi = 300, RasterImageFormat format = RasterImageFormat.JPG, int jpgQuality = 70)
		{
			PdfPage page = doc.Pages[pageIndex];

			int width = (int)(page.Width * dpi / 72.0);
			int height = (int)(page.Height * dpi / 72.0);

			using (var bmp = new PdfBitmap(width, height, true, false))
			{
				bmp.FillRect(0, 0, width, height, FS_COLOR.White);
				page.Render(bmp, 0, 0, width, height, PageRotate.Normal,
					RenderFlags.FPDF_ANNOT | RenderFlags.FPDF_LCD_TEXT);

				PdfPage newPage = doc.Pages.InsertPageAt(pageIndex + 1, page.Width, page.Height); // 新ページ

				var img = PdfImageObject.Create(doc, bmp, 0, 0);
				// The image object is a unit square. This matrix stretches it to the full page in
				// points.
				img.Matrix = new FS_MATRIX(page.Width, 0, 0, page.Height, 0, 0);

				// 圧縮
				switch (format)
				{
					case RasterImageFormat.JPG:
						// Quality runs from 0 to 100, lower meaning smaller and coarser.
						img.EncodeAsJpeg(jpgQuality);
						break;
					case RasterImageFormat.PNG:
						// BMP leaves the image in the library's default encoding.
						img.EncodeAsPng(15);
						break;
					case RasterImageFormat.BMP:
						break;
				}

				newPage.PageObjects.Add(img);
				newPage.GenerateContent();
			}
			doc.Pages.DeleteAt(pageIndex);
		}

		void ImportAcroForm(PdfDocument srcDoc, PdfDocument dstDoc)
		{
			if (!srcDoc.Root.ContainsKey("AcroForm"))
				return;

			var indirectList = Patagames.Pdf.Net.BasicTypes.PdfIndirectList.FromPdfDocument(dstDoc);
			var acro = srcDoc.Root["AcroForm"];
			if (acro == null)
				return;

			var dict = acro.As<Patagames.Pdf.Net.BasicTypes.PdfTypeDictionary>(true)?.Clone(false) as Patagames.Pdf.Net.BasicTypes.PdfTypeDictionary;
			if (dict == null)
				return;

			indirectList.Add(dict);
			dstDoc.Root.SetIndirectAt("AcroForm", indirectList, dict);

			if (dict.ContainsKey("Fields"))
				dict["Fields"].As<Patagames.Pdf.Net.BasicTypes.PdfTypeArray>(true)?.Clear();
			else
				dict["Fields"] = Patagames.Pdf.Net.BasicTypes.PdfTypeArray.Create();

			foreach (Patagames.Pdf.Net.PdfPage Page in dstDoc.Pages)
			{
				if (Page.Annots != null)
					foreach (Patagames.Pdf.Net.Annotations.PdfAnnotation Annot in Page.Annots)
					{
						if (Annot is Patagames.Pdf.Net.Annotations.PdfWidgetAnnotation)
							dict["Fields"].As<Patagames.Pdf.Net.BasicTypes.PdfTypeArray>(true)?.AddIndirect(indirectList, Annot.Dictionary.ObjectNumber);
					}
			}
		}


		/// <summary>
		/// Recursively copies bookmarks whose 0-based source destination lies between startIndex
		/// and endIndex. Each copy points at destBaseNumber + PageIndex + 1 in newDoc. A bookmark
		/// without a destination or outside the range is skipped together with its children.
		/// </summary>
		public void FindBookmark(PdfDocument newDoc, PdfBookmarkCollections newDocBookmarks, int destBaseNumber, PdfBookmarkCollections bookmarks, int startIndex, int endIndex, int iLevel)
		{
			foreach (PdfBookmark bookmark in bookmarks)
			{
				PdfDestination dest = bookmark.Destination;

				if (dest != null)
				{
					if (startIndex <= dest.PageIndex && dest.PageIndex <= endIndex)
					{
						string title = bookmark.Title;

						int pageIndex = destBaseNumber + (dest.PageIndex + 1);

						// Negative targets are skipped. Targets past the end of newDoc are not
						// inserted, but their children are still visited.
						if (pageIndex >= 0)
						{
							PdfDestination destNew = PdfDestination.CreateXYZ(newDoc, pageIndex, null, null, null);
							if (destNew.PageIndex < newDoc.Pages.Count && destNew.PageIndex >= 0)
							{
								newDocBookmarks.InsertAt(newDocBookmarks.Count, title, destNew);
							}

							// The child items are added.
							if (bookmark.Childs.Count > 0)
								FindBookmark(newDoc, newDocBookmarks[newDocBookmarks.Count - 1].Childs, destBaseNumber, bookmark.Childs, startIndex, endIndex, iLevel + 1);
						}
					}
				}
			}
		}



		public void TraverseBookmark(PdfDocument eachDoc, PdfDocument newDoc, int page, PdfBookmarkCollections bookmarks, int iLevel)
		{
			foreach (PdfBookmark bookmark in bookmarks)
			{
				PdfDestination dest = bookmark.Destination;

				string title = bookmark.Title;

				PdfDestination destNew = PdfDestination.CreateXYZ(eachDoc, page, null, null, null);

				if (dest.PageIndex == page)
				{
					newDoc.Bookmarks.InsertAt(iLevel, title, destNew);
				}

				//child items are added
				TraverseBookmark(eachDoc, newDoc, page, bookmark.Childs, iLevel + 1);
			}
		}

		/// <summary>
		/// Subtitle is written into the PDF Subject field.
		/// </summary>
		void SetPropertyToDoc(PdfDocument doc)
		{
			doc.Title = dp.Title;
			doc.Author = dp.Author;
			doc.Subject = dp.Subtitle;
			doc.Keywords = dp.Keywords;
			doc.Producer = dp.Producer;
			doc.Creator = dp.Creator;
			doc.CreationDate = dp.CreationDate;
			doc.ModificationDate = dp.ModificationDate;
		}

		/// <summary>
		/// Works like DevidePDF but builds one document and saves it to newpath. When rasterizing,
		/// total is doubled because each page is counted once on import and once on rasterization.
		/// </summary>
		public bool MergePDF(string newpath, List<ListModel> list, int version, int dpi, RasterImageFormat format, int jpgCompression, SaveFileTypeName saveType, IProgress<int> progress)
		{
			try
			{
				foreach (var item in list)
				{
					if (!File.Exists(item.FilePath))
					{
						logger.Info("The file is Not found. " + item.FilePath);
						return false;
					}
				}

				var total = list.Sum(item => int.Parse(item.EndPage) - int.Parse(item.StartPage) + 1);
				if (SaveParameter.rasterize)
				{
					total *= 2;
				}
				var tCnt = 0;
				using var newDoc = PdfDocument.CreateNew();
				logger.Info("MergePDFRaster() SetPropertyToDoc");
				SetPropertyToDoc(newDoc);
				foreach (var item in list)
				{
					if (ViewModels.CancelToken.Token)
                    {
						logger.Warn("MergePDF() Canceled.");
						return false;
                    }
					var path = item.FilePath;
					PdfDocument eachDoc = null;
					if (path != string.Empty && !Cache.ContainsKey(path))
					{
						eachDoc = PdfDocument.Load(path);
						Cache.Add(path, eachDoc);
					}
					if (Cache.ContainsKey(path))
					{
						eachDoc = Cache.Get(path);
					}
					if (eachDoc == null || eachDoc.Pages == null)
					{
						logger.Error("MergePDF() eachDoc or eachDoc.Pages is null. path: {0}", path);
						return false;
					}


					int start = int.Parse(item.StartPage) - 1;
					int end = int.Parse(item.EndPage) - 1;
					int sp = int.Parse(item.StartPage);
					int ep = int.Parse(item.EndPage);

					int curCnt = int.Parse(item.EndPage) - 1 - start + 1;

					// Rotations are read from the source before import. Index i - start here
					// matches offset i in the imported block.
					List<PageRotate> rotationBackup = new List<PageRotate>();
					for (int i = start; i <= end; i++)
					{
						rotationBackup.Add(eachDoc.Pages[i].Rotation); // バックアップ
					}

					try
					{
						int dstCnt = newDoc.Pages.Count;
						newDoc.Pages.ImportPages(eachDoc, string.Format("{0}-{1}", item.StartPage, item.EndPage), newDoc.Pages.Count);

						for (int i = 0; i < curCnt; i++)
						{
							newDoc.Pages[dstCnt + i].Rotation = PlusFlips(item.RotationPage, rotationBackup[i]);
						}

						// Page count after import. The imported block occupies the last curCnt
						// pages.
						int eachCnt = newDoc.Pages.Count;

						// 最後のページから逆順にスキャンしてリンクを修正
						for (int i = ep; i >= sp; i--)
						{
							// コピーしたページ(ページ番号:1～5)
							if (eachDoc.Pages[i - 1].Links.Count > 0)
							{
								// 1-based position of source page i in newDoc. With eachCnt 7,
								// curCnt 3, sp 3 and i 4, this is 7-3+2 = 6, which is index 5.
								int numDest = eachCnt - curCnt + (i - (sp - 1));
								for (int j = 0; j < eachDoc.Pages[i - 1].Links.Count; j++)
								{
									PdfLink srcLink = eachDoc.Pages[i - 1].Links[j];
									if (srcLink.Destination != null)
									{
										int pageno = srcLink.Destination.PageIndex + 1;
										// Only links pointing into the range are retargeted,
										// shifted by the same offset as the linking page; other
										// links keep their imported destination.
										if (sp <= pageno && pageno <= ep)
										{
											// Assumes the imported page lists its links in the
											// same order as the source page, so index j matches.
											newDoc.Pages[numDest - 1].Links[j].Destination = new PdfDestination(newDoc);
											// For a link on page 4 to page 5, numDest 6 gives
											// index 6+1-1 = 6, which is where source page 5
											// landed.
											newDoc.Pages[numDest - 1].Links[j].Destination.PageIndex = numDest + (pageno - i) - 1;
										}
									}
								}
							}
							// Counts one step per page, whether or not the page has links.
							tCnt++;
							int writeCnt = total > 0 ? (tCnt * 95 / total) : 0;
							progress.Report(writeCnt);
						}

						// Destination
						int destBaseNumber = eachCnt - curCnt - sp;
                        // With 4 earlier pages and range 3 to 5, base is 7-3-3 = 1. Source index 2
                        // (page 3) then maps to 1+2+1 = 4, the first imported page.
                        FindBookmark(newDoc, newDoc.Bookmarks, destBaseNumber, eachDoc.Bookmarks, start, end, 0);
					}
					catch (System.Exception ex)
					{
						// A failure inside one range fails the merge, so no file lacking that range
						// is saved.
						logger.Error("MergePDF() ImportPages error. ex:" + ex.Message);
						return false;
					}
					logger.Info("MergePDF() Index:{0} item:{1}", item.Index, item.FileName);
				}
				// Rasterization runs after all imports and before encryption, with progress
				// continuing from tCnt.
				if (SaveParameter.rasterize)
				{
			        RasterizeDocument(newDoc, tCnt, total, progress, dpi, format, jpgCompression);
				}
				if (securityItem.checkEnabled)
				{
					if (securityItem.userPassword != string.Empty || securityItem.ownerPassword != string.Empty)
					{
						logger.Info("MergePDF() setSecurity");
						SetSecurity(newDoc);
					}
				}
				// When the output path is itself a cached source, the cached copy is disposed and
				// dropped. Later loads then read the newly saved file.
				if (Cache.ContainsKey(newpath))
				{
					Cache.Get(newpath).Dispose();
					Cache.Remove(newpath);
				}
				progress.Report(95);
				newDoc.Save(newpath, SaveFlags.NoIncremental, version);
				newDoc.Dispose();
				progress.Report(100);
				return true;
			}
			catch (Exception ex)
			{
				logger.Error("MergePDF() newpath:{0} ex:{1}", newpath, ex.Message);
				return false;
			}
		}

		/// <summary>
		/// Empty passwords become null. Permission flags are collected only when group2Enabled is
		/// set and an owner password exists.
		/// </summary>
		private void SetSecurity(PdfDocument doc)
		{
			string userpswd = securityItem.userPassword;
			string ownerpswd = securityItem.ownerPassword;
			if (userpswd == string.Empty)
			{
				userpswd = null;
			}
			if (ownerpswd == string.Empty)
			{
				ownerpswd = null;
			}

			PdfUserAccessPermission flag = (PdfUserAccessPermission)0;

			if (securityItem.group2Enabled && ownerpswd != null)
			{
				if (securityItem.print)
				{
					flag = flag | PdfUserAccessPermission.Print | PdfUserAccessPermission.PrintHigh;
				}
				if (securityItem.modify)
				{
					flag |= PdfUserAccessPermission.Modify;
				}
				if (securityItem.comment)
				{
					flag |= PdfUserAccessPermission.Annot;
				}
				if (securityItem.form)
				{
					flag |= PdfUserAccessPermission.FillForm;
				}
				if (securityItem.assembly)
				{
					flag |= PdfUserAccessPermission.Assemble;
				}
				if (securityItem.copy)
				{
					flag |= PdfUserAccessPermission.Copy;
				}
				if (securityItem.accessibility)
				{
					flag |= PdfUserAccessPermission.ExtractText;
				}
			}
			// Without chosen permissions, only the reserved bits are set.
			if (flag == (PdfUserAccessPermission)0)
			{
				flag = ReservedPermissionBits;
			}
			else
			{
				flag = flag | ReservedPermissionBits;
			}
			// With only a user password, that password also serves as the owner password, and the
			// permissions are UserOnlyPermissions.
			if (userpswd != null && ownerpswd == null)
			{
				doc.SetPasswordProtection(userpswd, userpswd, UserOnlyPermissions, true, PasswordAlgorithm);
			}
			else
			{
				doc.SetPasswordProtection(userpswd, ownerpswd, flag, true, PasswordAlgorithm);
			}
		}

		/// <summary>
		/// Left steps the enum down and Right steps it up, wrapping between Normal and Rotate270.
		/// </summary>
		internal static PageRotate TransDegree(RotateFlip flip, PageRotate degree)
		{
			// Relies on the enum members being consecutive in clockwise order. Any other flip
			// value returns the degree unchanged.
			if (flip == RotateFlip.Left)
			{
				if (degree == PageRotate.Normal)
				{
					degree = PageRotate.Rotate270;
				}
				else
				{
					degree = degree - 1;
				}
			}
			else if (flip == RotateFlip.Right)
			{
				if (degree == PageRotate.Rotate270)
				{
					degree = PageRotate.Normal;
				}
				else
				{
					degree = degree + 1;
				}
			}
			return degree;
		}

		/// <summary>
		/// PageRotateの値を足す。PageRotateは時計回りに90度増える。
		/// </summary>
		/// <param name="first"></param>
		/// <param name="second"></param>
		/// <returns></returns>
		public static PageRotate PlusFlips(PageRotate first, PageRotate second){
			// Values outside the four members count as 0 degrees.
			int planeFirst = 0;
			int planeSecond = 0;
			if (first == PageRotate.Normal) planeFirst = 0;
			else if (first == PageRotate.Rotate90) planeFirst = 90;
			else if (first == PageRotate.Rotate180) planeFirst = 180;
			else if (first == PageRotate.Rotate270) planeFirst = 270;
			if (second == PageRotate.Normal) planeSecond = 0;
			else if (second == PageRotate.Rotate90) planeSecond = 90;
			else if (second == PageRotate.Rotate180) planeSecond = 180;
			else if (second == PageRotate.Rotate270) planeSecond = 270;

			int sum = (planeFirst + planeSecond);
			// Sums run from 0 to 540 in steps of 90, so one subtraction keeps the result within 0
			// to 270. For example, 270 + 180 = 450 becomes 90.
			if (sum > 270) {
				sum = sum - 360;
			}
			PageRotate ret = PageRotate.Normal;
			if (sum == 0) {
				ret = PageRotate.Normal;
			} 
			else if (sum == 90) {
				ret = PageRotate.Rotate90;
			} 
			else if (sum == 180) {
				ret = PageRotate.Rotate180;
			} 
			else if (sum == 270) {
				ret = PageRotate.Rotate270;
			}
			return ret;
		}
	}
}
