/*
 * DataContractXmlSerializer writes and reads an object of type T as indented XML files, using one
 * DataContractSerializer per T. Serialize writes to a ".tmp" file next to the target, copies it
 * over the target, and deletes the temp file only after the copy succeeds. Deserialize reads the
 * target, or the temp file when the target is missing. Both methods take a named system mutex
 * built from the path, so calls that use the same path string wait for each other, including calls
 * from other processes.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml;

namespace ZalraVo.Terminal.Common.Xml
{
    public static class DataContractXmlSerializer<T> where T : class
	{
		#region private fields
		/// <summary>
		/// One serializer per closed type T is shared by every call for that T.
		/// </summary>
		private static DataContractSerializer _serializer = new DataContractSerializer(typeof(T));
		#endregion

		#region public methods

		public static void Serialize(T obj, string filePath)
		{
			// A null or empty path makes Serialize return silently without writing.
			if (String.IsNullOrEmpty(filePath))
				return;

			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			settings.IndentChars = "    ";
			settings.OmitXmlDeclaration = true;

			string tempFilePath = filePath + ".tmp";

			XmlWriter writer = null;
			// The name is the path with backslashes removed, so "C:\data\a.xml" becomes
			// "C:dataa.xml". Two different spellings of the same file get different mutexes.
			Mutex fileLocker = new Mutex(false, filePath.Replace("\\", ""));

			try
			{
				fileLocker.WaitOne();
				writer = XmlWriter.Create(tempFilePath, settings);

				_serializer.WriteObject(writer, obj);
				writer.Flush();
				writer.Close();

				// If the copy fails, the target keeps its old content and the temp file stays on
				// disk. Deserialize reads that temp file only when the target is missing.
				if(TryCopyFile(tempFilePath, filePath, true))
					TryDeleteFile(tempFilePath);
			}
			catch (Exception)
			{
				throw;
			}
			finally
			{
				if (writer != null)
					writer.Close();

				fileLocker.ReleaseMutex();
			}
		}

        /// <summary>
        /// TryCopyFile turns any copy exception into a false return.
        /// </summary>
        private static bool TryCopyFile(string tempFilePath, string filePath, bool overwrite)
        {
            try
            {
                File.Copy(tempFilePath, filePath, overwrite);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        private static bool TryDeleteFile(string filePath)
        {
            try
            {
                if(File.Exists(filePath))
                    File.Delete(filePath);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Deserialize returns null for a null or empty path, since T is a class. A missing file
        /// otherwise surfaces as the exception from XmlReader.Create.
        /// </summary>
        public static T Deserialize(string filePath)
		{
			if (String.IsNullOrEmpty(filePath))
				return default(T);

			XmlReaderSettings settings = new XmlReaderSettings();
            // DTDs are parsed, but with no resolver any external references they name are not
            // fetched.
            settings.DtdProcessing = DtdProcessing.Parse;
            settings.XmlResolver = null;
			settings.CloseInput = true;

			// The mutex name comes from the original path before the temp fallback, so it matches
			// the lock Serialize takes for that target.
			Mutex fileLocker = new Mutex(false, filePath.Replace("\\", ""));

			if (!File.Exists(filePath))
            {
                string temFilePath = filePath + ".tmp";
                if (File.Exists(temFilePath))
                    filePath = temFilePath;
            }

            XmlReader reader = null;
			T result = default(T);

			try
			{
				fileLocker.WaitOne();
				reader = XmlReader.Create(filePath, settings);
				result = (T)_serializer.ReadObject(reader);
			}
			catch (Exception)
			{
				throw;
			}
			finally
			{
				if (reader != null)
					reader.Close();

				fileLocker.ReleaseMutex();
			}

			return result;
		}

		#endregion
	}
}
