/*
 * Root of the key-notes XML file that ConfigXMLLoader reads with XmlSerializer.
 */
using System;

namespace LanmeNo.Revit.Extentions.KeyNotes
{
    /// <summary>
    /// Data kept in a key-notes XML file. XmlSerializer needs the public parameterless
    /// constructor; no caller reads a member of it yet.
    /// </summary>
    [Serializable]
    public class KeyDataFile
    {
    }
}
