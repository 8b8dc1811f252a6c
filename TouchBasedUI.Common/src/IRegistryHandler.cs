/*
 * Declares reads and writes of strings and unsigned 32-bit values by section and key name, with an
 * optional index that defaults to -1.
 */
using System;

namespace TouchBasedUI.Common
{
    public interface IRegistryHandler
    {
        void WriteString(string sectionName, string keyName, string value, int index = -1);

        string ReadString(string sectionName, string keyName, int index = -1);

        void WriteDWORD(string sectionName, string keyName, UInt32 value, int index = -1);

        /// <summary>
        /// The nullable return type lets a read report the absence of a value as null.
        /// </summary>
        UInt32? ReadDWORD(string sectionName, string keyName, int index = -1);
    }
}
