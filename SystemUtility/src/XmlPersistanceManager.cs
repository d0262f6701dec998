using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace SystemUtility
  {
    /// <summary>
    /// This class serilizes and deserilizes objects from xml data.
    /// </summary>
    public static class XmlPersistanceManager<T>
      {      

        static XmlPersistanceManager ()
          {
            // One serializer per closed type T, built once when the type is first used, since
            // building an XmlSerializer is costly and every call reuses it.
            factory = new XmlSerializer (typeof (T));            
          }

        /// <summary>
        /// Deserilize the object from the xml file provided.
        /// </summary>
        /// <returns>The instance of the object "make sure that you cast it to T because it might return null"</returns>
        public static T LoadFromFile (string filePath)
          {
            // A missing file is not an error here; callers get default(T), which is null for
            // reference types, and must check for it.
            if (File.Exists (filePath))
              {
                using (XmlReader reader = XmlReader.Create (filePath))
                  {
                    return ReadFromStream (reader);
                  }
              }
            return default (T);
          }

        public static void SaveToFile (string filePath, T data)
          {
            using (XmlWriter writer = XmlWriter.Create (filePath))
              {
                AddToStream (writer, data);
              }
          }

        public static void AddToStream (XmlWriter outputStream, T data)
          {
            factory.Serialize (outputStream, data);
          }

        public static T ReadFromStream (XmlReader inputStream)
          {
            // Throws InvalidOperationException if the XML does not match T, so a corrupt file
            // surfaces as an exception, not as null.
            var tData = (T)factory.Deserialize (inputStream);
            return tData;
          }

        private static XmlSerializer factory;
      }
  }
