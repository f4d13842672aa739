using System.Windows;

namespace TELTATRA.OperatorWorkspace.Helpers
{
    public class ScreenSizeProvider
    {
        public double ScreenSizePercentage { get; set; } = 1;

        public Size GetPreferredSize()
        {
            var workArea = SystemParameters.WorkArea;
            return new Size(workArea.Width * ScreenSizePercentage, workArea.Height * ScreenSizePercentage);
        }
    }
}
