/*
 * Rewrites a PDF in place. The file is first moved aside to a fixed temp copy, then rebuilt at its
 * original path by merging every page of that copy into a new document. The writer runs in smart
 * mode, may apply AES-256 encryption, and sets the chosen PDF version. The document info fields
 * are carried across. If anything fails after the original is deleted, the temp copy is put back,
 * and the temp copy is always removed at the end. IsFileExistsAndLocked separately probes whether
 * an existing file can be opened for read/write.
 */
using System;
using System.IO;
using System.Text;
using iText.Kernel.Pdf;
using iText.Kernel.Utils;
using NLog;

namespace PDFReducer
{
    class iTextOperations 
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Every call uses this one fixed file in the system temp folder.
        /// </summary>
        private static string TEMPPATH = Path.GetTempPath();
        private static string TEMPFILE = "_temp.pdf";

        /// <summary>
        /// The same path is both source and destination: its content is read back from the temp
        /// copy and the result is written to the path itself. Returns 0 on success and -1 on any
        /// caught failure.
        /// </summary>
        public static int MergePDF(string newpath, string userpassword, string ownerpassword, int permissions, string version)
        {
            PdfWriter writer = null;
            PdfReader reader = null;
            bool deleted = false;
            try
            {
                // Copying with overwrite before deleting keeps a full backup of the original. The
                // deleted flag then tells the catch block whether a restore is needed.
                File.Copy(newpath, TEMPPATH + TEMPFILE, true);
                logger.Debug("copied path:" + newpath);
                File.Delete(newpath);
                deleted = true;
                logger.Debug("deleted path:" + newpath);

                // The version defaults to 1.7. Only "14", "15", "16" and "17" change it, so "15"
                // gives PDF_1_5, while an empty or unknown value keeps 1.7.
                PdfVersion v = PdfVersion.PDF_1_7;
                if (version == "14")
                {
                    v = PdfVersion.PDF_1_4;
                }
                else if (version == "15")
                {
                    v = PdfVersion.PDF_1_5;
                }
                else if (version == "16")
                {
                    v = PdfVersion.PDF_1_6;
                }
                else if (version == "17")
                {
                    v = PdfVersion.PDF_1_7;
                }
                byte[] userpass = null;
                byte[] ownerpass = null;
                // Encryption is applied only when at least one password is non-empty.
                if (userpassword != string.Empty || ownerpassword != string.Empty)
                {
                    WriterProperties writerProperties = new WriterProperties();
                    
                    if (userpassword == string.Empty)
                    {
                        userpass = null;
                    }
                    else
                    {
                        logger.Debug("Userpassword set");
                        // The password string is turned into bytes with the platform's default
                        // encoding.
                        userpass = Encoding.Default.GetBytes(userpassword);
                    }
                    if (ownerpassword == string.Empty)
                    {
                        // With no owner password, the permission value from -t is replaced by 3900
                        // and the user password bytes are reused as the owner password.
                        permissions = 3900;
                        ownerpass = userpass;
                    }
                    else
                    {
                        logger.Debug("Ownerpassword set");

                        ownerpass = Encoding.Default.GetBytes(ownerpassword);
                    }
                    logger.Debug("Set security");
                    writerProperties.SetStandardEncryption(userpass, ownerpass, permissions, EncryptionConstants.ENCRYPTION_AES_256);
                    
                    writerProperties.SetPdfVersion(v);
                    // Smart mode makes iText reuse identical objects such as shared fonts and
                    // images when writing, which keeps the output smaller.
                    writer = new PdfWriter(newpath, writerProperties).SetSmartMode(true);
                    logger.Debug("Set security end.");
                }
                else
                {
                    WriterProperties writerProperties = new WriterProperties();
                    writerProperties.SetPdfVersion(v);
                    writer = new PdfWriter(newpath, writerProperties).SetSmartMode(true);

                }
                // The reader opens the temp copy, since the original path is now the writer's
                // target.
                reader = new PdfReader(TEMPPATH + TEMPFILE);

                PdfDocument mergeDoc = new PdfDocument(writer);

                PdfDocument sourceDoc = new PdfDocument(reader);
                // The new document starts with its own info dictionary, so author, creator,
                // keywords, producer, subject, title and trapped are copied from the source.
                var sourceInfo = sourceDoc.GetDocumentInfo();
                mergeDoc.GetDocumentInfo().SetAuthor(sourceInfo.GetAuthor());
                mergeDoc.GetDocumentInfo().SetCreator(sourceInfo.GetCreator());
                mergeDoc.GetDocumentInfo().SetKeywords(sourceInfo.GetKeywords());
                mergeDoc.GetDocumentInfo().SetProducer(sourceInfo.GetProducer());
                mergeDoc.GetDocumentInfo().SetSubject(sourceInfo.GetSubject());
                mergeDoc.GetDocumentInfo().SetTitle(sourceInfo.GetTitle());
                mergeDoc.GetDocumentInfo().SetTrapped(sourceInfo.GetTrapped());
                logger.Debug("path:" + newpath);
                PdfMerger merger = new PdfMerger(mergeDoc);
                // Pages 1 through the source's page count are copied, meaning the whole document.
                merger.Merge(sourceDoc, 1, sourceDoc.GetNumberOfPages());
                logger.Debug("close merger");
                merger.Close();

                logger.Debug("close reader");
                reader.Close();
                logger.Debug("close writer");
                writer.Close();

                mergeDoc.Close();
                sourceDoc.Close();
                return 0;
            }
            catch (Exception e)
            {
                logger.Error("Error -1 " + e.Message + ":" + e.ToString());
                // 書き出しと読み込みを閉じて、元のファイルを一時フォルダーから戻す
                writer?.Close();
                reader?.Close();
                if (deleted)
                {
                    // The original is restored only if it was already deleted; a failure during
                    // the copy leaves the original untouched.
                    File.Copy(TEMPPATH + TEMPFILE, newpath, true);
                }
                return -1;
            }
            finally
            {
                //ファイルを削除
                File.Delete(TEMPPATH + TEMPFILE);
            }
        }

        /// <summary>
        /// Returns true only when the file exists and opening it for read/write raises an
        /// IOException while the file is still present. A missing file or any other exception type
        /// gives false.
        /// </summary>
        public static bool IsFileExistsAndLocked(string path)
        {
            if (File.Exists(path))
            {
                //ファイルが存在していれば
                FileStream fs = null;

                // With FileShare.ReadWrite, the open fails only when another handle denies that
                // sharing.
                try
                {
                    //開く
                    fs = new FileStream(
                        path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
                }
                catch (DirectoryNotFoundException e)
                {
                    //ディレクトリが見つからなかった時
                    logger.Error("Error:" + e.Message + ":" + e.ToString());
                    // The file or its folder vanished between the existence check and the open, so
                    // it is reported as not locked.
                    return false;
                }
                catch (FileNotFoundException e)
                {
                    //ファイルが見つからなかった時
                    logger.Error("Error:" + e.Message + ":" + e.ToString());
                    return false;
                }
                catch (IOException e)
                {
                    //その他でファイルが開けなかった時
                    if (File.Exists(path))
                    {
                        //ファイルが存在しているのならば失敗を返す
                        //ファイルが存在していないのならば何もせず通過
                        return true;
                    }
                    // The file disappeared during the IOException case; after logging, control
                    // falls through to return false.
                    logger.Error("Error:" + e.Message + ":" + e.ToString());
                }
                catch (Exception e)
                {
                    //その他のエラー
                    logger.Error("Error:" + e.Message + ":" + e.ToString());
                    // Other failures, for example access denial, are logged and not treated as a
                    // lock.
                    return false;
                }
                finally
                {
                    //ファイルを閉じる
                    if (fs != null)
                    {
                        // The probe's own stream is closed so the check itself does not leave the
                        // file held open.
                        fs.Close();
                    }
                }

            }
            return false;
        }


    }
}
