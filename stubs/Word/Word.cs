// Stand-in for Word's interop assembly (Microsoft.Office.Interop.Word), which NuGet does not serve:
// only the types and members that Form1.cs calls. Each interface has a Guid of its own, since Mono
// crashes when two interfaces of one class share an IID.
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("3F276ECC-3E84-458B-B409-D688FD0EBA5E")]
    public interface _Application
    {
        Documents Documents { get; }
        dynamic WordBasic { get; }
        void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument);
    }

    [ComImport, Guid("B9B51753-30CB-4DFF-9576-42DAE249290F")]
    public interface Application : _Application
    {
    }

    [ComImport, Guid("BE385073-5BB9-43B8-955A-2AA5C979F032")]
    public interface Documents
    {
        Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly,
            ref object AddToRecentFiles, ref object PasswordDocument, ref object PasswordTemplate,
            ref object Revert, ref object WritePasswordDocument, ref object WritePasswordTemplate,
            ref object Format, ref object Encoding, ref object Visible, ref object OpenAndRepair,
            ref object DocumentDirection, ref object NoEncodingDialog, ref object XMLTransform);
    }

    [ComImport, Guid("675F3F50-CCAA-4343-9369-F7677AA85F9B")]
    public interface _Document
    {
        void Activate();
        void ExportAsFixedFormat(string OutputFileName, WdExportFormat ExportFormat, bool OpenAfterExport,
            WdExportOptimizeFor OptimizeFor, WdExportRange Range, int From, int To, WdExportItem Item,
            bool IncludeDocProps, bool KeepIRM, WdExportCreateBookmarks CreateBookmarks,
            bool DocStructureTags, bool BitmapMissingFonts, bool UseISO19005_1,
            [Optional] ref object FixedFormatExtClassPtr);
        void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument);
    }

    [ComImport, Guid("5C2B4A8E-1F6D-4E0B-9A37-8D21C6F4B913")]
    public interface Document : _Document
    {
    }

    /// <summary>
    /// Each enum here has a single member worth 0, whereas in Word's interop assembly
    /// wdExportFormatPDF is 17, wdExportDocumentWithMarkup is 7 and wdExportCreateHeadingBookmarks
    /// is 1.
    /// </summary>
    public enum WdExportFormat { wdExportFormatPDF }
    public enum WdExportOptimizeFor { wdExportOptimizeForPrint }
    public enum WdExportRange { wdExportAllDocument }
    public enum WdExportItem { wdExportDocumentWithMarkup }
    public enum WdExportCreateBookmarks { wdExportCreateHeadingBookmarks }
    public enum WdSaveOptions { wdDoNotSaveChanges }
}
