using GarvaVan.DataAccessLayer;
using GarvaVan.Logic.Objects;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace GarvaVan
{
    /// <summary>
    /// Adds a ship project (name, code, block positions) and its frames. Frames are entered as sequences of frame
    /// numbers with one spacing each; a sequence continues from the last frame of the one before it, and the first
    /// starts from frame 0 at position 0.
    /// </summary>
    public partial class FormCreateProject : Form
    {
        private readonly List<csFrameSequence> sequences = new List<csFrameSequence>();

        public FormCreateProject()
        {
            InitializeComponent();
            this.Icon = Properties.Resources.valvivellcon;
        }

        private void btnAddFrames_Click(object sender, EventArgs e)
        {
            var sequence = new csFrameSequence();
            bool spacingValid = double.TryParse(tbSpacing.Text.Replace(",", "."), NumberStyles.Float, CultureInfo.InvariantCulture, out double spacing) && spacing > 0;
            sequence.isValid = int.TryParse(tbStartFrame.Text, out int start) & int.TryParse(tbEndFrame.Text, out int end) && end >= start && spacingValid;
            if (!sequence.isValid)
            {
                csLogger.msgBox("Check field 'Frames' !");
                return;
            }
            sequence.startFrameNumber = start;
            sequence.endFrameNumber = end;
            sequence.spacing = spacing;
            sequences.Add(sequence);
            lvFrames.Items.Add(new ListViewItem(new[] { start.ToString(), end.ToString(), spacing.ToString(CultureInfo.InvariantCulture) }));
        }

        /// <summary>
        /// The frames of the sequences in order: each frame lies one spacing of its sequence past the frame before it;
        /// a frame number given twice keeps its first position.
        /// </summary>
        internal static List<csFrame> getFrames(List<csFrameSequence> sequences)
        {
            var frames = new List<csFrame>();
            int lastNumber = 0;
            double lastPosition = 0;
            foreach (var sequence in sequences)
            {
                for (int number = sequence.startFrameNumber; number <= sequence.endFrameNumber; number++)
                {
                    if (frames.Any(r => r.Number == number))
                        continue;
                    lastPosition += (number - lastNumber) * sequence.spacing;
                    lastNumber = number;
                    frames.Add(new csFrame { Number = number, Position = lastPosition });
                }
            }
            return frames;
        }

        private void btnCreate_Click(object sender, EventArgs e)
        {
            string field = tbName.Text == "" ? "Name" : tbCode.Text == "" ? "Code" : sequences.Count == 0 ? "Frames" : "";
            if (field != "")
            {
                csLogger.msgBox("Check field '" + field + "' !");
                return;
            }

            using (pipingEntities db = new pipingEntities())
            {
                var project = db.npProject.Add(new npProject()
                {
                    Name = tbName.Text,
                    Code = tbCode.Text,
                    BlockPositions = tbBlockPositions.Text,
                    AddedBy = csDbConfig.companyCodeID,
                    ShowTo = csDbConfig.companyCodeID,
                });
                db.SaveChanges();
                repoFrame.Create(getFrames(sequences), project.ID);
            }
            csLogger.msgBox("Project '" + tbName.Text + "' added to database!");
            this.Close();
        }
    }
}
