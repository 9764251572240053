/*
 * xUnit tests that drive a real, shown Form1 through the Driver helper. Controls are found by
 * name, handlers with no control to click are invoked by reflection, and config rows are read or
 * written in column 2 by matching their description in column 1. The tests cover startup defaults,
 * a round trip of every model through parse_data_to_config and parse_config_to_data, editing a
 * typed cell through its menu handlers, and saving and loading 4096-byte image files. Each test
 * builds its own Driver in a using block, whose Dispose waits for the form's background worker.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LantaVo.Tests
{
    // Drives the real Form1: controls by name, handlers without a control by reflection.
    public class Driver : IDisposable
    {
        public readonly Form1 Form;

        /// <summary>
        /// Clears each public bool field of Global through reflection and empties GlobalStatus
        /// before the form is built, so the new Form1 starts from a fresh state.
        /// </summary>
        public Driver()
        {
            // each test starts with no job pending
            foreach (var field in typeof(Global).GetFields().Where(f => f.FieldType == typeof(bool)))
            {
                field.SetValue(null, false);
            }
            Global.GlobalStatus = "";
            Form = new Form1();
            // Show creates the window and raises Load, so whatever the form fills in there is
            // ready before a test reads it.
            Form.Show();
        }

        // pumps the form's messages until done, or false after the given time
        public static bool Until(Func<bool> done, int seconds)
        {
            // Polls done every 20 ms, and DoEvents lets queued window messages and worker
            // callbacks run on this thread in between. With 10 seconds that is roughly 500 polls.
            // A timeout returns false rather than throwing.
            var end = DateTime.Now.AddSeconds(seconds);
            while (!done())
            {
                if (DateTime.Now > end)
                {
                    return false;
                }
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return true;
        }

        public T Find<T>(string name) where T : Control
        {
            // Searches nested containers too, so controls on tab pages are found. With no match
            // the [0] index throws, and with several matches the first wins.
            return (T)Form.Controls.Find(name, true)[0];
        }

        public object Call(string method, params object[] args)
        {
            // Looks up instance methods, public or not, by name alone. An unknown name makes
            // GetMethod return null and the call fail, and exceptions from the handler come back
            // wrapped in TargetInvocationException.
            return typeof(Form1).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(Form, args);
        }

        public DataGridView Table { get { return Find<DataGridView>("TableConfig"); } }

        public ComboBox Model { get { return Find<ComboBox>("CbModel"); } }

        public string Value(string description)
        {
            return Text(Row(description));
        }

        public void Set(string description, string value)
        {
            Row(description).Cells[2].Value = value;
        }

        DataGridViewRow Row(string description)
        {
            // Takes the first row whose column 1 text matches. A missing description throws
            // InvalidOperationException, and an empty description cell throws before a match is
            // found.
            return Table.Rows.Cast<DataGridViewRow>().First(r => r.Cells[1].Value.ToString() == description);
        }

        public string[] Values()
        {
            // Returns column 2 of every row in table order, so two tables with the same layout
            // compare element by element.
            return Table.Rows.Cast<DataGridViewRow>().Select(Text).ToArray();
        }

        static string Text(DataGridViewRow row)
        {
            return row.Cells[2].Value.ToString();
        }

        public void Dispose()
        {
            // The worker is fetched before the form is disposed. Waiting up to 10 seconds
            // afterwards keeps a job started by the test from running into the next one.
            var worker = (BackgroundWorker)typeof(Form1).GetField("backgroundWorker1", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Form);
            Form.Dispose();
            Until(() => !worker.IsBusy, 10);
        }
    }

    public class FormTests
    {
        [Fact]
        public void Start_ShowsTabsPortsBaudrateModelsAndDefaultRows()
        {
            using (var d = new Driver())
            {
                var tabs = d.Find<TabControl>("SystemTap").TabPages.Cast<TabPage>().Select(t => t.Text);
                Assert.Equal(new[] { "Communication", "Modbus Table", "BACnet Table", "Configurator" }, tabs);
                Assert.Equal(SerialPort.GetPortNames(), d.Find<ComboBox>("CbComport").Items.Cast<string>());
                Assert.Equal("115200", d.Find<ComboBox>("CbBaudrate").Text);
                Assert.Equal(33, d.Model.Items.Count);
                Assert.Equal("N/A", d.Model.SelectedItem);
                Assert.Equal("Device - Address", d.Table.Rows[0].Cells[1].Value);
                Assert.Equal("Device - Location", d.Table.Rows[7].Cells[1].Value);
                Assert.Equal("N/A", d.Value("Device - Model"));
                Assert.Equal("Binary Input", d.Value("BI1 - Name"));
                Assert.Equal("Analog Value", d.Value("AV4 - Name"));
                Assert.Equal(20, d.Find<DataGridView>("tableModbus").Rows.Count);
                Assert.Equal(20, d.Find<DataGridView>("TableBacnet").Rows.Count);
            }
        }

        [Fact]
        public void ChooseModel_EveryModelsRowsSurviveItsConfigImage()
        {
            using (var d = new Driver())
            {
                // For each model k, the test shows its defaults, packs them into an image,
                // switches to the next model (the last wraps to 0), puts the image back and
                // unpacks it. Unpacking must both switch the model back to k and reproduce every
                // shown value.
                for (int k = 0; k < d.Model.Items.Count; k++)
                {
                    d.Model.SelectedIndex = k;
                    string[] shown = d.Values();
                    Assert.Equal(d.Model.Items[k], d.Value("Device - Model"));
                    var mac = d.Table.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => (string)r.Cells[1].Value == "NET - MAC Address");
                    // Masking with 0xC0 keeps the top two bits. For example, a first octet of 0x4A
                    // gives 0x40 and passes, while 0xCA gives 0xC0 and fails.
                    if (mac != null)
                    {
                        // the first octet of a new MAC address has bit 6 set and bit 7 clear
                        Assert.Equal(0x40, Convert.ToByte(mac.Cells[2].Value.ToString().Substring(0, 2), 16) & 0xC0);
                    }
                    d.Call("parse_data_to_config");
                    // Cloned so the image stays as packed, whatever the model switch below does to
                    // Global.ConfigBuffer.
                    byte[] image = (byte[])Global.ConfigBuffer.Clone();

                    d.Model.SelectedIndex = (k + 1) % d.Model.Items.Count;
                    Global.ConfigBuffer = image;
                    d.Call("parse_config_to_data");

                    Assert.Equal(k, d.Model.SelectedIndex);
                    string[] read = d.Values();
                    // For TO485 the 16 record names sit on rows 8, 14, 20 and so on, six rows
                    // apart. Each must equal the Modbus name and is then replaced by the shown
                    // value so the full comparison still holds.
                    if ((string)d.Model.Items[k] == "TO485")
                    {
                        // parse_config_to_data names the thermostat's values after its Modbus points
                        for (int i = 0; i < 16; i++)
                        {
                            Assert.Equal(d.Find<DataGridView>("tableModbus").Rows[i].Cells[3].Value, read[8 + 6 * i]);
                            read[8 + 6 * i] = shown[8 + 6 * i];
                        }
                    }
                    Assert.Equal(shown, read);
                }
                // Selecting HTL also fills BACnet rows 8 to 10 with its object names.
                d.Model.SelectedItem = "HTL";
                var bacnet = d.Find<DataGridView>("TableBacnet");
                Assert.Equal(new[] { "Temperature", "Humidity", "Univeral Input" }, new[] { 8, 9, 10 }.Select(i => bacnet.Rows[i].Cells[2].Value));
            }
        }

        [Fact]
        public void EditTypedValue_PickedChoiceIsWrittenIntoTheCell()
        {
            using (var d = new Driver())
            {
                // Column 2, row 1 is the baud row. The cell-click handler runs first and the menu
                // handler second, with an item whose Name is the chosen value.
                d.Call("TableConfig_CellClick", d.Table, new DataGridViewCellEventArgs(2, 1));
                d.Call("TableConfig_ItemClicked", d.Table, new ToolStripItemClickedEventArgs(new ToolStripMenuItem("38400") { Name = "38400" }));
                Assert.Equal("38400", d.Value("Device - Baud K"));
            }
        }

        [Fact]
        public void SaveFile_WritesTheTablesImage()
        {
            string path = Path.GetTempFileName();
            using (var d = new Driver())
            {
                d.Model.SelectedItem = "EXP-4UI";
                d.Set("Device - Address", "7");
                d.Set("Device - Baud K", "38400");
                d.Set("AI1 - Name", "Room");
                d.Find<TextBox>("TbConfigFile").Text = path;
                d.Find<Button>("BtSaveConfig").PerformClick();
            }
            // The file is read only after the using block ends, when Dispose has already waited
            // for the background worker.
            byte[] image = File.ReadAllBytes(path);
            File.Delete(path);
            Assert.Equal(4096, image.Length);
            // These are the header bytes the save is expected to write for address 7, 38400 baud
            // and EXP-4UI. AI1's name fills the first 32-byte record at 104, padded with zero
            // bytes.
            Assert.Equal(new byte[] { 7, 2, 1, 4 }, image.Take(4));
            Assert.Equal("Room", Encoding.UTF8.GetString(image, 104, 32).TrimEnd('\0'));
        }

        [Fact]
        public void LoadFile_ChoosesTheImagesModelAndShowsItsValues()
        {
            // The image is all zeros except address 5, model ID 21 and two UTF-8 names. AI1's zero
            // input-type byte is expected to show as Drycontact.
            byte[] image = new byte[4096];
            image[0] = 5;
            image[3] = 21;
            Encoding.UTF8.GetBytes("Boiler").CopyTo(image, 10);
            Encoding.UTF8.GetBytes("Zone").CopyTo(image, 104);
            string path = Path.GetTempFileName();
            File.WriteAllBytes(path, image);
            using (var d = new Driver())
            {
                d.Find<TextBox>("TbConfigFile").Text = path;
                d.Find<Button>("BtLoadConfig").PerformClick();
                Assert.Equal("EXP-8UI8AO", d.Model.SelectedItem);
                Assert.Equal("5", d.Value("Device - Address"));
                Assert.Equal("Boiler", d.Value("Device - Device Name"));
                Assert.Equal("Zone", d.Value("AI1 - Name"));
                Assert.Equal("Drycontact", d.Value("AI1 - Input Type"));
            }
            File.Delete(path);
        }

        [Fact]
        public void LoadFile_UnknownModelAndBaudCodesFallBackToNAAndTheLastBaudrate()
        {
            byte[] image = new byte[4096];
            image[1] = 200;
            image[3] = 99;
            string path = Path.GetTempFileName();
            File.WriteAllBytes(path, image);
            using (var d = new Driver())
            {
                // HTL is chosen first so the load has to move the selection; model 99 and baud
                // code 200 match no entry.
                d.Model.SelectedItem = "HTL";
                d.Find<TextBox>("TbConfigFile").Text = path;
                d.Find<Button>("BtLoadConfig").PerformClick();
                Assert.Equal("N/A", d.Model.SelectedItem);
                Assert.Equal("512000", d.Value("Device - Baud K"));
            }
            File.Delete(path);
        }
    }
}
