// Stand-in for the PLC IDE (ElreVia in the code), which creates 006's MainControl, answers its
// GsMessages and saves the module configuration with GetAppliedXml. It keeps the imported .exp text,
// the POUs it imports and the written objects in memory and prints each command to its log box and to stdout.
// Start: ElreViaHost.exe [--lonworks <dir holding types/>] [--lang 7] [<module configuration file>]
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Galtarel.Gui;
using Microsoft.Win32;

namespace ElreViaHost
{
    public class HostForm : Form
    {
        private readonly TextBox log = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Bottom, Height = 110 };
        private readonly string configPath;

        /// <summary>Objects written or imported (POUs) by the control, by type and name.</summary>
        public Dictionary<string, string> Objects { get; } = new Dictionary<string, string>();
        /// <summary>Text of every "project import" file.</summary>
        public List<string> Imported { get; } = new List<string>();
        public MainControl Control { get; }

        public HostForm(ushort language, string configPath)
        {
            this.configPath = configPath;
            Text = "ElreVia host stand-in - " + configPath;
            Size = new Size(1100, 760);
            string configuration = File.Exists(configPath) ? File.ReadAllText(configPath) : BuildConfiguration();
            Control = new MainControl(language, configuration) { Dock = DockStyle.Fill, ElreViaHandle = new IntPtr(1), InternalWindowMessage = 0x8001 };
            Control.GsMessageReceived += (s, e) => Answer(e.Message);
            var save = new Button { Text = "Save (GetAppliedXml)", Dock = DockStyle.Bottom, Height = 28 };
            save.Click += (s, e) => Save();
            Controls.Add(Control);
            Controls.Add(save);
            Controls.Add(log);
        }

        /// <summary>A module configuration: 200 blob slots of parameter-id 1 and the _I/_Q channels.</summary>
        public static string BuildConfiguration()
        {
            var sb = new StringBuilder("<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?><module-configuration><module><common-properties><parameter-list>");
            for (int i = 10; i < 210; i++)
                sb.AppendFormat("<parameter parameter-id=\"1\" index-in-parent=\"{0}\"><value>.</value></parameter>", i);
            sb.Append("</parameter-list><input-iec-address>%IW0</input-iec-address><output-iec-address>%QW0</output-iec-address></common-properties>");
            sb.Append("<module-list><channel type-name=\"LON_I\"><iec-address>%IW100</iec-address></channel><channel type-name=\"LON_Q\"><iec-address>%QW100</iec-address></channel></module-list>");
            return sb.Append("</module></module-configuration>").ToString();
        }

        public void Save()
        {
            File.WriteAllText(configPath, Control.GetAppliedXml());
            Print("saved " + configPath);
        }

        private void Print(string text)
        {
            Console.WriteLine(text);
            log.AppendText(text + Environment.NewLine);
        }

        private static object Field(object data, string name)
        {
            return data.GetType().GetField(name)?.GetValue(data);
        }

        /// <summary>Carries out one message; a temp file in szFile is read or written before returning.</summary>
        public void Answer(GsMessage message)
        {
            object data = message.RawData;
            string file = Field(data, "szFile") as string;
            string key = string.Format("{0}:{1}", Field(data, "iObjectType"), Field(data, "szPOUName"));
            switch (message.Type)
            {
                case GsMessageType.GsExecuteCommand:
                    string command = (string)Field(data, "szCommand");
                    Print("command: " + command);
                    if (command.StartsWith("project import"))
                    {
                        Imported.Add(File.ReadAllText(command.Substring("project import".Length).Trim().Trim('"')));
                        // The IDE lists each imported POU as an object; its text is what a read returns.
                        foreach (string unit in Regex.Split(Imported.Last(), @"(?=\(\* @NESTEDCOMMENTS)"))
                        {
                            Match pou = Regex.Match(unit, @"^(?:PROGRAM|FUNCTION_BLOCK|FUNCTION) (\w+)", RegexOptions.Multiline);
                            if (pou.Success)
                                Objects[string.Format("{0}:{1}", (int)GsObjectType.Pou, pou.Groups[1].Value)] = unit;
                        }
                    }
                    break;
                case GsMessageType.GsReadObjectList:
                    var type = Field(data, "iObjectType") + ":";
                    File.WriteAllText(file, string.Join("\n", Objects.Keys.Where(k => k.StartsWith(type)).Select(k => k.Substring(type.Length))));
                    Print("read object list " + type);
                    break;
                case GsMessageType.GsReadObject:
                    File.WriteAllText(file, Objects.TryGetValue(key, out string text) ? text : "");
                    Print("read object " + key);
                    break;
                case GsMessageType.GsWriteObject:
                    Objects[key] = File.ReadAllText(file);
                    Print("write object " + key);
                    break;
                default:
                    Print("message " + message.Type);
                    break;
            }
        }

        [STAThread]
        public static void Main(string[] args)
        {
            ushort language = 9;
            string config = "module-config.xml";
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--lonworks") Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\LonWorks", "LonWorks Path", Path.GetFullPath(args[++i]));
                else if (args[i] == "--lang") language = ushort.Parse(args[++i]);
                else config = args[i];
            }
            Application.EnableVisualStyles();
            Application.Run(new HostForm(language, Path.GetFullPath(config)));
        }
    }
}
