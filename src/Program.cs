using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Obrimex
{
    static class Program
    {
        // The main screen's current ads and top character; applying a template replaces them.
        public static List<AdData> adDataList = new List<AdData>();
        public static string topChar = "";

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
