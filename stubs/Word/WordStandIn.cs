// Stand-in for Microsoft Word, a host program that can't run here: the class that COM activation of
// Word's class id reaches (through stubs/ole32.c). It opens a file that exists and exports it as PDF
// with LibreOffice (soffice --headless --convert-to pdf). It does not check the document's password,
// runs no macros and saves nothing.
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    [Guid("000209FF-0000-0000-C000-000000000046")]
    public class WordStandIn : Application, Documents
    {
        public Documents Documents => this;
        public dynamic WordBasic => this;

        public void DisableAutoMacros()
        {
        }

        public void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
        }

        public Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly,
            ref object AddToRecentFiles, ref object PasswordDocument, ref object PasswordTemplate,
            ref object Revert, ref object WritePasswordDocument, ref object WritePasswordTemplate,
            ref object Format, ref object Encoding, ref object Visible, ref object OpenAndRepair,
            ref object DocumentDirection, ref object NoEncodingDialog, ref object XMLTransform)
        {
            var fileName = (string)FileName;
            if (!File.Exists(fileName))
            {
                throw new COMException("Word can't open " + fileName);
            }
            return new DocumentStandIn(fileName);
        }
    }

    public class DocumentStandIn : Document
    {
        private readonly string _fileName;

        public DocumentStandIn(string fileName)
        {
            _fileName = fileName;
        }

        public void Activate()
        {
        }

        public void ExportAsFixedFormat(string OutputFileName, WdExportFormat ExportFormat, bool OpenAfterExport,
            WdExportOptimizeFor OptimizeFor, WdExportRange Range, int From, int To, WdExportItem Item,
            bool IncludeDocProps, bool KeepIRM, WdExportCreateBookmarks CreateBookmarks,
            bool DocStructureTags, bool BitmapMissingFonts, bool UseISO19005_1,
            ref object FixedFormatExtClassPtr)
        {
            // LibreOffice names the PDF after the document, so it writes into a folder of its own
            // and the PDF is then copied to the name asked for.
            var outDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(outDir);
            try
            {
                var soffice = Process.Start(new ProcessStartInfo("soffice",
                    "--headless --convert-to pdf --outdir \"" + outDir + "\" \"" + _fileName + "\"")
                    { UseShellExecute = false });
                soffice.WaitForExit();
                var pdf = Path.Combine(outDir, Path.GetFileNameWithoutExtension(_fileName) + ".pdf");
                if (!File.Exists(pdf))
                {
                    throw new COMException("No PDF could be made of " + _fileName);
                }
                File.Copy(pdf, OutputFileName, true);
            }
            finally
            {
                Directory.Delete(outDir, true);
            }
        }

        public void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
        }
    }
}
