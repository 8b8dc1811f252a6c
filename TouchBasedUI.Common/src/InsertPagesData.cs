/*
 * Three ushort fields with sequential layout and Pack = 1 give a six-byte struct with no padding,
 * suited to marshalling.
 */
using System.Runtime.InteropServices;

namespace TouchBasedUI.Common
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct InsertPagesData
    {
        public ushort wPaperType;
        public ushort wPaperSource;
        public ushort wPage;
    }
}
