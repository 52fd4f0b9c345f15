namespace Lanvoza.Assistant.Properties
{
    using System.Drawing;
    using System.Resources;

    /// <summary>
    /// 强类型资源类：程序的图片资源(Properties/Resources.resx)
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("Lanvoza.Assistant.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// 快递单打印窗体的背景图
        /// </summary>
        internal static Bitmap printbg
        {
            get { return (Bitmap)ResourceManager.GetObject("printbg"); }
        }
    }
}
