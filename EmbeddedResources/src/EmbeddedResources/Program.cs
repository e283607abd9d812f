using System;
using System.Windows.Forms;

namespace EmbeddedResources
{
    internal static class Program
    {
        [System.STAThread]
        private static void Main()
        {
            System.Windows.Forms.Application.EnableVisualStyles();
            // Must run before any form is created; any nonzero packed value at offset 8 selects
            // GDI+ text rendering.
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(PackedDataReader.ReadInt32(8) != 0);
            System.Windows.Forms.Application.Run(new ConfiguradorSimplitPos.View.Certificate());
        }
    }
}
