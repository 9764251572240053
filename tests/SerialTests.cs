/*
 * These tests drive the application's serial features end to end against a stub device process.
 * Each `Device` starts `stubs/exp-device` on a fresh temporary folder plus a link path, and a
 * `Driver` opened through `Connect` points the port box at that link. The tests then click the
 * download, upload, upgrade and auto-read controls and check two things: the status texts, and the
 * files the stub reads or writes in its folder. One test calls the two CRC routines directly.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace LantaVo.Tests
{
    // stubs/exp-device on a temporary folder and link, stopped after the test
    public class Device : IDisposable
    {
        /// <summary>
        /// A new GUID per instance gives each test its own folder, and its own link derived from
        /// it, so tests do not share files.
        /// </summary>
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "exp-" + Guid.NewGuid().ToString("N"));
        readonly Process process;

        public Device()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the output directory until it reaches a folder that contains `stubs`.
            // Trimming the trailing '/' makes each `GetDirectoryName` call drop one whole level.
            while (!Directory.Exists(Path.Combine(root, "stubs")))
            {
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            }
            // The stub receives the link path and the folder as its two arguments. Stdout is
            // redirected so the constructor can read from it.
            var start = new ProcessStartInfo(Path.Combine(root, "stubs", "exp-device"), Link + " " + Dir)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            process = Process.Start(start);
            // Blocks until the stub writes its first line, so no test touches the link before
            // then.
            process.StandardOutput.ReadLine();
        }

        public string Link { get { return Dir + ".tty"; } }

        public string File(string name)
        {
            return Path.Combine(Dir, name);
        }

        public Driver Connect()
        {
            var d = new Driver();
            // Typing the link path into the port combo box selects the stub as the serial port.
            d.Find<ComboBox>("CbComport").Text = Link;
            return d;
        }

        public void Dispose()
        {
            // The stub is killed and awaited before the link and folder are deleted. The recursive
            // delete removes whatever files the test or the stub left behind.
            process.Kill();
            process.WaitForExit();
            System.IO.File.Delete(Link);
            Directory.Delete(Dir, true);
        }
    }

    public class SerialTests
    {
        static bool Status(Driver d, string text)
        {
            // `Until` is passed 30 as its limit, and the label only has to end with the text.
            return Driver.Until(() => d.Find<Label>("LbStatus").Text.EndsWith(text), 30);
        }

        [Fact]
        public void Download_DeviceHoldsTheTablesImage()
        {
            using (var device = new Device())
            using (var d = device.Connect())
            {
                d.Model.SelectedItem = "EXP-4UI";
                d.Set("AI1 - Name", "Boiler");
                d.Find<Button>("BtDownload").PerformClick();
                Assert.True(Status(d, "Download to device is complete."));
                Assert.True(Driver.Until(() => d.Find<TextBox>("TbStatus").Text.TrimEnd().EndsWith("Send file completed!"), 5));
                // The downloaded image is 4096 bytes. Offset 3 holds 4 after EXP-4UI was chosen,
                // and the name sits in a 32-byte field at offset 104, padded with NULs.
                byte[] image = File.ReadAllBytes(device.File("config.eco"));
                Assert.Equal(4096, image.Length);
                Assert.Equal(4, image[3]);
                Assert.Equal("Boiler", Encoding.UTF8.GetString(image, 104, 32).TrimEnd('\0'));
            }
        }

        [Fact]
        public void Download_ToAnAddressNobodyAnswers_FailsWithoutTouchingTheDevice()
        {
            using (var device = new Device())
            using (var d = device.Connect())
            {
                // Three marker bytes are written first, so the later equality check proves the
                // failed download wrote nothing.
                File.WriteAllBytes(device.File("config.eco"), new byte[] { 9, 9, 9 });
                d.Find<TextBox>("TbAddress").Text = "2";
                d.Find<Button>("BtDownload").PerformClick();
                Assert.True(Driver.Until(() => d.Find<TextBox>("TbStatus").Text.Contains("Fail"), 10));
                Assert.DoesNotContain("complete", d.Find<Label>("LbStatus").Text);
                Assert.Equal(new byte[] { 9, 9, 9 }, File.ReadAllBytes(device.File("config.eco")));
                Assert.True(Driver.Until(() => d.Find<Button>("BtDownload").Text == "Download to device", 10));

                // an address that is no number: the failure follows the log and frees the port
                d.Find<TextBox>("TbStatus").Text = "";
                d.Find<TextBox>("TbAddress").Text = "x";
                d.Find<Button>("BtDownload").PerformClick();
                Assert.True(Driver.Until(() => d.Find<TextBox>("TbStatus").Text.Contains("Fail"), 10));
                Assert.Contains("Request update config", d.Find<TextBox>("TbStatus").Text);
                Assert.True(Driver.Until(() => d.Find<Button>("BtDownload").Text == "Download to device", 10));
                // After the failure the download flag must be cleared, not left pending.
                Assert.False(Global.Need2DownloadConfig);
            }
        }

        [Fact]
        public void Upload_ShowsTheDevicesModelAndValues()
        {
            using (var device = new Device())
            using (var d = device.Connect())
            {
                byte[] image = new byte[4096];
                image[0] = 1;
                image[3] = 21;
                // Offsets 0 and 3 and the name at offset 10 are the bytes this test ties to the
                // model EXP-8UI8AO and the Device Name value.
                Encoding.UTF8.GetBytes("Pump").CopyTo(image, 10);
                File.WriteAllBytes(device.File("config.eco"), image);
                d.Find<Button>("BtUpload").PerformClick();
                Assert.True(Status(d, "Upload from device is complete."));
                Assert.Equal("EXP-8UI8AO", d.Model.SelectedItem);
                Assert.Equal("Pump", d.Value("Device - Device Name"));

                // a stray SOH ahead of every block: the read gives up and is not called complete
                File.WriteAllBytes(device.File("noise"), new byte[] { 1 });
                d.Find<Button>("BtUpload").PerformClick();
                Assert.True(Driver.Until(() => d.Find<TextBox>("TbStatus").Text.Contains("Fail to read data"), 20));
                Assert.True(Driver.Until(() => d.Find<Button>("BtUpload").Text == "Upload from device", 10));
                Assert.DoesNotContain("complete", d.Find<Label>("LbStatus").Text);
            }
        }

        [Fact]
        public void Upgrade_SendsTheFilePaddedToWholeBlocks_AndNothingWithoutAFile()
        {
            string firmware = Path.GetTempFileName();
            // `i * 7` wraps modulo 256 when cast to byte, giving a non-constant 1500-byte pattern.
            byte[] data = Enumerable.Range(0, 1500).Select(i => (byte)(i * 7)).ToArray();
            File.WriteAllBytes(firmware, data);
            using (var device = new Device())
            using (var d = device.Connect())
            {
                var update = d.Find<Button>("BtUpdate");
                // With a path that does not exist, the click must leave the button reading
                // "Upgrade" and the upgrade flag false.
                d.Find<TextBox>("TbSourceFile").Text = firmware + ".missing";
                update.PerformClick();
                Assert.Equal("Upgrade", update.Text);
                Assert.False(Global.Need2UpgradeFirmware);

                d.Find<TextBox>("TbSourceFile").Text = firmware;
                update.PerformClick();
                Assert.True(Status(d, "Firmware upgrade is complete."));
                byte[] received = File.ReadAllBytes(device.File("firmware.bin"));
                // 1500 bytes plus 548 bytes of 0xFF make 2048, the padded length the stub is
                // expected to receive.
                Assert.Equal(data.Concat(Enumerable.Repeat((byte)0xFF, 548)), received);

                // a file gone before it is read: one error box, and the upgrade is over
                update.PerformClick();
                // The file is deleted right after the click, so the upgrade reaches a missing file
                // while it is already running.
                File.Delete(firmware);
                Form box = null;
                // Any open form other than the main one counts as the error box. The lambda stores
                // it in `box` for the next step.
                Assert.True(Driver.Until(() => (box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != d.Form)) != null, 10));
                // The box is closed through `Invoke` so `Close` runs on the thread that owns the
                // form.
                box.Invoke(new MethodInvoker(box.Close));
                Assert.True(Driver.Until(() => update.Text == "Upgrade", 10));
                Assert.False(Global.Need2UpgradeFirmware);
            }
            File.Delete(firmware);
        }

        [Fact]
        public void AutoRead_ShowsTheRegistersInTheModbusAndBacnetTables()
        {
            using (var device = new Device())
            using (var d = device.Connect())
            {
                float[] values = { 21.5f, -3.25f, 0f, 1000f };
                // Four floats are written in `BitConverter`'s native byte order as the stub's
                // register data.
                File.WriteAllBytes(device.File("registers.bin"), values.SelectMany(BitConverter.GetBytes).ToArray());
                d.Model.SelectedItem = "EXP-4UI";
                d.Find<CheckBox>("CheckAutoRead").Checked = true;
                var modbus = d.Find<DataGridView>("tableModbus");
                var bacnet = d.Find<DataGridView>("TableBacnet");
                // The expected cell texts come from `float.ToString`, so they follow the current
                // culture.
                string[] expected = values.Select(v => v.ToString()).ToArray();
                // The test waits for the fourth row first, then compares every row of Modbus
                // column 4 and BACnet column 3.
                Assert.True(Driver.Until(() => (string)modbus.Rows[3].Cells[4].Value == expected[3], 30));
                Assert.Equal(expected, modbus.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[4].Value));
                Assert.Equal(expected, bacnet.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[3].Value));
            }
        }

        [Fact]
        public void CheckValues_OfBothCrcs()
        {
            using (var d = new Driver())
            {
                byte[] text = Encoding.ASCII.GetBytes("123456789");
                // "123456789" is the standard CRC check input.
                Assert.Equal((ushort)0x31C3, d.Call("XMODEM_CRC", text, 9));
                // Ten bytes are passed with a length of 9, so the result must match the nine-byte
                // value. This shows the length argument bounds the bytes that are hashed.
                Assert.Equal((ushort)0x31C3, d.Call("XMODEM_CRC", Encoding.ASCII.GetBytes("1234567890"), 9));
                Assert.Equal((ushort)0x4B37, d.Call("ModRTU_CRC", text, 9));
            }
        }
    }
}
