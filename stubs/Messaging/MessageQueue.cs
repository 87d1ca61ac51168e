// Stand-in for System.Messaging (Microsoft Message Queuing), which has no Linux form: Mono's own
// assembly needs the Windows queue service, and its MessageQueue.SetPermissions is not implemented.
// It defines only what EVNOTRA's MSMQ/MSMQ.cs calls. Each queue is a folder of message files (one file a
// message, named by a rising number so they read back in the order sent) under the folder that the app
// setting "MessageQueueRootPath" names, by default <temp>/msmq-standin. A queue path such as
// .\private$\orders maps to one folder name: the path in lower case (queue paths ignore case),
// percent-escaped. Bodies are written as XmlMessageFormatter writes them: XmlSerializer of the body's type.
using System.Configuration;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace System.Messaging
{
	public enum MessageQueueAccessRights
	{
		WriteMessage = 4
	}

	public class XmlMessageFormatter
	{
		readonly Type[] targetTypes;

		public XmlMessageFormatter() : this(new Type[0]) { }

		public XmlMessageFormatter(Type[] targetTypes)
		{
			this.targetTypes = targetTypes ?? new Type[0];
		}

		internal byte[] Write(object obj)
		{
			if (obj == null)
				throw new ArgumentNullException("obj");
			MemoryStream stream = new MemoryStream();
			new XmlSerializer(obj.GetType()).Serialize(stream, obj);
			return stream.ToArray();
		}

		/// <summary>The first target type whose serializer knows the body's root element reads it.</summary>
		internal object Read(byte[] body)
		{
			if (targetTypes.Length == 0)
				throw new InvalidOperationException("Target type names or target types must be set to deserialize the message.");
			XmlTextReader reader = new XmlTextReader(new MemoryStream(body));
			reader.WhitespaceHandling = WhitespaceHandling.Significant;
			reader.DtdProcessing = DtdProcessing.Prohibit;
			foreach (Type type in targetTypes)
			{
				XmlSerializer serializer = new XmlSerializer(type);
				if (serializer.CanDeserialize(reader))
					return serializer.Deserialize(reader);
			}
			throw new InvalidOperationException("Cannot deserialize the message passed as an argument. Cannot recognize the serialization format.");
		}
	}

	public class Message
	{
		readonly byte[] body;
		readonly XmlMessageFormatter formatter;

		internal Message(byte[] body, XmlMessageFormatter formatter)
		{
			this.body = body;
			this.formatter = formatter;
		}

		/// <summary>Read with the queue's formatter when asked for, as MSMQ does.</summary>
		public object Body
		{
			get
			{
				if (formatter == null)
					throw new InvalidOperationException("Cannot find a formatter capable of reading this message.");
				return formatter.Read(body);
			}
		}
	}

	public class MessageQueue
	{
		const string Suffix = ".msg";
		readonly string folder;

		public MessageQueue(string path) : this(path, false) { }

		public MessageQueue(string path, bool sharedModeDenyReceive)
		{
			folder = Folder(path);
			Formatter = new XmlMessageFormatter();
		}

		public XmlMessageFormatter Formatter { get; set; }

		static string Folder(string path)
		{
			if (string.IsNullOrEmpty(path))
				throw new ArgumentException("Invalid value '' for parameter 'path'.", "path");
			string root = ConfigurationManager.AppSettings["MessageQueueRootPath"];
			if (string.IsNullOrEmpty(root))
				root = Path.Combine(Path.GetTempPath(), "msmq-standin");
			// EscapeDataString leaves '.' as it is; escaping it too keeps "." and ".." from naming folders above.
			return Path.Combine(root, Uri.EscapeDataString(path.ToLowerInvariant()).Replace(".", "%2E"));
		}

		public static bool Exists(string path)
		{
			return Directory.Exists(Folder(path));
		}

		public static MessageQueue Create(string path)
		{
			if (Exists(path))
				throw new InvalidOperationException("A queue with the same path name already exists.");
			Directory.CreateDirectory(Folder(path));
			return new MessageQueue(path);
		}

		/// <summary>Folders carry no access list here, so every user may already do everything.</summary>
		public void SetPermissions(string user, MessageQueueAccessRights rights)
		{
			CheckExists();
		}

		void CheckExists()
		{
			if (!Directory.Exists(folder))
				throw new InvalidOperationException("The queue does not exist or you do not have sufficient permissions to perform the operation.");
		}

		string[] Files()
		{
			CheckExists();
			return Directory.GetFiles(folder, "*" + Suffix).OrderBy(f => f, StringComparer.Ordinal).ToArray();
		}

		/// <summary>Writes a temporary file, then moves it to the next free number, so readers never see half a message.</summary>
		public void Send(object obj)
		{
			byte[] body = Formatter.Write(obj);
			CheckExists();
			string temp = Path.Combine(folder, Guid.NewGuid().ToString("N") + ".tmp");
			File.WriteAllBytes(temp, body);
			while (true)
			{
				string[] files = Files();
				long next = files.Length == 0 ? 1 : long.Parse(Path.GetFileNameWithoutExtension(files[files.Length - 1])) + 1;
				string target = Path.Combine(folder, next.ToString("D19") + Suffix);
				try
				{
					File.Move(temp, target);
					return;
				}
				catch (IOException)
				{
					if (!File.Exists(target))
						throw;
				}
			}
		}

		/// <summary>Every message in the queue, oldest first; they stay in the queue.</summary>
		public Message[] GetAllMessages()
		{
			return Files().Select(f => new Message(File.ReadAllBytes(f), Formatter)).ToArray();
		}

		public void Purge()
		{
			foreach (string file in Files())
				File.Delete(file);
		}

		public void Close() { }
	}
}
