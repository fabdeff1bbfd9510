/*
 * Reads and writes one object as UTF-8 JSON at a fixed path using Json.NET. File and parse errors
 * are logged, not thrown: a failed load gives the caller null, and a failed save only produces a
 * log entry.
 */
using System;
using System.IO;
using Newtonsoft.Json;

namespace Shared
{
    public class Serializer
    {
        string _fullPath;

        public Serializer(string fullPath)
        {
            _fullPath = fullPath;

            try
            {
                // Creates the application data directory, not the directory of fullPath. The two
                // are the same for paths built by Options.GetAppDataPath.
                string directory = Options.Instance.ApplicationDataDirectory;
                if (!string.IsNullOrWhiteSpace(directory))
                {
                    Directory.CreateDirectory(directory);
                }
            }
            catch (Exception exception)
            {
                Log.LogException(exception);
            }
        }

        public bool Load<T>(out T jsonObject) where T : class
        {
            jsonObject = default(T);

            try
            {
                if (File.Exists(_fullPath))
                {
                    string jsonContent = File.ReadAllText(_fullPath, System.Text.Encoding.UTF8);

                    if (!string.IsNullOrWhiteSpace(jsonContent))
                    {
                        // Only text that starts with '{' and ends with '}' is parsed. A trailing
                        // newline or space after the closing brace makes Load skip the file.
                        if (jsonContent.StartsWith("{") && jsonContent.EndsWith("}"))
                        {
                            jsonObject = JsonConvert.DeserializeObject(jsonContent, typeof(T)) as T;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                jsonObject = default(T);
                Log.LogException(exception);
            }

            // True only when an object was produced.
            return jsonObject != default(T) ? true : false;
        }

        public void Save<T>(T objectToSerialize) where T : class
        {
            // Nothing is written when no application data directory is configured.
            if (string.IsNullOrWhiteSpace(Options.Instance.ApplicationDataDirectory)) return;

            var serializedText = JsonConvert.SerializeObject(objectToSerialize, Formatting.Indented);

            byte[] data = System.Text.Encoding.UTF8.GetBytes(serializedText);

            try
            {
                // FileMode.Create overwrites the whole file on each save, and Flush(true) forces
                // the data to disk.
                using (FileStream stream = new FileStream(_fullPath, System.IO.FileMode.Create))
                {
                    stream.Write(data, 0, data.Length);
                    stream.Flush(true);
                }
            }
            catch (Exception exception)
            {
                Log.LogException(exception);
            }
        }
    }
}
