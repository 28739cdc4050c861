using System.IO;
using System.Xml.Serialization;

namespace VELDATIX.VirtualKeyboard
{
    /// <summary>
    /// Reads keyboard layouts written as XML.
    /// </summary>
    public static class Serializer
    {
        /// <summary>
        /// Reads a <see cref="KeyboardLayout"/> from <paramref name="stream"/>.
        /// </summary>
        public static KeyboardLayout Load(Stream stream)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(KeyboardLayout));
            return (KeyboardLayout)serializer.Deserialize(stream);
        }
    }
}
