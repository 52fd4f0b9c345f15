/*
 * Picks the first window: a command line argument goes into open_file for PrintData to read, and
 * with no argument MainForm runs.
 */
using System;
using System.Windows.Forms;

namespace Lanvoza.Assistant
{
    internal static class Program
    {
        /// <summary>
        /// 启动时传入的快递单数据包(.lanvoza)，PrintData 打开时读取它
        /// </summary>
        public static string open_file;

        /// <summary>
        /// 应用程序的主入口点。带文件参数时打开快递单打印，否则打开主窗体
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            // This has to run before any window is created, so it comes ahead of both
            // Application.Run calls.
            Application.SetCompatibleTextRenderingDefault(false);
            if (args.Length > 0)
            {
                open_file = args[0];
                Application.Run(new PrintData());
            }
            else
            {
                Application.Run(new MainForm());
            }
        }
    }
}
