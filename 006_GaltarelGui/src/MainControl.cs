/*
 * Hosts the editor for a device's network interface: it loads resource data, shows the interface
 * and resource trees with their property panels, and reads and writes the interface configuration.
 * The constructor sets the thread culture, builds the controls and tree icons, and restores the
 * last save path from the user registry. It then loads resources under a lock and builds the
 * interface before applying the host's configuration XML. ProcessConfigurationXml takes a
 * gzip-compressed, hex-encoded copy of the interface from that XML and passes it to
 * GenerateInterface, along with the input and output IEC addresses. Import and export move the
 * same interface XML to and from files, and a failed import rolls back to the previous interface.
 */
namespace Galtarel.Gui
{
    using System;
    using System.ComponentModel;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using System.Diagnostics;
    using System.IO;
    using System.Xml.Linq;
    using System.IO.Compression;
    using System.Globalization;
    using System.Reflection;
    using Microsoft.Win32;

    public partial class MainControl : UserControl
    {
        /// <summary>
        /// Registry subpath of a COM class's LocalServer32 entry, which by COM convention holds the
        /// path of the class's server executable.
        /// </summary>
        private const string regKeyPath = "CLSID\\{62959702-EB22-4FC1-AAC7-007CCEB6953C}\\LocalServer32";
        /// <summary>
        /// Subkey under HKEY_CURRENT_USER whose "SavePath" value is shared by ReadSavePath and
        /// WriteSavePath.
        /// </summary>
        private const string _savePathKey = @"Software\OBLERIO Software\Galtarel";

        private Timer timer = new Timer() { Interval = 1 };
        /// <summary>
        /// Drives a single delayed repaint: the constructor's Tick handler disables it on the first
        /// tick, so it fires once about half a second after construction.
        /// </summary>
        private Timer repaintTimer = new Timer() { Interval = 500 };

        /// <summary>
        /// Held by the constructor while LoadResources runs and the interface is built, so
        /// resources are not read from a half-loaded state.
        /// </summary>
        private object _resourceLoadLock = new object();
        private Dictionary<string, string> DefaultParameterValues = new Dictionary<string, string>();
        private List<ResourceData.File> StandardLmrfFiles = new List<ResourceData.File>();
        private List<ResourceData.File> LmrfFiles = new List<ResourceData.File>();
        private ushort LanguageId { get; set; }
        public IntPtr ElreViaHandle { get; set; }
        public uint InternalWindowMessage { get; set; }
        private bool resourcesLoaded;
        private LonInterface _lonInterface = new LonInterface();
        private List<Warning> _warnings = new List<Warning>();
        private bool _loadResError;
        private Direction _lastNvDirection;
        /// <summary>
        /// Value of the "parameter-id" attribute whose parameter holds the compressed interface
        /// blob that ProcessConfigurationXml reads.
        /// </summary>
        private const string BlobParameterId = "1";

        private ImageList treeImageList;
        private XDocument configurationDocument;
        private Timer _refresh;
        private bool updatingCommonProperties;
        private GsCommunicator gscom;
        private EventHandler<GsMessageEventArgs> gsMessageHandler;

        private TableLayoutPanel deviceConfigurationLayoutPanel;
        private TableLayoutPanel deviceTemplateLayoutPanel;
        private Button xifLocationButton;
        private TextBox xifLocationTextBox;
        private Label xifNameLabel;
        private Label xifLocationLabel;
        private Label sdStringCommentLabel;
        private TextBox xifNameTextBox;
        private TextBox sdStringCommentTextBox;
        private Label programIdLabel;
        private TextBox programIdTextBox;
        private Button programIdButton;
        private Label fwVersionCaptionLabel;
        private Label fwVersionLabel;
        private FlowLayoutPanel programIdLayoutPanel;
        private Panel firstRowLayoutPanel;
        private TableLayoutPanel neuronFirmwareLayoutPanel;
        private GroupBox configureInterfaceGroupBox;
        private TableLayoutPanel configureInterfaceLayoutPanel;
        private Panel propertyPanel;
        private TableLayoutPanel resourceLayoutPanel;
        private Button clearFilterButton;
        private TextBox filterTextBox;
        private Panel resourcePanel;
        private TreeView resourceTreeView;
        private TableLayoutPanel bottomBarLayoutPanel;
        private Button downloadViaLonButton;
        private Button generateCodeButton;
        private Label versionLabel;
        private ProgressBar resourceProgressBar;
        private TreeView filteredResourceTreeView;
        private TableLayoutPanel moveButtonsLayoutPanel;
        private Button moveUpButton;
        private Button moveRightButton;
        private Button moveLeftButton;
        private Button moveDownButton;
        private TreeView interfaceTreeView;
        private TableLayoutPanel nvPropertyBottomPanel;
        private ComboBox nvDirectionComboBox;
        private Label nvModificatorCaptionLabel;
        private Label nvDirectionCaptionLabel;
        private CheckBox nvPriorityCheckBox;
        private CheckBox coElementCountCheckBox;
        private NumericUpDown coElementCountUpDown;
        private Panel nvPropertyPanel;
        private ContextMenuStrip interfaceContextMenu;
        private ToolStripMenuItem addOptionalNvMenuItem;
        private ToolStripMenuItem addOptionalCpMenuItem;
        private ToolStripMenuItem removeInterfaceMenuItem;
        private Panel cpPropertyPanel;
        private TableLayoutPanel cpPropertiesTopPanel;
        private CheckBox cpImplementAsNvCheckBox;
        private GroupBox cpDefaultValueGroupBox;
        private TableLayoutPanel tableLayoutPanel1;
        private Button cpSelectDefaultValueButton;
        private Label cpDefaultValueLabel;
        private ComboBox nvServiceComboBox;
        private ComboBox nvModificatorComboBox;
        private Label nvServiceCaptionLabel;
        private TableLayoutPanel commonPropertyPanel;
        private TextBox coNameTextBox;
        private CheckBox cpFlagResetRequiredCheckBox;
        private CheckBox cpFlagManufacturingOnlyCheckBox;
        private CheckBox cpFlagFbDisabledCheckBox;
        private CheckBox cpFlagDeviceSpecificCheckBox;
        private CheckBox cpFlagDeviceOfflineCheckBox;
        private CheckBox cpFlagConstantCheckBox;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem expandAllMenuItem;
        private ToolStripMenuItem collapseAllMenuItem;
        private Label coTemplateNameLabel;
        private ComboBox nvInheritsComboBox;
        private Label warningLabel;
        private ListView warningsList;
        private ColumnHeader warningDescriptionHeader;
        private ColumnHeader warningElementHeader;
        private Timer warningsTimer;
        private Label moduleNumberLabel;
        private TextBox moduleNumberTextBox;
        private Button importInterfaceButton;
        private Button exportInterfaceButton;
        private ToolTip toolTips;

        /// <summary>
        /// Returns the last save path stored for the current user, or "" when there is none. A
        /// missing key is created here with an empty value, so later reads find the key.
        /// </summary>
        private string ReadSavePath()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(_savePathKey))
            {
				try {
	                // OpenSubKey returns null when the key does not exist, which is the first-run
	                // case handled here.
	                if (key == null)
	                {
	                    //Creating Key
	                    using (RegistryKey regkey = Registry.CurrentUser.CreateSubKey(_savePathKey))
	                    {
	                        regkey.SetValue("SavePath", "", RegistryValueKind.String);
	                    }
	                    return "";
	                }
	                else
	                    return (string)key.GetValue("SavePath");
				} catch
                {
                    // Any registry error, such as denied access, gives an empty path instead of
                    // stopping construction.
                    return "";
				}
            }
        }

        /// <summary>
        /// Stores the save path for the current user. The key is opened writable so SetValue can
        /// change the existing value.
        /// </summary>
        private void WriteSavePath(string path)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(_savePathKey, true))
            {
				try {
	                // The key is missing, so it is created and the path is written straight into
	                // the new key.
	                if (key == null)
	                {
	                    //Creating Key
	                    using (RegistryKey regkey = Registry.CurrentUser.CreateSubKey(_savePathKey))
	                    {
	                        regkey.SetValue("SavePath", path, RegistryValueKind.String);
	                    }
	                }
	                else
	                {
	                    key.SetValue("SavePath", path);
	                }
				} catch { }
            }
        }

        /// <summary>
        /// Default constructor. It passes language id 7, which selects German, and a null
        /// configuration.
        /// </summary>
        public MainControl()
            : this(7, null)
        {
        }

        /// <summary>
        /// Builds the control for a language id and a configuration XML string. Setting the culture
        /// may fail, but the finally block runs all UI setup anyway, so the control is usable with
        /// the default culture.
        /// </summary>
        public MainControl(ushort languageId, string configuration)
        {
            LanguageId = languageId;

            try
            {
                // Only language id 7 selects "de-DE". Every other id, including 0, falls back to
                // "en-US".
                var culture = LanguageId == 7 ? "de-DE" : "en-US";
                var c = new CultureInfo(culture);
                // Both cultures are set before InitializeComponent, so resources localized for the
                // designer and number formatting follow the chosen language.
                System.Threading.Thread.CurrentThread.CurrentUICulture = c;
                System.Threading.Thread.CurrentThread.CurrentCulture = c;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
            finally
            {
                InitializeComponent();

                // The LON download button is shown only when GetLnsPlugInPath returns a non-empty
                // path.
                if (!string.IsNullOrEmpty(GetLnsPlugInPath()))
                {
                    downloadViaLonButton.Visible = true;
                }

                // Buttons start disabled because nothing is selected in the trees yet.
                DisableButtons();

                versionLabel.Text = string.Format("Version: {0}", Assembly.GetExecutingAssembly().GetName().Version);

                coNameTextBox.LostFocus += coNameTextBox_LostFocus;

                programIdTextBox.LostFocus += programIdTextBox_LostFocus;
                xifNameTextBox.LostFocus += xifNameTextBox_LostFocus;
                sdStringCommentTextBox.LostFocus += sdStringCommentTextBox_LostFocus;
                moduleNumberTextBox.LostFocus += moduleNumberTextBox_LostFocus;

                // The service and direction boxes list every enum value, each wrapped in
                // TranslatedEnumValue for display. The modificator box gets only Synchronized and
                // Polled.
                nvServiceComboBox.Items.AddRange(Enum.GetValues(typeof(ServiceType)).OfType<ServiceType>().Select(x => new TranslatedEnumValue<ServiceType>(x)).ToArray());
                nvDirectionComboBox.Items.AddRange(Enum.GetValues(typeof(Direction)).OfType<Direction>().Select(x => new TranslatedEnumValue<Direction>(x)).ToArray());
                nvModificatorComboBox.Items.AddRange(new[] { Modificator.Synchronized, Modificator.Polled }.Select(x => new TranslatedEnumValue<Modificator>(x)).ToArray());

                treeImageList = new ImageList() { ColorDepth = ColorDepth.Depth32Bit };

                treeImageList.Images.Add("Library.png", Properties.Resources.Library);
                treeImageList.Images.Add("Object.png", Properties.Resources.Object);
                treeImageList.Images.Add("ObjectLocked.png", Properties.Resources.ObjectLocked);
                treeImageList.Images.Add("NetworkVariable.png", Properties.Resources.NetworkVariable);
                treeImageList.Images.Add("NetworkVariableLocked.png", Properties.Resources.NetworkVariableLocked);
                treeImageList.Images.Add("NetworkVariableOptional.png", Properties.Resources.NetworkVariableOptional);

                // Builds six composite icons, one for each direction and flag pair. Each draws the
                // NetworkVariable{flags} base image and then the Overlay{type} image on top, at
                // 16x16. For example, "Output" with "Locked" gives the key
                // "NetworkVariableOutputLocked.png".
                foreach (string type in new[] { "Input", "Output" })
                {
                    foreach (string flags in new[] { "", "Locked", "Optional" })
                    {
                        var image = new Bitmap(16, 16, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                        var grfx = Graphics.FromImage(image);
                        try
                        {
                            grfx.DrawImage(Properties.Resources.ResourceManager.GetObject(string.Format("NetworkVariable{0}", flags)) as Image, new Rectangle(0, 0, 16, 16));
                            grfx.DrawImage(Properties.Resources.ResourceManager.GetObject(string.Format("Overlay{0}", type)) as Image, new Rectangle(0, 0, 16, 16));
                        }
                        finally
                        {
                            // The Graphics object is disposed before its bitmap goes into the
                            // image list, so all drawing is finished first.
                            if (grfx != null)
                            {
                                grfx.Dispose();
                            }
                        }

                        treeImageList.Images.Add(string.Format("NetworkVariable{0}{1}.png", type, flags), image);
                    }
                }

                treeImageList.Images.Add("ConfigurationProperty.png", Properties.Resources.ConfigurationProperty);
                treeImageList.Images.Add("ConfigurationPropertyLocked.png", Properties.Resources.ConfigurationPropertyLocked);
                treeImageList.Images.Add("ConfigurationPropertyOptional.png", Properties.Resources.ConfigurationPropertyOptional);
                treeImageList.Images.Add("ConfigurationPropertyAsNv.png", Properties.Resources.ConfigurationPropertyAsNv);
                treeImageList.Images.Add("ConfigurationPropertyAsNvLocked.png", Properties.Resources.ConfigurationPropertyAsNvLocked);
                treeImageList.Images.Add("ConfigurationPropertyAsNvOptional.png", Properties.Resources.ConfigurationPropertyAsNvOptional);

                // All three trees share one image list, so the same icon keys work in each of
                // them.
                filteredResourceTreeView.ImageList = resourceTreeView.ImageList = interfaceTreeView.ImageList = treeImageList;

                // The save path is restored before resources load, so it is in place for any later
                // export or generation.
                xifLocationTextBox.Text = ReadSavePath();

                lock (_resourceLoadLock)
                {
                    // The interface is created, filled and checked only when LoadResources reports
                    // success. A failed load leaves the interface empty.
                    if (LoadResources())
                    {
                        CreateInterface();
                        FillInterface();
                        CheckBasicRules();
                    }
                }

                // ProcessConfigurationXml must run after LoadResources

                ProcessConfigurationXml(configuration);

                repaintTimer.Tick += (s, e) =>
                    {
                        repaintTimer.Enabled = false;
                        Refresh();
                    };
                repaintTimer.Start();
                warningsTimer.Start();

            }
        }

        /// <summary>
        /// Replaces the current interface with one read from a user-chosen XML file. The current
        /// XML is captured first, so a parsing failure can restore it.
        /// </summary>
        private void importInterfaceButton_Click(object sender, EventArgs e)
        {
            string Xml = "";

            using (OpenFileDialog open = new OpenFileDialog())
            {
                open.Title = Properties.Resources.MainControl_ImportConfigTitle;
                open.Filter = Properties.Resources.MainControl_ExportImportConfigFilter;

                // Canceling the dialog returns without changing anything.
                if (open.ShowDialog() == DialogResult.OK)
                {
                    string file = open.FileName;
                    try
                    {
                        Xml = System.IO.File.ReadAllText(file);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(string.Format(Properties.Resources.MainControl_MsgBox_ErrorOpening, ex.Message), Application.ProductName,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
                else
                    return;
            }

            // An empty or missing file content is rejected before the interface is touched.
            if (string.IsNullOrEmpty(Xml))
            {
                MessageBox.Show(Properties.Resources.MainControl_MsgBox_ErrorEmpty, Application.ProductName,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Snapshot of the interface as XML, taken before GenerateInterface changes it. It is
            // used only when the import throws.
            string oldXml = LonInterface.ToXml();
            bool restore = false;

            try
            {
                // The imported XML is applied with the flag false, unlike the restore path.
                // Resources are reloaded afterward to match the new interface.
                GenerateInterface(Xml, false);
                LoadResources();
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format(Properties.Resources.MainControl_MsgBox_ErrorParsing, ex.Message),
                            Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                restore = true;
            }
            finally
            {
                // On a parsing error, the snapshot is applied again and resources are reloaded,
                // which returns the editor to its state before the import.
                if (restore)
                {
                    GenerateInterface(oldXml, true); //command the fallback mode
                    LoadResources();
                }
                // Whether the import succeeded or was rolled back, the property panels are hidden
                // and the buttons disabled, because the previous selection may no longer exist.
                commonPropertyPanel.Hide();
                nvPropertyPanel.Hide();
                cpPropertyPanel.Hide();
                DisableButtons();
            }
        }

        /// <summary>
        /// Writes the current interface XML to a user-chosen file. StreamWriter overwrites an
        /// existing file, and write errors are reported in a message box.
        /// </summary>
        private void exportInterfaceButton_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog save = new SaveFileDialog())
            {
                save.Title = Properties.Resources.MainControl_ExportConfigTitle;
                save.Filter = Properties.Resources.MainControl_ExportImportConfigFilter;

                if (save.ShowDialog() == DialogResult.OK)
                {
                    string file = save.FileName;
                    string Xml = LonInterface.ToXml();
                    try
                    {
                        using (StreamWriter writer = new StreamWriter(file))
                        {
                            writer.Write(Xml);
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(string.Format(Properties.Resources.MainControl_MsgBox_ErrorExport, ex.Message), Application.ProductName,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        private const int FirstBlobIndex = 10;
        private const int BlobPerBlockLength = 254;
        private const int BlobBlockCount = 200;

        /// <summary>
        /// Lazily enumerates the parameter elements at
        /// root/module/common-properties/parameter-list. It needs configurationDocument to be
        /// parsed first. If any step is missing, Element returns null and the next call throws
        /// NullReferenceException.
        /// </summary>
        private IEnumerable<XElement> ParameterList
        {
            get
            {
                return configurationDocument.Root
                    .Element("module")
                    .Element("common-properties")
                    .Element("parameter-list")
                    .Elements("parameter");
            }
        }

        private string BlobString { get; set; }

        /// <summary>
        /// Parses the host's configuration XML, restores the interface from its blob parameter, and
        /// copies the input and output IEC addresses. Any exception, including a parse failure, is
        /// shown in a message box instead of being thrown.
        /// </summary>
        public void ProcessConfigurationXml(string configuration)
        {
            try
            {
                configurationDocument = XDocument.Parse(configuration);

                var plist = ParameterList;
                // A blob can span several "value" elements of the parameter with id "1". They are
                // joined in document order.
                var blobs = plist.Where(x => x.Attribute("parameter-id").Value == BlobParameterId).Elements("value");
                // Aggregate without a seed throws InvalidOperationException when there are no
                // value elements. The outer catch then reports it.
                var hex = blobs.Select(e => e.Value).Aggregate((l, r) => l + r);
                // For example, values "AB.CD" and "EF" join to "AB.CDEF", and removing the dots
                // gives "ABCDEF".
                hex = hex.Replace(".", ""); // remove char appended by w750 configurator

                if (string.IsNullOrEmpty(hex))
                {
                    // An empty blob means there is no stored interface, so GenerateInterface
                    // receives null.
                    BlobString = null;
                }
                else
                {
                    try
                    {
                        // The hex text becomes bytes that are gzip-decompressed. StreamReader
                        // decodes them as UTF-8 unless a byte order mark says otherwise.
                        var bytes = hex.FromHexString();
                        using (var mstream = new MemoryStream(bytes))
                        {
                            using (var gzstream = new GZipStream(mstream, CompressionMode.Decompress))
                            {
                                var reader = new StreamReader(gzstream);
                                BlobString = reader.ReadToEnd();
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // On a decompression or hex error, BlobString keeps its previous value,
                        // and processing continues after the message is shown.
                        MessageBox.Show(e.ToString());
                    }
                }

                // Applied with the flag true, the same value used when a failed import is
                // restored.
                GenerateInterface(BlobString, true);

                // process interface for w750
                string input = "";
                string output = "";

                // The first channel whose type-name ends in "_I" is the input side. The first
                // ending in "_Q" is the output side. A channel without a type-name attribute
                // throws here.
                XElement inputInterface = configurationDocument.Root.Element("module").Element("module-list").Elements("channel").
                                FirstOrDefault(x => x.Attribute("type-name").Value.EndsWith("_I"));
                XElement outputInterface = configurationDocument.Root.Element("module").Element("module-list").Elements("channel").
                                FirstOrDefault(x => x.Attribute("type-name").Value.EndsWith("_Q"));

                // Addresses are taken only when both channels exist. Otherwise both stay "".
                if (inputInterface != null && outputInterface != null)
                {
                    input = inputInterface.Element("iec-address").Value;
                    output = outputInterface.Element("iec-address").Value;

                        XElement inputAddresseElement = configurationDocument.Root.Element("module").Element("common-properties").Element("input-iec-address");
                        XElement outputAddresseElement = configurationDocument.Root.Element("module").Element("common-properties").Element("output-iec-address");

                        // The common-properties address elements are updated only when both
                        // elements exist and both channel addresses are non-empty. This keeps the
                        // two addresses in step.
                        if (inputAddresseElement != null && outputAddresseElement != null && !string.IsNullOrEmpty(input) && !string.IsNullOrEmpty(output))
                        {
                            inputAddresseElement.Value = input;
                            outputAddresseElement.Value = output;
                        }
                }

                // The interface always gets the addresses found above, and empty strings when
                // either channel was missing.
                LonInterface.InputAddress = input;
                LonInterface.OutputAddress = output;

            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }
    }
}
