namespace NorvaLia.WM6.Properties
{
    /// <summary>
    /// The pictures in Resources.resx, read through one ResourceManager.
    /// </summary>
    internal class Resources
    {
        private static System.Resources.ResourceManager resourceMan;

        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new System.Resources.ResourceManager("NorvaLia.WM6.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static System.Drawing.Bitmap search1
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("search1"); }
        }

        internal static System.Drawing.Bitmap search2
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("search2"); }
        }

        internal static System.Drawing.Bitmap bmcz1
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("bmcz1"); }
        }

        internal static System.Drawing.Bitmap bmcz2
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("bmcz2"); }
        }

        internal static System.Drawing.Bitmap cp1
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("cp1"); }
        }

        internal static System.Drawing.Bitmap cp2
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("cp2"); }
        }

        internal static System.Drawing.Bitmap dpcx1
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("dpcx1"); }
        }

        internal static System.Drawing.Bitmap dpcx2
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("dpcx2"); }
        }

        internal static System.Drawing.Bitmap zxhd1
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("zxhd1"); }
        }

        internal static System.Drawing.Bitmap zxhd2
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("zxhd2"); }
        }

        internal static System.Drawing.Bitmap lm1
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("lm1"); }
        }

        internal static System.Drawing.Bitmap lm2
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("lm2"); }
        }

        internal static System.Drawing.Bitmap dpll1
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("dpll1"); }
        }

        internal static System.Drawing.Bitmap dpll2
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("dpll2"); }
        }

        internal static System.Drawing.Bitmap jhs1
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("jhs1"); }
        }

        internal static System.Drawing.Bitmap jhs2
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("jhs2"); }
        }

        internal static System.Drawing.Bitmap tbrm1
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("tbrm1"); }
        }

        internal static System.Drawing.Bitmap tbrm2
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("tbrm2"); }
        }

        internal static System.Drawing.Bitmap lmll1
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("lmll1"); }
        }

        internal static System.Drawing.Bitmap lmll2
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("lmll2"); }
        }

        internal static System.Drawing.Bitmap lmxf1
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("lmxf1"); }
        }

        internal static System.Drawing.Bitmap lmxf2
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("lmxf2"); }
        }

        internal static System.Drawing.Bitmap error
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("error"); }
        }
    }
}
