/*
 * Drives Form1 by reflection: Call reaches its private methods by name, and the tests read its
 * controls, its private _timer and _conn fields and the log file MelleZo.log. Each test makes its
 * files in fresh temp folders and writes password rows straight into KQ0P0DOK, using the app
 * settings the program reads. The log and the table are shared by all tests, so log checks look
 * for a line anywhere in the file.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using MySqlConnector;
using Xunit;

namespace MelleZo.Tests
{
    // The program's jobs through Form1 as Program.Main and the buttons join it. Needs the MariaDB server of
    // db-up.sh, LibreOffice, an X display, MONO_IOMAP=all and LD_LIBRARY_PATH at stubs/lib.
    public class Form1Tests
    {
        private static object Call(object form, string method, params object[] args)
        {
            // Static is among the flags so the same helper reaches static methods with a null
            // form; an exception thrown inside the method comes back wrapped in
            // TargetInvocationException.
            return typeof(Form1).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static)
                .Invoke(form, args);
        }

        private static string Log()
        {
            // FileShare.ReadWrite lets the read go ahead while another handle has the log open for
            // writing.
            using (var log = new FileStream("MelleZo.log", FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                return new StreamReader(log).ReadToEnd();
            }
        }

        private static void AddPassword(string file, string password)
        {
            var settings = ConfigurationManager.AppSettings;
            // Deleting before inserting keeps one row per document name, so the tests can rerun
            // without making duplicates.
            using (var connection = new MySqlConnection("Server=" + settings["DataBase"] + ";User ID=" +
                settings["DataBaseUser"] + ";Password=" + settings["DataBasePW"] + ";Database=" + settings["DataBaseOwner"]))
            using (var command = new MySqlCommand("DELETE FROM KQ0P0DOK WHERE DOKNAMN = @name; " +
                "INSERT INTO KQ0P0DOK (DOKNAMN, LOSENORD) VALUES (@name, @password)", connection))
            {
                command.Parameters.AddWithValue("@name", file);
                command.Parameters.AddWithValue("@password", password);
                connection.Open();
                command.ExecuteNonQuery();
            }
        }

        private static string NewFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Fact]
        public void Start_OpensTheWindow()
        {
            // Main runs on a thread of its own so the test can go on polling; invoking it with
            // null arguments works only for an entry point that takes no parameters.
            var main = new Thread(() => typeof(Form1).Assembly.EntryPoint.Invoke(null, null));
            main.Start();
            Form window = null;
            // Polls up to 100 times at 100 ms, about 10 s; if no window appears, window stays null
            // and the next line fails with NullReferenceException instead of an assertion.
            for (var i = 0; i < 100 && window == null; i++)
            {
                Thread.Sleep(100);
                window = Application.OpenForms.OfType<Form1>().FirstOrDefault();
            }
            Assert.Equal("Konvertera word till pdf", window.Text);
            // Close has to run on the form's own thread; the Join then expects Main to return
            // within 10 s of the window closing.
            window.Invoke((Action)window.Close);
            Assert.True(main.Join(10000));
        }

        [Fact]
        public void ChooseFolder_KeepsALocalFolder()
        {
            Assert.Equal("", Call(null, "GetUniversalName", Path.GetTempPath()));
        }

        [Fact]
        public void Convert_MakesPdfsOfDocumentsWithAPassword()
        {
            var word = NewFolder();
            var pdf = NewFolder();
            File.WriteAllText(Path.Combine(word, "rapport.doc"), @"{\rtf1 Rapport}");
            File.WriteAllText(Path.Combine(word, "saknas.doc"), @"{\rtf1 Saknas}");
            File.WriteAllBytes(Path.Combine(word, "trasig.docx"), new byte[] { 0x50, 0x4B, 3, 4, 1, 2, 3 });
            // rapport.doc and trasig.docx get password rows and saknas.doc gets none, so only
            // rapport.doc can end as a PDF.
            AddPassword("rapport.doc", "hemligt");
            AddPassword("trasig.docx", "hemligt");

            using (var form = new Form1())
            {
                // A second run counts its own conversions only.
                for (var run = 0; run < 2; run++)
                {
                    Call(form, "Starta_Konvertering", word, pdf);
                    Assert.Equal("1 poster konverterade Allt Klart", form.Controls["countPDF"].Text);
                }
            }
            // The PDF is named after the document with its dot dropped: rapport.doc gives
            // rapportdoc.pdf.
            Assert.StartsWith("%PDF", File.ReadAllText(Path.Combine(pdf, "rapportdoc.pdf")));
            Assert.Equal(new[] { "rapportdoc.pdf" }, Directory.GetFiles(pdf).Select(Path.GetFileName));
            var log = Log();
            Assert.Contains("Lösenord saknas för: saknas.doc", log);
            Assert.Contains("No PDF could be made of " + Path.Combine(word, "trasig.docx"), log);
            Assert.Contains("Antal lästa dokument : 3", log);
        }

        [Fact]
        public void Watchdog_LogsAConversionThatRunsTooLong()
        {
            var word = NewFolder();
            File.WriteAllText(Path.Combine(word, "lang.doc"), @"{\rtf1 Lang}");
            AddPassword("lang.doc", "hemligt");
            // A Word that the user has open.
            var userWord = Path.Combine(NewFolder(), "WINWORD");
            // A copy of sleep named WINWORD is a running process with Word's name, and it must
            // survive the timer.
            File.Copy("/bin/sleep", userWord);
            using (var user = Process.Start(userWord, "60"))
            using (var form = new Form1())
            {
                Call(form, "Starta_Konvertering", word, NewFolder());
                // An event raised just before the loop stopped the timer, handled after it.
                Call(form, "_timer_Elapsed", null, null);
                Assert.DoesNotContain("MISSLYCKADES : lang.doc", Log());
                // The program's own timer, as it would fire while the conversion still ran.
                var timer = (System.Timers.Timer)typeof(Form1).GetField("_timer", BindingFlags.NonPublic |
                    BindingFlags.Instance).GetValue(form);
                timer.Interval = 1;
                timer.Start();
                Thread.Sleep(1000);
                Assert.False(timer.Enabled);
                Assert.False(user.HasExited);
                user.Kill();
            }
            // The late firing logs lang.doc as failed even though its conversion had already
            // ended.
            Assert.Contains("Konvertering av word till PDF -MISSLYCKADES : lang.doc", Log());
        }

        [Fact]
        public void GetPassWord_ReadsTheDocumentsRow()
        {
            AddPassword("avtal.doc", "hemligt");
            using (var form = new Form1())
            {
                // Starta_Konvertering closes its connection at the end, so the test opens one as it does.
                var conn = typeof(Form1).GetField("_conn", BindingFlags.NonPublic | BindingFlags.Instance);
                // Builds an instance of the type of _conn with the program's own connection
                // string.
                var connection = Activator.CreateInstance(conn.FieldType, Call(form, "GetConnectionString"));
                conn.FieldType.GetMethod("Open").Invoke(connection, null);
                conn.SetValue(form, connection);
                Assert.Equal("hemligt", Call(form, "GetPassWord", "avtal.doc"));
                // A document with no row gives an empty string, not null.
                Assert.Equal("", Call(form, "GetPassWord", "utan-rad.doc"));
            }
        }
    }
}
