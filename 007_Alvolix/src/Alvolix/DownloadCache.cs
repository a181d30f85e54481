/*
 * Keeps a disk index from a downloaded URI to a local file path, one XML-serialized entry per URI
 * path in the configured temp folder. Add writes the entry, Get reads it back and compares the
 * stored URI, and Invalidate removes it. All three derive the entry file name the same way.
 */
using System;
using System.IO;
using System.Net;
using System.Xml.Serialization;
using FileDownloadHelper;

namespace Alvolix
{
    class DownloadCache : IDownloadCache
    {
        void IDownloadCache.Add(Uri uri, string path,
            WebHeaderCollection headers)
        {
            var cobj = new CachObject
            {
                URI = uri.AbsoluteUri,
                PATH = path,
                HEADERS = headers.AllKeys
            };

            try
            {
                var myserializer = new XmlSerializer(typeof(CachObject));
                // The cache file name comes only from the URI path, so two URIs that differ only
                // in host or query share one cache file; Get checks the stored URI.
                string filename = Base64.Base64Encode(uri.AbsolutePath).Replace("\\", "");
                using (var myWriter = new FileStream(Path.Combine(G.Cfg.TempPth, filename), FileMode.Create))
                {
                    myserializer.Serialize(myWriter, cobj);
                }
            }
            catch
            {
            }

        }

        string IDownloadCache.Get(Uri uri,
            WebHeaderCollection headers)
        {
            // Must match the name built in Add, or entries are never found.
            var filename = Base64.Base64Encode(uri.AbsolutePath).Replace("\\", "");
            var tmppath = Path.Combine(G.Cfg.TempPth, filename);

            if (File.Exists(tmppath))
            {
                var deserializedObject = new CachObject();

                var myserializer = new XmlSerializer(typeof(CachObject));
                TextReader myFileStream = new StreamReader(tmppath);
                try
                {
                    deserializedObject = (CachObject)myserializer.Deserialize(myFileStream);
                }
                catch
                {
                }
                myFileStream.Close();

                // A null stored URI passes this check; a different full URI sharing the file
                // counts as a miss.
                if (deserializedObject.URI != null && deserializedObject.URI != uri.AbsoluteUri)
                {
                    return null;
                }

                return deserializedObject.PATH;
            }
            return null;
        }

        void IDownloadCache.Invalidate(Uri uri)
        {
            var filename = Base64.Base64Encode(uri.AbsolutePath).Replace("\\", "");
            var tmppath = Path.Combine(G.Cfg.TempPth, filename);
            // Only the index entry is deleted; the downloaded file at PATH stays.
            if (File.Exists(tmppath))
            {
                File.Delete(tmppath);
            }
        }
    }
}
