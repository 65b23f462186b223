/*
 * Exports chosen layout pages to single-page PDFs and merges them into one file. Each layout is
 * classified by the text of its object named "Drawing": text starting with "ISO SPOOL" marks an
 * isometric page, and any other text marks a spool page. The user picks isometrics in
 * FormSpoolLayoutSelect, and each choice brings in its own page plus every spool page whose key
 * contains the iso name. Each chosen page is captured at 300 dpi into the configured folder or
 * onto the desktop, and MergeMultiplePDF then combines these files into one Spools PDF.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using GarvaVan.View.Forms;
using Rhino;
using Rhino.Commands;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.FileIO;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;


namespace GarvaVan.View.Commands {

    public class CmdCreateSpoolPdf : Command {
        public CmdCreateSpoolPdf() { Instance = this; }

        public static CmdCreateSpoolPdf Instance { get; private set; }

        public override string EnglishName => "npCreateSpoolPdf";

        protected override Result RunCommand(RhinoDoc doc, RunMode mode) {

            RhinoPageView[] pageViews = doc.Views.GetPageViews();
            List<(RhinoPageView, string)> isoViewsWithIsoName = new List<(RhinoPageView, string)>();
            List<(string, string)> isoPageNames = new List<(string, string)>();
            List<(string, string)> spoolPageNames = new List<(string, string)>();

            foreach (var pageView in pageViews) {
                // A page counts only if a text object named Drawing lies in its active viewport;
                // pages without one are reported and left out of both name lists.
                var drawingText = doc.Objects.FindByObjectType(ObjectType.AnyObject).
                    Where(r => r.Attributes.Name == "Drawing" & r.Attributes.ViewportId == pageView.ActiveViewportID).
                    FirstOrDefault() as TextObject;

                if (drawingText == null) {
                    csLogger.msgBox($"Failed to find text object with 'Drawing' name in Layout '{pageView.PageName}'! Title block should remain as generated.");
                    continue;
                }

                string textInGrips = drawingText.TextGeometry.Text;
                if (textInGrips.StartsWith("ISO SPOOL")) {
                    // The key is the drawing text with its prefix removed, e.g. ISO SPOOL 12 gives
                    // 12 and SPOOL NR_12_3 gives 12_3.
                    isoViewsWithIsoName.Add((pageView, textInGrips.Replace("ISO SPOOL ", "")));
                    isoPageNames.Add((textInGrips.Replace("ISO SPOOL ", ""), pageView.PageName));
                } else {
                    isoViewsWithIsoName.Add((pageView, textInGrips.Replace("SPOOL NR_", "")));
                    spoolPageNames.Add((textInGrips.Replace("SPOOL NR_", ""), pageView.PageName));
                }
            }

            pageViews = isoViewsWithIsoName.OrderBy(r => r.Item2).Select(r => r.Item1).ToArray();

            FormSpoolLayoutSelect formSpoolLayoutSelect = new FormSpoolLayoutSelect(isoPageNames.Select(r => r.Item1).ToList());
            formSpoolLayoutSelect.Text = "Select Isometries";
            formSpoolLayoutSelect.BringToFront();
            formSpoolLayoutSelect.TopMost = true;
            formSpoolLayoutSelect.ShowDialog();

            // selectedItems is a static field that the form fills; an empty selection ends the
            // command with Nothing.
            if (FormSpoolLayoutSelect.selectedItems.Count == 0) return Result.Nothing;

            List<string> filteredPageNames = new List<string>();
            foreach (string isoName in FormSpoolLayoutSelect.selectedItems) {
                filteredPageNames.Add(isoPageNames.Where(r => isoName == r.Item1).First().Item2);
                // Spool pages are matched by substring, so iso 1 also picks up a spool keyed 12_3.
                filteredPageNames.AddRange(spoolPageNames.Where(r => r.Item1.Contains(isoName)).
                    Select(r => r.Item2).
                    OrderBy(r => r.Split('_').First()).
                    ThenBy(r => Convert.ToInt32(r.Split('_').Last())).
                    ToList());
            }
            // Pages sort by the page-name text before the first underscore, then by the integer
            // after the last underscore, so A1_2 comes before A1_10; if that last part is not an
            // integer, Convert.ToInt32 throws.
            pageViews = pageViews.Where(r => filteredPageNames.Contains(r.PageName)).
                OrderBy(r => r.PageName.Split('_').First()).
                ThenBy(r => Convert.ToInt32(r.PageName.Split('_').Last())).
                ToArray();

            var arrViewSort = pageViews;
            var listPdf = new List<string>();

            // For each iso page exported, pdfName gains " - " plus the iso key, e.g. Spools - 12 -
            // 14.
            string pdfName = "Spools";
            string savePath = string.IsNullOrWhiteSpace(Properties.Settings.Default.spoolPDFPath) ?
                Environment.GetFolderPath(Environment.SpecialFolder.Desktop) :
                Properties.Settings.Default.spoolPDFPath;

            foreach (var pageView in arrViewSort) {

                var txtObj = doc.Objects.FindByObjectType(ObjectType.AnyObject).
                    Where(r => r.Attributes.Name == "Drawing" & r.Attributes.ViewportId == pageView.ActiveViewportID).
                    FirstOrDefault() as TextObject;
                // Every page left here had its Drawing object found in the first pass, since only
                // such pages entered the name lists.
                string textInGrips = txtObj.TextGeometry.Text;
                if (textInGrips.StartsWith("ISO SPOOL")) pdfName += " - " + textInGrips.Replace("ISO SPOOL ", "");
                var viewName = textInGrips;

                // The page is made the active view because the capture settings below read
                // doc.Views.ActiveView.
                pageView.SetPageAsActive();
                doc.Views.ActiveView = pageView;


                // Paper sizes are in inches at 300 dpi: the default 23.38 by 16.54 is A2, captured
                // at 7014 by 4962 pixels, and page names starting with A0, A1, A3 or A4 switch the
                // size.
                double fct = 300;
                double paperW = 23.38;
                double paperH = 16.54;
                if (pageView.PageName.StartsWith("A1")) {
                    paperW = 33.1;
                    paperH = 23.4;
                } else if (pageView.PageName.StartsWith("A0")) {
                    paperW = 46.8;
                    paperH = 33.1;
                } else if (pageView.PageName.StartsWith("A3")) {
                    paperW = 16.5;
                    paperH = 11.7;
                } else if (pageView.PageName.StartsWith("A4")) {
                    paperW = 11.7;
                    paperH = 8.3;
                }

                ViewCaptureSettings captureSettings = new ViewCaptureSettings(doc.Views.ActiveView,
                    new Size(Convert.ToInt32(paperW * fct), Convert.ToInt32(paperH * fct)), fct);
                captureSettings.OutputColor = ViewCaptureSettings.ColorMode.DisplayColor;

                FilePdf pdf = FilePdf.Create();
                pdf.AddPage(captureSettings);

                // Each page goes to its own file, named after the full drawing text.
                string pdfPath = $"{savePath}\\{viewName}.pdf";
                try {
                    pdf.Write(pdfPath);
                    listPdf.Add(pdfPath);
                } catch (Exception) {
                    csLogger.msgBox($"PLEASE CLOSE FILE '{viewName}.pdf'! AND AFTER THAT CLOSE THIS MESSAGE WINDOW");
                    pdf.Write(pdfPath);
                    listPdf.Add(pdfPath);
                }
            }

            // The single-page files are merged in export order and are left in place afterwards.
            MergeMultiplePDF(listPdf.ToArray(), $"{savePath}\\{pdfName}.pdf");
            csLogger.log("Spool PDFs saved.");
            return Result.Success;
        }

        /// <summary>
        /// Copies every page of each input PDF, in array order, into OutputFile, which
        /// FileMode.Create replaces if it already exists; PdfCopy is attached before the document
        /// is opened, and PdfReader numbers pages from 1.
        /// </summary>
        public static void MergeMultiplePDF(string[] PDFfileNames, string OutputFile) {
            Document document = new Document();

            using (FileStream newFileStream = new FileStream(OutputFile, FileMode.Create)) {

                PdfCopy writer = new PdfCopy(document, newFileStream);
                document.Open();

                foreach (string fileName in PDFfileNames) {

                    PdfReader reader = new PdfReader(fileName);
                    reader.ConsolidateNamedDestinations();

                    for (int i = 1; i <= reader.NumberOfPages; i++) {
                        PdfImportedPage page = writer.GetImportedPage(reader, i);
                        writer.AddPage(page);
                    }

                    reader.Close();
                }

                // The writer and document are closed to finish the PDF before the using block
                // disposes the stream.
                writer.Close();
                document.Close();
            }
        }
    }
}
