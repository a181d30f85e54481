using System.IO;
using System.Xml.Serialization;

namespace Alvolix.Classes
{
    /// <summary>
    /// Reads and writes an object as an XML file.
    /// </summary>
    public static class XMLTool
    {
        public static void WriteToXmlFile<T>(string filePath, T objectToWrite, bool append = false)
        {
            using (TextWriter writer = new StreamWriter(filePath, append))
            {
                new XmlSerializer(typeof(T)).Serialize(writer, objectToWrite);
            }
        }

        public static T ReadFromXmlFile<T>(string filePath)
        {
            using (TextReader reader = new StreamReader(filePath))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }
    }
}
