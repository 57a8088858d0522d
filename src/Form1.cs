/*
 * Converts every file in a chosen folder to PDF through an automated Word instance, looking up
 * each file's open password in a database first. The two folder buttons store their paths,
 * preferring UNC form, in labels that Starta_Click reads. Starta_Konvertering then opens the
 * database connection, starts Word and, for each file with a password, builds the PDF name and
 * calls ConvertToPdf while a ten-second timer watches it. If the timer fires, its handler kills
 * the Word process that StartWord started and clears _word, so the next file starts a new Word.
 * The static fields _word, _wordProcess and icount are shared between the UI thread, the timer
 * thread and the static helpers.
 */
using Microsoft.Office.Interop.Word;
using System;
using System.Data.OleDb;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Application = Microsoft.Office.Interop.Word.Application;

namespace MelleZo
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Null means no Word is running. StopWord, ConvertToPdf's catch and the timer handler set
        /// it to null, and the loop starts Word again when it finds null.
        /// </summary>
        private static Application _word;
        private static Process _wordProcess;
        private OleDbConnection _conn;
        private System.Timers.Timer _timer;
        private int doknummer = 1;
        private string _currentWordFile;
        /// <summary>
        /// Running count of converted files. It is reset at each run, raised by the loop after each
        /// ConvertToPdf and lowered by ConvertToPdf's catch, so a failed file nets zero.
        /// </summary>
        private static int icount;

        public Form1()
        {
            InitializeComponent();
        }

        private void buttondockatalog_Click(object sender, EventArgs e)
        {
            var oFolder = new FolderBrowserDialog();
            oFolder.Description = "Välj katalog där Word dokumenten ligger";
            oFolder.ShowNewFolderButton = false;
            if (oFolder.ShowDialog() == DialogResult.OK)
            {
                // GetUniversalName returns an empty string when the path has no UNC form, such as
                // a local folder, so the selected path is kept as it is.
                var strnetSVtjanst = GetUniversalName(oFolder.SelectedPath);
                labelword.Text = strnetSVtjanst.Length > 0 ? strnetSVtjanst : oFolder.SelectedPath;
            }
        }

        private void buttonpdfkatalog_Click(object sender, EventArgs e)
        {
            var oFolder = new FolderBrowserDialog();
            oFolder.Description = "Välj katalog där konverterade pdf dokumenten skall hamna";
            oFolder.ShowNewFolderButton = true;
            oFolder.RootFolder = Environment.SpecialFolder.MyComputer;
            if (oFolder.ShowDialog() == DialogResult.OK)
            {
                var strnetSVtjanst = GetUniversalName(oFolder.SelectedPath);
                labelpdf.Text = strnetSVtjanst.Length > 0 ? strnetSVtjanst : oFolder.SelectedPath;
            }
        }

        /// <summary>
        /// The whole conversion runs synchronously on the UI thread, so the final message box
        /// appears only after every file has been handled.
        /// </summary>
        private void Starta_Click(object sender, EventArgs e)
        {
            var strWordkatalog = labelword.Text;
            var strPDFkatalog = labelpdf.Text;
            if (string.IsNullOrEmpty(strWordkatalog))
            {
                MessageBox.Show("välj word katalog");
                return;
            }

            if (string.IsNullOrEmpty(strPDFkatalog))
            {
                MessageBox.Show("välj PDF katalog");
                return;
            }

            var start = DateTime.Now;
            MelleZoLog.log("Konvertering word till PDF -START" + start, @".\");
            Starta_Konvertering(strWordkatalog, strPDFkatalog);
            var stop = DateTime.Now;
            MelleZoLog.log("Konvertering word till PDF -SLUT" + stop, @".\");
            MessageBox.Show("Konvertering klar ! ");
        }

        private void Starta_Konvertering(string strWordkatalog, string strPDFkatalog)
        {
            int iantal = 0;
            icount = 0;

            //Start word
            StartWord();
            object oMissing = System.Reflection.Missing.Value;

            var dir = new DirectoryInfo(strWordkatalog);
            // The "*.*" pattern takes every file in the folder, not only Word documents, and each
            // one is looked up in the database.
            var myFiles = dir.GetFiles("*.*");

            // GetConnectionString also sets _strdatabaseowner, which GetPassWord puts into its
            // query, so it must run before the first lookup.
            var connectionstring = GetConnectionString();

            _conn = new OleDbConnection(connectionstring);
            _conn.Open();
            // The ten-second watchdog is started just before each ConvertToPdf and stopped right
            // after it, so it fires only when a single file takes longer than that.
            _timer = new System.Timers.Timer(10000);
            _timer.Elapsed += _timer_Elapsed;
            foreach (var objFile in myFiles)
            {
                var strInputpath = objFile.FullName;
                object osekretess = GetPassWord(objFile.Name);
                iantal++;
                // An empty password means the file has no row in the table, or an empty value
                // there, so the file is skipped and logged.
                if (!string.IsNullOrEmpty(osekretess.ToString()))
                {
                    try
                    {
                        // After a timeout or a failed conversion _word is null, so Word is started
                        // again for this file.
                        if (_word == null)
                        {
                            StartWord();
                        }

                        //SKapa PDF namn
                        var iPoint = objFile.Name.IndexOf('.');
                        // Worked example: "rapport.doc" gives iPoint 7, which yields "rapport"
                        // plus "doc", so the output is "rapportdoc.pdf". A name with no dot gives
                        // iPoint -1; Math.Max makes the first part "" and the second part takes
                        // the whole name, so "rapport" becomes "rapport.pdf".
                        var strPDFnamn = objFile.Name.Substring(0, Math.Max(iPoint, 0));
                        strPDFnamn += objFile.Name.Substring(iPoint + 1);
                        var strPDFpath = strPDFkatalog + @"\" + strPDFnamn + ".pdf";

                        _currentWordFile = objFile.Name;
                        _timer.Start();
                        ConvertToPdf(objFile.FullName, strPDFpath, osekretess);
                        // A watchdog already running finishes before the next file goes on.
                        lock (_timer)
                        {
                            _timer.Stop();
                        }
                        icount++;
                        countPDF.Text = icount.ToString();
                        countPDF.Text = countPDF.Text + " poster konverterade";
                    }
                    catch (Exception ex)
                    {
                        // Reached only by exceptions that ConvertToPdf does not catch itself, such
                        // as StartWord's rethrow. Word is quit so that the next file starts a
                        // fresh instance.
                        MelleZoLog.log("Error in ConvertToPdf ! File: " + objFile.Name,@".\");
                        MelleZoLog.log("ErrorMessage" + ex.Message + ex.InnerException, @".\");
                        StopWord(oMissing);
                    }
                }
                else
                {
                    MelleZoLog.log("Lösenord saknas för: " + objFile.Name,@".\");
                }
            }

            _conn.Close();
            StopWord(oMissing);
            countPDF.Text = icount.ToString();
            countPDF.Text = countPDF.Text + " poster konverterade Allt Klart";
            MelleZoLog.log("Antal lästa dokument : " + iantal, @".\");
            MelleZoLog.log(countPDF.Text, @".\");
        }

        /// <summary>
        /// Passes Missing for all three Quit arguments, so Word's defaults apply. Clearing _word
        /// afterwards tells the next caller to start a new instance.
        /// </summary>
        private static void StopWord(object oMissing)
        {
            if (_word != null)
            {
                ((_Application)_word).Quit(ref oMissing, ref oMissing, ref oMissing);
                _word = null;
            }
        }

        private static void StartWord()
        {
            try
            {
                var userWords = Process.GetProcessesByName("WINWORD").Select(process => process.Id).ToList();
                _word = Activator.CreateInstance(
                    Type.GetTypeFromCLSID(new Guid("000209FF-0000-0000-C000-000000000046"))) as Application;
                // The WINWORD process that was not there before is the one COM started for _word.
                _wordProcess = Process.GetProcessesByName("WINWORD").FirstOrDefault(process => !userWords.Contains(process.Id));
                // Turns off automatic macros so that documents opened by this instance do not run
                // them.
                _word.WordBasic.DisableAutoMacros();
            }
            catch (Exception e)
            {
                MessageBox.Show("Error: " + e.Message);
                MelleZoLog.log("Error: " + e.Message + e.InnerException, @".\");
                // Rethrows: at the start of a run the exception reaches Starta_Click, while inside
                // the loop it lands in the loop's catch.
                throw;
            }
        }

        void _timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // The handler runs on a thread-pool thread. Under the lock that the loop stops the timer
            // with, an event raised before that stop finds the timer stopped and does nothing.
            lock (_timer)
            {
                if (!_timer.Enabled)
                {
                    return;
                }
                _timer.Stop();
                MelleZoLog.log("Konvertering av word till PDF -MISSLYCKADES : " + _currentWordFile,@".\");
                // Only the Word that StartWord started is killed; Word instances the user opened are
                // left. The blocked COM call then fails and lands in a catch.
                if (_wordProcess != null)
                {
                    _wordProcess.Kill();
                }
                _word = null;
            }
        }

        private string _strdatabaseowner;
        /// <summary>
        /// Returns the LOSENORD value of the first row whose DOKNAMN equals the file name, or an
        /// empty string when there is none. The name is bound positionally to the ?, so the
        /// parameter's name has no effect.
        /// </summary>
        private string GetPassWord(string strfilename)
        {
            var loesenord = "";
            var cmd = new OleDbCommand();
            cmd.CommandText = "SELECT LOSENORD FROM " + _strdatabaseowner + ".KQ0P0DOK WHERE DOKNAMN = ?";
            cmd.Parameters.AddWithValue("@DOKNAMN", strfilename);
            cmd.Connection = _conn;
            using (var reader = cmd.ExecuteReader())
            {
                if (reader != null)
                {
                    reader.Read();
                    // Read is called once; HasRows tells whether the query returned a row for it
                    // to land on.
                    if (reader.HasRows)
                    {
                        loesenord = reader[0].ToString();
                    }
                    reader.Dispose();
                }
                cmd.Dispose();
            }
            return loesenord;
        }

        private string GetConnectionString()
        {
            // Builds "provider=" + DataBaseType + ";user id=" + DataBaseUser + "; password=" +
            // DataBasePW + "; data source=" + DataBase from the app settings; a missing key leaves
            // that part empty.
            var connectionstring = "provider=";
            var dataBaseType = System.Configuration.ConfigurationManager.AppSettings["DataBaseType"];
            var dataBaseUser = System.Configuration.ConfigurationManager.AppSettings["DataBaseUser"];
            var dataBasePW = System.Configuration.ConfigurationManager.AppSettings["DataBasePW"];
            var dataBase = System.Configuration.ConfigurationManager.AppSettings["DataBase"];
            _strdatabaseowner = System.Configuration.ConfigurationManager.AppSettings["DataBaseOwner"];
            connectionstring += dataBaseType + ";user id=" + dataBaseUser + "; password=" + dataBasePW + "; data source=" + dataBase;
            return connectionstring;
        }

        /// <summary>
        /// Opens the file read-only with the looked-up password, hidden, not added to recent files
        /// and with repair on, then exports it as PDF and closes it without saving. Any failure is
        /// logged, lowers icount to offset the loop's increment and quits Word, so the caller sees
        /// no exception. A timeout also ends up here, because the killed process makes the pending
        /// COM call fail.
        /// </summary>
        public static void ConvertToPdf(string fileName, string outputFileName, object password)
        {
            object fn = fileName;
            object bFalse = false;
            object bTrue = true;
            object bNotVisible = false;
            object oMissing = System.Reflection.Missing.Value;

            try
            {
                var doc = _word.Documents.Open(ref fn, ref bFalse, ref bTrue,
                    ref bNotVisible, ref password, ref oMissing, ref oMissing, ref oMissing, ref oMissing,
                    ref oMissing, ref oMissing, ref bNotVisible, ref bTrue, ref oMissing, ref oMissing, ref oMissing);
                doc.Activate();

                // The last argument asks for ISO 19005-1 (PDF/A) output. Bookmarks are built from
                // headings, and document properties are left out.
                doc.ExportAsFixedFormat(outputFileName, WdExportFormat.wdExportFormatPDF,
                    false, WdExportOptimizeFor.wdExportOptimizeForPrint, WdExportRange.wdExportAllDocument,
                    0, 0, WdExportItem.wdExportDocumentWithMarkup, false, false,
                    WdExportCreateBookmarks.wdExportCreateHeadingBookmarks,
                    false, false, true);
                object saveOption = WdSaveOptions.wdDoNotSaveChanges;
                ((_Document)doc).Close(ref saveOption, ref oMissing, ref oMissing);
            }
            catch (Exception ex)
            {
                MelleZoLog.log("Error: " + ex.Message + ex.InnerException, @".\");
                icount--;
                StopWord(oMissing);
                _word = null;
            }
        }

        [DllImport("mpr.dll")]
        public static extern uint WNetGetUniversalName(string lpLocalPath,
            uint dwInfoLevel,
            IntPtr lpBuffer,
            ref uint lpBufferSize);

        /// <summary>
        /// Asks mpr.dll for the UNC form of a path on a mapped network drive, at info level 1,
        /// using a 1024-byte buffer from the COM task allocator. A nonzero result, such as for a
        /// local path or a buffer too small, returns an empty string. The buffer is freed before
        /// returning in both cases.
        /// </summary>
        private static string GetUniversalName(string localPath)
        {
            var retVal = string.Empty;
            var infoLevel = 1u;
            var bufferSize = 1024u;
            var lpBuffer = Marshal.AllocCoTaskMem((int)bufferSize);
            var result = WNetGetUniversalName(localPath, infoLevel, lpBuffer, ref bufferSize);
            if (result == 0u)
            {
                retVal = ((UNIVERSAL_NAME_INFO)Marshal.PtrToStructure(lpBuffer,
                    typeof(UNIVERSAL_NAME_INFO))).lpUniversalName;
            }
            Marshal.FreeCoTaskMem(lpBuffer);
            return retVal;
        }
    }
}
