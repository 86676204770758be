namespace C2Serializer {
	using System;
	using System.IO;
	using System.Xml.Serialization;

	/// <summary>
	/// Writes an object to an XML file and reads it back, through XmlSerializer.
	/// </summary>
	public class XmlConfigSerializer {
		public void WriteConfig(string file, object obj, Type type) {
			XmlSerializer serializer = new XmlSerializer(type);
			using (StreamWriter writer = new StreamWriter(file)) {
				serializer.Serialize(writer, obj);
			}
		}

		/// <summary>
		/// A file that is not an XML document of the given type throws, with a message that names
		/// the file and the fault.
		/// </summary>
		public object ReadConfig(string file, Type type) {
			XmlSerializer serializer = new XmlSerializer(type);
			using (StreamReader reader = new StreamReader(file)) {
				try {
					return serializer.Deserialize(reader);
				} catch (InvalidOperationException exc) {
					string reason = (exc.InnerException != null) ? exc.InnerException.Message : exc.Message;
					throw new InvalidDataException("'" + file + "' is not a valid configuration file: " + reason, exc);
				}
			}
		}
	}
}

namespace C2Config {
	/// <summary>
	/// Reads and writes C2Xpress configuration files (ModulationParameters).
	/// </summary>
	public class C2XpressSerializer : C2Serializer.XmlConfigSerializer {
	}
}
