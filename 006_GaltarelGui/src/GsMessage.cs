/*
 * Turns object operations on a remote tool into request structures and hands each one, wrapped in
 * a GsMessage, to subscribers of GsMessageReceived, which handle it synchronously. Bulk text
 * travels through temporary files: the request's szFile field is pointed at a temp path, the
 * message is raised, and the file is then read and deleted. GsMessage links each request structure
 * to the GsMessageType member named like its RemoteControlWrapper nested type, so it can be
 * marshaled to or from unmanaged memory.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System;
using System.Windows.Forms;

namespace Galtarel.Gui {
	public class GsMessage {
		public GsMessageType Type {
			get;
			private set;
		}

		private bool WithDelete {
			get;
			set;
		}

		public RemoteControlWrapper.Direction Direction {
			get;
			set;
		}

		/// <summary>
		/// Maps each enum name to the RemoteControlWrapper nested type of that name; a name without
		/// such a type is shown in a message box and left out, so CopyFrom ignores that code.
		/// </summary>
		static GsMessage() {
			TypesByType = new Dictionary<GsMessageType, Type>();

			foreach(string name in Enum.GetNames(typeof(GsMessageType))) {
				Type type = typeof(RemoteControlWrapper).GetNestedType(name);
				if(type == null) {
					MessageBox.Show(name + " not found.");
				} else {
					TypesByType.Add((GsMessageType)Enum.Parse(typeof(GsMessageType), name), type);
				}
			}
		}

		public void CopyTo(IntPtr p) {
			if(RawData != null) {
				// Writes the structure into caller-owned memory without freeing what was there.
				Marshal.StructureToPtr(RawData, p, false);
				Type = (GsMessageType)Enum.Parse(typeof(GsMessageType), RawData.GetType().Name);
			}
		}

		private static Dictionary<GsMessageType, Type> TypesByType;
		private object rawData;

		public object RawData {
			get {
				return rawData;
			}

			set {
				rawData = value;
				if(rawData != null) {
					// Type follows the runtime type name, so RawData must be a type whose name is
					// a GsMessageType member, or Enum.Parse throws.
					Type = (GsMessageType)Enum.Parse(typeof(GsMessageType), RawData.GetType().Name);
				}
			}
		}

		public void CopyFrom(GsMessageType code, IntPtr p) {
			Type type;
			// An unmapped code leaves RawData and Type unchanged.
			if(TypesByType.TryGetValue(code, out type)) {
				RawData = Marshal.PtrToStructure(p, type);
				Type = code;
			}
		}
	}

	public class GsException : ApplicationException {
		public GsException() {
		}
	}

	public class GsCommunicator {
		public void Echo(string text, params object[] args) {
			// text is formatted first, so any braces in it are read as format items.
			ExecuteCommand(string.Format("echo {0}", string.Format(text, args)), "");
		}

		public string ReadObject(string name, GsObjectType type) {
			return GetViaFile(new RemoteControlWrapper.GsReadObject {
				szPOUName = name,
				iObjectType = (int)type
			});
		}

		public string[] ReadObjectList(GsObjectType type) {
			var result = GetViaFile(new RemoteControlWrapper.GsReadObjectList {
				iObjectType = (int)type
			});
			// "\n\r" counts as one separator, while "\r\n" splits twice and the empty piece is
			// dropped, e.g. "A\r\nB" gives A and B.
			return result.Split(new[] { "\n\r", "\n", "\r" }, StringSplitOptions.RemoveEmptyEntries);
		}

		public void WriteObject(GsObject gso) {
			SetViaFile(new RemoteControlWrapper.GsWriteObject {
				iObjectType = (int)gso.Type,
				szPOUName = gso.Name,
				iResult = 1
			}, gso.ToXml(true));
		}

		public void WriteObjectDirect(GsObject gso, String value) {
			SetViaFile(new RemoteControlWrapper.GsWriteObject {
				iObjectType = (int)gso.Type,
				szPOUName = gso.Name,
				iResult = 1
			}, value);
		}

		public void ImportObject(params GsObject[] objects) {
			// All objects go into one temp file, so a single import command loads them.
			var tempFile = System.IO.Path.GetTempFileName();

			foreach(var gso in objects) {
				System.IO.File.AppendAllText(tempFile, gso.ToExp());
			}

			ExecuteCommand(string.Format("project import \"{0}\"", tempFile), "");

			System.IO.File.Delete(tempFile);
		}

		public void DeleteObject(GsObjectType type, string name) {
			SendMessage(new RemoteControlWrapper.GsDeleteObject {
				iObjectType = (int)type,
				szPOUName = name
			});
		}

		public void RenameObject(GsObjectType type, string name, string newName) {
			SendMessage(new RemoteControlWrapper.GsRenameObject {
				iObjectType = (int)type,
				szPOUName = name,
				szNewPOUName = newName
			});
		}

		public void ExecuteCommand(string command, string logFile) {
			SendMessage(new RemoteControlWrapper.GsExecuteCommand {
				szCommand = command,
				szLogFileName = logFile
			});
		}

		private string GetViaFile(object request) {
			// Needs a public szFile field, and request types without one throw GsException.
			var file = request.GetType().GetField("szFile");
			if(file == null) {
				throw new GsException();
			}

			var tempFile = System.IO.Path.GetTempFileName();
			file.SetValue(request, tempFile);

			// The event runs synchronously, so the handler must write the file before returning;
			// with no subscriber the file read is the empty one GetTempFileName created.
			SendMessage(request);

			var data = System.IO.File.ReadAllText(tempFile);
			System.IO.File.Delete(tempFile);

			return data;
		}

		private void SetViaFile(object request, string value) {
			var file = request.GetType().GetField("szFile");
			if(file == null) {
				throw new GsException();
			}

			var tempFile = System.IO.Path.GetTempFileName();
			System.IO.File.WriteAllText(tempFile, value);

			file.SetValue(request, tempFile);

			SendMessage(request);

			System.IO.File.Delete(tempFile);
		}

		protected void SendMessage(object data) {
			OnGsMessageReceived(new GsMessage { RawData = data });
		}

		protected void OnGsMessageReceived(GsMessage msg) {
			// With no subscriber the request is dropped silently.
			if(GsMessageReceived != null) {
				GsMessageReceived(this, new GsMessageEventArgs { Message = msg });
			}
		}

		public event EventHandler<GsMessageEventArgs> GsMessageReceived;

		public void ExportAll(string path) {
			using(var xtw = System.Xml.XmlWriter.Create(path)) {
				xtw.WriteStartElement("ElreVia");

				// Select is lazy, so each type's list, and each object's contents, are requested
				// only when the writer reaches them.
				foreach(var group in (Enum.GetValues(typeof(GsObjectType)).Cast<GsObjectType>()).Select(x => Tuple.Create(x, ReadObjectList(x)))) {
					xtw.WriteStartElement("ObjectList");
					xtw.WriteAttributeString("Type", group.Item1.ToString());

					foreach(var nameAndContents in group.Item2.Select(x => Tuple.Create(x, ReadObject(x, group.Item1)))) {
						xtw.WriteStartElement("Object");
						xtw.WriteAttributeString("Name", nameAndContents.Item1);

						var xdoc = new System.Xml.XmlDocument();
						// A null resolver keeps Load from fetching external resources that the
						// text refers to.
						xdoc.XmlResolver = null;
						xdoc.Load(new System.IO.StringReader(nameAndContents.Item2));

						// The declaration is removed because the text is written raw inside an
						// Object element, where a declaration may not appear.
						var decl = xdoc.ChildNodes.OfType<System.Xml.XmlNode>().FirstOrDefault(x => x.NodeType == System.Xml.XmlNodeType.XmlDeclaration);
						if(decl != null)
							xdoc.RemoveChild(decl);

						var sw = new System.IO.StringWriter();
						xdoc.WriteTo(new System.Xml.XmlTextWriter(sw));

						// A parsed GsObject is re-serialized with ToXml(false); otherwise the
						// declaration-free copy in sw is embedded.
						var gsObj = GsObject.FromXml(nameAndContents.Item2);
						if(gsObj != null) {
							xtw.WriteRaw(gsObj.ToXml(false));
						} else {
							xtw.WriteRaw(sw.ToString());
						}
						xtw.WriteEndElement();
					}

					xtw.WriteEndElement();
				}

				xtw.WriteEndElement();
			}
		}
	}

	public class GsMessageEventArgs : EventArgs {
		public GsMessage Message {
			get;
			set;
		}
	}
}
