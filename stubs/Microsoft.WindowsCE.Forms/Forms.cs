// Stand-in for the Compact Framework's Microsoft.WindowsCE.Forms: only the members NorvaLia.WM6 calls.
// The desktop has no soft input panel and no screen rotation, so both keep their state only.
using System;
using System.ComponentModel;

namespace Microsoft.WindowsCE.Forms
{
    public enum ScreenOrientation
    {
        Angle0 = 0,
        Angle90 = 90,
        Angle180 = 180,
        Angle270 = 270
    }

    public static class SystemSettings
    {
        private static ScreenOrientation screenOrientation = ScreenOrientation.Angle0;

        public static ScreenOrientation ScreenOrientation
        {
            get { return screenOrientation; }
            set { screenOrientation = value; }
        }
    }

    /// <summary>
    /// The soft input panel: Enabled opens or closes it, and EnabledChanged is raised on each change.
    /// </summary>
    public class InputPanel : Component
    {
        private bool enabled;

        public event EventHandler EnabledChanged;

        public InputPanel(IContainer container)
        {
            container.Add(this);
        }

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                if (enabled == value)
                {
                    return;
                }
                enabled = value;
                if (EnabledChanged != null)
                {
                    EnabledChanged(this, EventArgs.Empty);
                }
            }
        }
    }
}
