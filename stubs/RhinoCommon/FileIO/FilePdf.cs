// Stand-in for RhinoCommon (the Rhino host's API, not rebuilt here): FilePdf. No renderer draws the views, so each page is written blank at its paper size.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Rhino.Display;

namespace Rhino.FileIO
{
    /// <summary>A PDF document made of captured views.</summary>
    public class FilePdf
    {
        readonly List<(double w, double h)> m_pages = new List<(double, double)>();

        FilePdf() { }

        public static FilePdf Create() => new FilePdf();

        /// <summary>Adds a page of the capture's paper size; returns its index, -1 on bad settings.</summary>
        public int AddPage(ViewCaptureSettings settings)
        {
            if (settings == null || settings.View == null || !(settings.Dpi > 0) || settings.MediaSize.Width <= 0 || settings.MediaSize.Height <= 0) return -1;
            m_pages.Add((settings.MediaSize.Width / settings.Dpi * 72.0, settings.MediaSize.Height / settings.Dpi * 72.0));
            return m_pages.Count - 1;
        }

        /// <summary>Writes the pages as a PDF file (throws on I/O errors, as writing a locked file does).</summary>
        public void Write(string filename)
        {
            var objects = new List<string> { "<< /Type /Catalog /Pages 2 0 R >>", null };
            var kids = new StringBuilder();
            foreach (var (w, h) in m_pages)
            {
                int id = objects.Count + 1;
                kids.Append(id).Append(" 0 R ");
                objects.Add(string.Format(CultureInfo.InvariantCulture, "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 {0:0.##} {1:0.##}] /Resources << >> >>", w, h));
            }
            objects[1] = $"<< /Type /Pages /Kids [{kids.ToString().Trim()}] /Count {m_pages.Count} >>";

            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(Encoding.ASCII.GetByteCount(pdf.ToString()));
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int xref = Encoding.ASCII.GetByteCount(pdf.ToString());
            pdf.Append("xref\n0 ").Append(objects.Count + 1).Append("\n0000000000 65535 f \n");
            foreach (var o in offsets) pdf.Append(o.ToString("D10")).Append(" 00000 n \n");
            pdf.Append("trailer\n<< /Size ").Append(objects.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            File.WriteAllBytes(filename, Encoding.ASCII.GetBytes(pdf.ToString()));
        }
    }
}
