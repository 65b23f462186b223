/*
 * Rhino command that flips the saved preserveNotWldPipes setting and logs whether the 45 fix is
 * now on or off. Settings.Save writes the flipped value to the user settings, so the state carries
 * over to the next Rhino session.
 */
using Rhino;
using Rhino.Commands;

namespace GarvaVan
{
    public class CmdToggleFix45 : Command
    {
        private static CmdToggleFix45 _instance;
        public CmdToggleFix45()
        {
            _instance = this;
        }

        public static CmdToggleFix45 Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "npToggleFix45"; }
        }

        protected override Result RunCommand(RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            // Each run inverts the current value: true becomes false and false becomes true.
            Properties.Settings.Default.preserveNotWldPipes = !Properties.Settings.Default.preserveNotWldPipes;
            Properties.Settings.Default.Save();

            // The log message is chosen from the value read back after the flip.
            if (Properties.Settings.Default.preserveNotWldPipes)
                csLogger.log("45 Fix function activated.");
            else
                csLogger.log("45 Fix function deactivated.");

            return Result.Success;
        }
    }
}
