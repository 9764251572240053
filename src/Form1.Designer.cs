using System;
using System.Text;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.IO.Ports;
using System.Threading;


namespace LantaVo {
    public partial class Form1 : Form {
        #region Designer

        private void InitializeComponent () {
            this.components = new System.ComponentModel.Container ();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager (typeof (Form1));
            this.SystemTap = new System.Windows.Forms.TabControl ();
            this.tabModbus = new System.Windows.Forms.TabPage ();
            this.tableModbus = new System.Windows.Forms.DataGridView ();
            this.MBClNo = new System.Windows.Forms.DataGridViewTextBoxColumn ();
            this.MBClId = new System.Windows.Forms.DataGridViewTextBoxColumn ();
            this.MBClDataType = new System.Windows.Forms.DataGridViewTextBoxColumn ();
            this.MBClDataName = new System.Windows.Forms.DataGridViewTextBoxColumn ();
            this.ClValue = new System.Windows.Forms.DataGridViewTextBoxColumn ();
            this.MBClUnit = new System.Windows.Forms.DataGridViewTextBoxColumn ();
            this.tabConfig = new System.Windows.Forms.TabPage ();
            this.TableConfig = new System.Windows.Forms.DataGridView ();
            this.TbConfigClSTT = new System.Windows.Forms.DataGridViewTextBoxColumn ();
            this.TbConfigClDescription = new System.Windows.Forms.DataGridViewTextBoxColumn ();
            this.TbConfigClValue = new System.Windows.Forms.DataGridViewTextBoxColumn ();
            this.TbConfigClNote = new System.Windows.Forms.DataGridViewTextBoxColumn ();
            this.tabFirmware = new System.Windows.Forms.TabPage ();
            this.TbStatus = new System.Windows.Forms.TextBox ();
            this.groupBox2 = new System.Windows.Forms.GroupBox ();
            this.LbFirmware = new System.Windows.Forms.Label ();
            this.BtUpdate = new System.Windows.Forms.Button ();
            this.BtBrowseFile = new System.Windows.Forms.Button ();
            this.TbSourceFile = new System.Windows.Forms.TextBox ();
            this.groupBox6 = new System.Windows.Forms.GroupBox ();
            this.btBrowseConfig = new System.Windows.Forms.Button ();
            this.BtLoadConfig = new System.Windows.Forms.Button ();
            this.BtSaveConfig = new System.Windows.Forms.Button ();
            this.TbConfigFile = new System.Windows.Forms.TextBox ();
            this.groupBox1 = new System.Windows.Forms.GroupBox ();
            this.CbModel = new System.Windows.Forms.ComboBox ();
            this.label5 = new System.Windows.Forms.Label ();
            this.TbAddress = new System.Windows.Forms.TextBox ();
            this.CbBaudrate = new System.Windows.Forms.ComboBox ();
            this.CbComport = new System.Windows.Forms.ComboBox ();
            this.label2 = new System.Windows.Forms.Label ();
            this.label3 = new System.Windows.Forms.Label ();
            this.label4 = new System.Windows.Forms.Label ();
            this.tabBacnet = new System.Windows.Forms.TabPage ();
            this.TableBacnet = new System.Windows.Forms.DataGridView ();
            this.BNClNo = new System.Windows.Forms.DataGridViewTextBoxColumn ();
            this.BNClObjectID = new System.Windows.Forms.DataGridViewTextBoxColumn ();
            this.BNClObjectDescription = new System.Windows.Forms.DataGridViewTextBoxColumn ();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn ();
            this.BNClUnit = new System.Windows.Forms.DataGridViewTextBoxColumn ();
            this.dataGridView2 = new System.Windows.Forms.DataGridView ();
            this.progressBar1 = new System.Windows.Forms.ProgressBar ();
            this.BtDownload = new System.Windows.Forms.Button ();
            this.BtUpload = new System.Windows.Forms.Button ();
            this.LbStatus = new System.Windows.Forms.Label ();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog ();
            this.serialPort1 = new System.IO.Ports.SerialPort (this.components);
            this.timer500ms = new System.Windows.Forms.Timer (this.components);
            this.timer1 = new System.Windows.Forms.Timer (this.components);
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker ();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog ();
            this.CheckAutoRead = new System.Windows.Forms.CheckBox ();
            this.SystemTap.SuspendLayout ();
            this.tabFirmware.SuspendLayout ();
            this.groupBox2.SuspendLayout ();
            this.groupBox6.SuspendLayout ();
            this.groupBox1.SuspendLayout ();
            this.tabModbus.SuspendLayout ();
            ( (System.ComponentModel.ISupportInitialize) (this.tableModbus) ).BeginInit ();
            this.tabBacnet.SuspendLayout ();
            ( (System.ComponentModel.ISupportInitialize) (this.TableBacnet) ).BeginInit ();
            ( (System.ComponentModel.ISupportInitialize) (this.dataGridView2) ).BeginInit ();
            this.tabConfig.SuspendLayout ();
            ( (System.ComponentModel.ISupportInitialize) (this.TableConfig) ).BeginInit ();
            this.SuspendLayout ();
            // 
            // SystemTap
            // 
            this.SystemTap.Controls.Add (this.tabFirmware);
            this.SystemTap.Controls.Add (this.tabModbus);
            this.SystemTap.Controls.Add (this.tabBacnet);
            this.SystemTap.Controls.Add (this.tabConfig);
            this.SystemTap.Location = new System.Drawing.Point (12, 12);
            this.SystemTap.Name = "SystemTap";
            this.SystemTap.SelectedIndex = 0;
            this.SystemTap.Size = new System.Drawing.Size (650, 374);
            this.SystemTap.TabIndex = 0;
            // 
            // tabModbus
            // 
            this.tabModbus.BackColor = System.Drawing.Color.LightSkyBlue;
            this.tabModbus.Controls.Add (this.tableModbus);
            this.tabModbus.Location = new System.Drawing.Point (4, 22);
            this.tabModbus.Name = "tabModbus";
            this.tabModbus.Padding = new System.Windows.Forms.Padding (3);
            this.tabModbus.Size = new System.Drawing.Size (642, 348);
            this.tabModbus.TabIndex = 0;
            this.tabModbus.Text = "Modbus Table";
            // 
            // tableModbus
            // 
            this.tableModbus.AllowUserToAddRows = false;
            this.tableModbus.AllowUserToDeleteRows = false;
            this.tableModbus.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.tableModbus.Columns.AddRange (new System.Windows.Forms.DataGridViewColumn [] {
            this.MBClNo,
            this.MBClId,
            this.MBClDataType,
            this.MBClDataName,
            this.ClValue,
            this.MBClUnit} );
            this.tableModbus.Location = new System.Drawing.Point (4, 6);
            this.tableModbus.Name = "tableModbus";
            this.tableModbus.ReadOnly = true;
            this.tableModbus.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tableModbus.Size = new System.Drawing.Size (620, 331);
            this.tableModbus.TabIndex = 0;
            this.tableModbus.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler (this.tableModbus_CellContentClick);
            this.tableModbus.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler (this.tableModbus_CellDoubleClick);
            // 
            // MBClNo
            // 
            this.MBClNo.HeaderText = "No";
            this.MBClNo.Name = "MBClNo";
            this.MBClNo.ReadOnly = true;
            this.MBClNo.Width = 50;
            // 
            // MBClId
            // 
            this.MBClId.HeaderText = "Modbus ID";
            this.MBClId.Name = "MBClId";
            this.MBClId.ReadOnly = true;
            this.MBClId.Width = 120;
            // 
            // MBClDataType
            // 
            this.MBClDataType.HeaderText = "Data Type";
            this.MBClDataType.Name = "MBClDataType";
            this.MBClDataType.ReadOnly = true;
            this.MBClDataType.Width = 80;
            // 
            // MBClDataName
            // 
            this.MBClDataName.HeaderText = "Data Name";
            this.MBClDataName.Name = "MBClDataName";
            this.MBClDataName.ReadOnly = true;
            this.MBClDataName.Width = 150;
            // 
            // ClValue
            // 
            this.ClValue.HeaderText = "Value";
            this.ClValue.Name = "ClValue";
            this.ClValue.ReadOnly = true;
            this.ClValue.Width = 80;
            // 
            // MBClUnit
            // 
            this.MBClUnit.HeaderText = "Data Unit";
            this.MBClUnit.Name = "MBClUnit";
            this.MBClUnit.ReadOnly = true;
            // 
            // tabConfig
            // 
            this.tabConfig.BackColor = System.Drawing.Color.LightSkyBlue;
            this.tabConfig.Controls.Add (this.TableConfig);
            this.tabConfig.Location = new System.Drawing.Point (4, 22);
            this.tabConfig.Name = "tabConfig";
            this.tabConfig.Padding = new System.Windows.Forms.Padding (3);
            this.tabConfig.Size = new System.Drawing.Size (642, 348);
            this.tabConfig.TabIndex = 1;
            this.tabConfig.Text = "Configurator";
            // 
            // TableConfig
            // 
            this.TableConfig.AllowUserToAddRows = false;
            this.TableConfig.AllowUserToDeleteRows = false;
            this.TableConfig.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.TableConfig.Columns.AddRange (new System.Windows.Forms.DataGridViewColumn [] {
            this.TbConfigClSTT,
            this.TbConfigClDescription,
            this.TbConfigClValue,
            this.TbConfigClNote} );
            this.TableConfig.Location = new System.Drawing.Point (7, 7);
            this.TableConfig.Name = "TableConfig";
            this.TableConfig.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.TableConfig.Size = new System.Drawing.Size (617, 335);
            this.TableConfig.TabIndex = 0;
            this.TableConfig.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler (this.TableConfig_CellClick);
            // 
            // TbConfigClSTT
            // 
            this.TbConfigClSTT.HeaderText = "No.";
            this.TbConfigClSTT.Name = "TbConfigClSTT";
            this.TbConfigClSTT.ReadOnly = true;
            this.TbConfigClSTT.Width = 50;
            // 
            // TbConfigClDescription
            // 
            this.TbConfigClDescription.HeaderText = "Description";
            this.TbConfigClDescription.Name = "TbConfigClDescription";
            this.TbConfigClDescription.ReadOnly = true;
            this.TbConfigClDescription.Width = 200;
            // 
            // TbConfigClValue
            // 
            this.TbConfigClValue.HeaderText = "Value";
            this.TbConfigClValue.Name = "TbConfigClValue";
            this.TbConfigClValue.Width = 180;
            // 
            // TbConfigClNote
            // 
            this.TbConfigClNote.HeaderText = "Note";
            this.TbConfigClNote.Name = "TbConfigClNote";
            this.TbConfigClNote.ReadOnly = true;
            this.TbConfigClNote.Width = 150;
            // 
            // tabFirmware
            // 
            this.tabFirmware.BackColor = System.Drawing.Color.LightSkyBlue;
            this.tabFirmware.Controls.Add (this.TbStatus);
            this.tabFirmware.Controls.Add (this.groupBox2);
            this.tabFirmware.Controls.Add (this.groupBox6);
            this.tabFirmware.Controls.Add (this.groupBox1);
            this.tabFirmware.Location = new System.Drawing.Point (4, 22);
            this.tabFirmware.Name = "tabFirmware";
            this.tabFirmware.Size = new System.Drawing.Size (642, 348);
            this.tabFirmware.TabIndex = 2;
            this.tabFirmware.Text = "Communication";
            // 
            // TbStatus
            // 
            this.TbStatus.Location = new System.Drawing.Point (14, 202);
            this.TbStatus.Multiline = true;
            this.TbStatus.Name = "TbStatus";
            this.TbStatus.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.TbStatus.Size = new System.Drawing.Size (620, 131);
            this.TbStatus.TabIndex = 13;
            // 
            // groupBox2
            // 
            this.groupBox2.BackColor = System.Drawing.Color.NavajoWhite;
            this.groupBox2.Controls.Add (this.LbFirmware);
            this.groupBox2.Controls.Add (this.BtUpdate);
            this.groupBox2.Controls.Add (this.BtBrowseFile);
            this.groupBox2.Controls.Add (this.TbSourceFile);
            this.groupBox2.Location = new System.Drawing.Point (14, 131);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size (620, 65);
            this.groupBox2.TabIndex = 10;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Firmware upgrade";
            // 
            // LbFirmware
            // 
            this.LbFirmware.AutoSize = true;
            this.LbFirmware.Location = new System.Drawing.Point (9, 47);
            this.LbFirmware.Name = "LbFirmware";
            this.LbFirmware.Size = new System.Drawing.Size (169, 13);
            this.LbFirmware.TabIndex = 7;
            this.LbFirmware.Text = "Please select firmware to upgrade!";
            // 
            // BtUpdate
            // 
            this.BtUpdate.BackColor = System.Drawing.Color.Tomato;
            this.BtUpdate.Location = new System.Drawing.Point (502, 14);
            this.BtUpdate.Name = "BtUpdate";
            this.BtUpdate.Size = new System.Drawing.Size (112, 26);
            this.BtUpdate.TabIndex = 6;
            this.BtUpdate.Text = "Upgrade";
            this.BtUpdate.UseVisualStyleBackColor = false;
            this.BtUpdate.Click += new System.EventHandler (this.BtUpdate_Click);
            // 
            // BtBrowseFile
            // 
            this.BtBrowseFile.Location = new System.Drawing.Point (462, 14);
            this.BtBrowseFile.Name = "BtBrowseFile";
            this.BtBrowseFile.Size = new System.Drawing.Size (34, 26);
            this.BtBrowseFile.TabIndex = 1;
            this.BtBrowseFile.Text = "...";
            this.BtBrowseFile.UseVisualStyleBackColor = true;
            this.BtBrowseFile.Click += new System.EventHandler (this.BtBrowseFile_Click);
            // 
            // TbSourceFile
            // 
            this.TbSourceFile.Location = new System.Drawing.Point (9, 20);
            this.TbSourceFile.Name = "TbSourceFile";
            this.TbSourceFile.Size = new System.Drawing.Size (447, 20);
            this.TbSourceFile.TabIndex = 0;
            // 
            // groupBox6
            // 
            this.groupBox6.BackColor = System.Drawing.Color.PaleTurquoise;
            this.groupBox6.Controls.Add (this.btBrowseConfig);
            this.groupBox6.Controls.Add (this.BtLoadConfig);
            this.groupBox6.Controls.Add (this.BtSaveConfig);
            this.groupBox6.Controls.Add (this.TbConfigFile);
            this.groupBox6.Location = new System.Drawing.Point (14, 66);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size (620, 59);
            this.groupBox6.TabIndex = 12;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "Backup / Restore configurators from file";
            // 
            // btBrowseConfig
            // 
            this.btBrowseConfig.Location = new System.Drawing.Point (425, 21);
            this.btBrowseConfig.Name = "btBrowseConfig";
            this.btBrowseConfig.Size = new System.Drawing.Size (34, 26);
            this.btBrowseConfig.TabIndex = 7;
            this.btBrowseConfig.Text = "...";
            this.btBrowseConfig.UseVisualStyleBackColor = true;
            this.btBrowseConfig.Click += new System.EventHandler (this.btBrowseConfig_Click);
            // 
            // BtLoadConfig
            // 
            this.BtLoadConfig.Location = new System.Drawing.Point (545, 20);
            this.BtLoadConfig.Name = "BtLoadConfig";
            this.BtLoadConfig.Size = new System.Drawing.Size (69, 29);
            this.BtLoadConfig.TabIndex = 6;
            this.BtLoadConfig.Text = "Load File";
            this.BtLoadConfig.UseVisualStyleBackColor = true;
            this.BtLoadConfig.Click += new System.EventHandler (this.BtLoadConfig_Click);
            // 
            // BtSaveConfig
            // 
            this.BtSaveConfig.Location = new System.Drawing.Point (467, 20);
            this.BtSaveConfig.Name = "BtSaveConfig";
            this.BtSaveConfig.Size = new System.Drawing.Size (72, 29);
            this.BtSaveConfig.TabIndex = 6;
            this.BtSaveConfig.Text = "Save File";
            this.BtSaveConfig.UseVisualStyleBackColor = true;
            this.BtSaveConfig.Click += new System.EventHandler (this.BtSaveConfig_Click);
            // 
            // TbConfigFile
            // 
            this.TbConfigFile.Location = new System.Drawing.Point (6, 25);
            this.TbConfigFile.Name = "TbConfigFile";
            this.TbConfigFile.Size = new System.Drawing.Size (413, 20);
            this.TbConfigFile.TabIndex = 0;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add (this.CbModel);
            this.groupBox1.Controls.Add (this.label5);
            this.groupBox1.Controls.Add (this.TbAddress);
            this.groupBox1.Controls.Add (this.CbBaudrate);
            this.groupBox1.Controls.Add (this.CbComport);
            this.groupBox1.Controls.Add (this.label2);
            this.groupBox1.Controls.Add (this.label3);
            this.groupBox1.Controls.Add (this.label4);
            this.groupBox1.Location = new System.Drawing.Point (14, 13);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size (625, 47);
            this.groupBox1.TabIndex = 14;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Connection";
            // 
            // CbModel
            // 
            this.CbModel.FormattingEnabled = true;
            this.CbModel.Location = new System.Drawing.Point (490, 19);
            this.CbModel.Name = "CbModel";
            this.CbModel.Size = new System.Drawing.Size (130, 21);
            this.CbModel.TabIndex = 10;
            this.CbModel.SelectedIndexChanged += new System.EventHandler (this.CbModel_SelectedIndexChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point (445, 22);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size (39, 13);
            this.label5.TabIndex = 9;
            this.label5.Text = "Model:";
            // 
            // TbAddress
            // 
            this.TbAddress.Location = new System.Drawing.Point (374, 19);
            this.TbAddress.Name = "TbAddress";
            this.TbAddress.Size = new System.Drawing.Size (63, 20);
            this.TbAddress.TabIndex = 8;
            this.TbAddress.Text = "1";
            // 
            // CbBaudrate
            // 
            this.CbBaudrate.FormattingEnabled = true;
            this.CbBaudrate.Items.AddRange (new object [] {
            "9600",
            "19200",
            "38400",
            "57600",
            "76800",
            "115200",
            "128000",
            "256000",
            "512000"} );
            this.CbBaudrate.Location = new System.Drawing.Point (219, 19);
            this.CbBaudrate.Name = "CbBaudrate";
            this.CbBaudrate.Size = new System.Drawing.Size (93, 21);
            this.CbBaudrate.TabIndex = 6;
            // 
            // CbComport
            // 
            this.CbComport.FormattingEnabled = true;
            this.CbComport.Location = new System.Drawing.Point (62, 19);
            this.CbComport.Name = "CbComport";
            this.CbComport.Size = new System.Drawing.Size (89, 21);
            this.CbComport.TabIndex = 7;
            this.CbComport.Enter += new System.EventHandler (this.CbComport_Enter);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point (7, 22);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size (49, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Comport:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point (320, 22);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size (48, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Address:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point (160, 21);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size (53, 13);
            this.label4.TabIndex = 5;
            this.label4.Text = "Baudrate:";
            // 
            // tabBacnet
            // 
            this.tabBacnet.BackColor = System.Drawing.Color.LightSkyBlue;
            this.tabBacnet.Controls.Add (this.TableBacnet);
            this.tabBacnet.Controls.Add (this.dataGridView2);
            this.tabBacnet.Location = new System.Drawing.Point (4, 22);
            this.tabBacnet.Name = "tabBacnet";
            this.tabBacnet.Size = new System.Drawing.Size (642, 348);
            this.tabBacnet.TabIndex = 3;
            this.tabBacnet.Text = "BACnet Table";
            // 
            // TableBacnet
            // 
            this.TableBacnet.AllowUserToAddRows = false;
            this.TableBacnet.AllowUserToDeleteRows = false;
            this.TableBacnet.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.TableBacnet.Columns.AddRange (new System.Windows.Forms.DataGridViewColumn [] {
            this.BNClNo,
            this.BNClObjectID,
            this.BNClObjectDescription,
            this.dataGridViewTextBoxColumn1,
            this.BNClUnit} );
            this.TableBacnet.Location = new System.Drawing.Point (7, 7);
            this.TableBacnet.Name = "TableBacnet";
            this.TableBacnet.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.TableBacnet.Size = new System.Drawing.Size (620, 338);
            this.TableBacnet.TabIndex = 1;
            // 
            // BNClNo
            // 
            this.BNClNo.HeaderText = "No";
            this.BNClNo.Name = "BNClNo";
            this.BNClNo.Width = 50;
            // 
            // BNClObjectID
            // 
            this.BNClObjectID.HeaderText = "Object ID";
            this.BNClObjectID.Name = "BNClObjectID";
            this.BNClObjectID.Width = 120;
            // 
            // BNClObjectDescription
            // 
            this.BNClObjectDescription.HeaderText = "Object Description";
            this.BNClObjectDescription.Name = "BNClObjectDescription";
            this.BNClObjectDescription.Width = 200;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.HeaderText = "Value";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.Width = 80;
            // 
            // BNClUnit
            // 
            this.BNClUnit.HeaderText = "Object Unit";
            this.BNClUnit.Name = "BNClUnit";
            this.BNClUnit.Width = 150;
            // 
            // dataGridView2
            // 
            this.dataGridView2.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView2.Location = new System.Drawing.Point (7, 7);
            this.dataGridView2.Name = "dataGridView2";
            this.dataGridView2.Size = new System.Drawing.Size (620, 338);
            this.dataGridView2.TabIndex = 0;
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point (12, 407);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size (418, 17);
            this.progressBar1.TabIndex = 1;
            // 
            // BtDownload
            // 
            this.BtDownload.BackColor = System.Drawing.Color.Orange;
            this.BtDownload.Location = new System.Drawing.Point (550, 393);
            this.BtDownload.Name = "BtDownload";
            this.BtDownload.Size = new System.Drawing.Size (112, 31);
            this.BtDownload.TabIndex = 6;
            this.BtDownload.Text = "Download to device";
            this.BtDownload.UseVisualStyleBackColor = false;
            this.BtDownload.Click += new System.EventHandler (this.BtDownload_Click);
            // 
            // BtUpload
            // 
            this.BtUpload.BackColor = System.Drawing.Color.PaleGreen;
            this.BtUpload.Location = new System.Drawing.Point (436, 393);
            this.BtUpload.Name = "BtUpload";
            this.BtUpload.Size = new System.Drawing.Size (108, 31);
            this.BtUpload.TabIndex = 6;
            this.BtUpload.Text = "Upload from device";
            this.BtUpload.UseVisualStyleBackColor = false;
            this.BtUpload.Click += new System.EventHandler (this.BtUpload_Click);
            // 
            // LbStatus
            // 
            this.LbStatus.AutoSize = true;
            this.LbStatus.Location = new System.Drawing.Point (13, 391);
            this.LbStatus.Name = "LbStatus";
            this.LbStatus.Size = new System.Drawing.Size (38, 13);
            this.LbStatus.TabIndex = 2;
            this.LbStatus.Text = "Ready";
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileOk += new System.ComponentModel.CancelEventHandler (this.openFileDialog1_FileOk);
            // 
            // timer500ms
            // 
            this.timer500ms.Enabled = true;
            this.timer500ms.Interval = 200;
            this.timer500ms.Tick += new System.EventHandler (this.timer500ms_Tick);
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 2000;
            this.timer1.Tick += new System.EventHandler (this.timer1_Tick);
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler (this.backgroundWorker1_DoWork);
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.FileOk += new System.ComponentModel.CancelEventHandler (this.saveFileDialog1_FileOk);
            // 
            // CheckAutoRead
            // 
            this.CheckAutoRead.AutoSize = true;
            this.CheckAutoRead.Location = new System.Drawing.Point (269, 390);
            this.CheckAutoRead.Name = "CheckAutoRead";
            this.CheckAutoRead.Size = new System.Drawing.Size (149, 17);
            this.CheckAutoRead.TabIndex = 7;
            this.CheckAutoRead.Text = "Auto read modbus register";
            this.CheckAutoRead.UseVisualStyleBackColor = true;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF (6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.LightSkyBlue;
            this.ClientSize = new System.Drawing.Size (666, 430);
            this.Controls.Add (this.CheckAutoRead);
            this.Controls.Add (this.LbStatus);
            this.Controls.Add (this.progressBar1);
            this.Controls.Add (this.SystemTap);
            this.Controls.Add (this.BtDownload);
            this.Controls.Add (this.BtUpload);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ( (System.Drawing.Icon) (resources.GetObject ("$this.Icon")) );
            this.Name = "Form1";
            this.Text = "EVLALIO EXP Configurator";
            this.Load += new System.EventHandler (this.Form1_Load);
            this.SystemTap.ResumeLayout (false);
            this.tabFirmware.ResumeLayout (false);
            this.tabFirmware.PerformLayout ();
            this.groupBox2.ResumeLayout (false);
            this.groupBox2.PerformLayout ();
            this.groupBox6.ResumeLayout (false);
            this.groupBox6.PerformLayout ();
            this.groupBox1.ResumeLayout (false);
            this.groupBox1.PerformLayout ();
            this.tabModbus.ResumeLayout (false);
            ( (System.ComponentModel.ISupportInitialize) (this.tableModbus) ).EndInit ();
            this.tabBacnet.ResumeLayout (false);
            ( (System.ComponentModel.ISupportInitialize) (this.TableBacnet) ).EndInit ();
            ( (System.ComponentModel.ISupportInitialize) (this.dataGridView2) ).EndInit ();
            this.tabConfig.ResumeLayout (false);
            ( (System.ComponentModel.ISupportInitialize) (this.TableConfig) ).EndInit ();
            this.ResumeLayout (false);
            this.PerformLayout ();

        }

        #endregion

        public void WriteByte (byte data) {
            byte[] writeData = new byte[] { data };
            try {
                serialPort1.Write (writeData, 0, 1);
            }
            catch {
                TbStatus.Text = TbStatus.Text + "Fail to write data " + data.ToString ();
            }
        }

        private UInt16 ModRTU_CRC (byte[] buf, int len) {
            UInt16 crc = 0xFFFF;

            for (int pos = 0; pos < len; pos++) {
                crc ^= (UInt16)buf [pos];          // XOR byte into least sig. byte of crc

                for (int i = 8; i != 0; i--) {    // Loop over each bit
                    if ((crc & 0x0001) != 0) {      // If the LSB is set
                        crc >>= 1;                    // Shift right and XOR 0xA001
                        crc ^= 0xA001;
                    }
                    else                            // Else LSB is not set
                        crc >>= 1;                    // Just shift right
                }
            }
            // Note, this number has low and high bytes swapped, so use it accordingly (or swap bytes)
            return crc;
        }

        private void update_point_read_to_table () {
            int rowIndex = 0;
            for (int i = 0; i < tableModbus.Rows.Count; i++) {
                if (tableModbus.Rows [i].Cells [2].Value.ToString () == "INT16") {
                    tableModbus.Rows [i].Cells [4].Value = BitConverter.ToInt16 (Global.PointDataRead, rowIndex).ToString ();
                    TableBacnet.Rows [i].Cells [3].Value = BitConverter.ToInt16 (Global.PointDataRead, rowIndex).ToString ();
                    rowIndex = rowIndex + 2;
                }
                else {
                    tableModbus.Rows [i].Cells [4].Value = BitConverter.ToSingle (Global.PointDataRead, rowIndex).ToString ();
                    TableBacnet.Rows [i].Cells [3].Value = BitConverter.ToSingle (Global.PointDataRead, rowIndex).ToString ();
                    rowIndex = rowIndex + 4;
                }
            }
        }

        private ushort XMODEM_CRC (Byte[] bytes, int len) {
            const ushort poly = 0x1021; //Represents x16+x12+x5+1           
            ushort[] table = new ushort[256];
            ushort initialValue = 0x0;
            ushort temp, a;
            ushort crc = initialValue;
            for (int i = 0; i < table.Length; ++i) {
                temp = 0;
                a = (ushort)(i << 8);
                for (int j = 0; j < 8; ++j) {
                    if (((temp ^ a) & 0x8000) != 0) {
                        temp = (ushort)((temp << 1) ^ poly);
                    }
                    else {
                        temp <<= 1;
                    }
                    a <<= 1;
                }
                table [i] = temp;
            }
            for (int i = 0; i < len; ++i) {
                crc = (ushort)((crc << 8) ^ table [((crc >> 8) ^ (0xff & bytes [i]))]);
            }
            return crc;
        }

        private void open_connection () {
            try {
                if (serialPort1.IsOpen) {
                    return;
                }
                serialPort1.PortName = CbComport.Text;
                serialPort1.BaudRate = Convert.ToInt32 (CbBaudrate.Text);
                serialPort1.ReadTimeout = 10;
                serialPort1.WriteTimeout = 2000;
                serialPort1.ReadBufferSize = 4096;
                serialPort1.WriteBufferSize = 4096;
                serialPort1.Open ();
            }
            catch {
                MessageBox.Show ("Fail to open comport " + CbComport.Text, "Error Comport");
            }
        }

        private void close_connection () {
            if (serialPort1.IsOpen) {
                serialPort1.Close ();
            }
            Global.Need2DownloadConfig = false;
            Global.Need2ReadModbus = false;
            Global.Need2UpgradeFirmware = false;
            Global.Need2UploadConfig = false;
            Global.Need2WriteModbus = false;
            BtUpload.Text = "Upload from device";
            BtDownload.Text = "Download to device";
            BtUpdate.Text = "Upgrade";
        }

        private int index2ID (int index, int[] id_list) {
            return id_list [index];
        }

        private int id2Index (int id, int[] id_list) {
            int index = 0;
            for (index = 0; index < id_list.Length; index++) {
                if (id == id_list [index]) {
                    return index;
                }
            }
            if (index == id_list.Length) {
                index = 0;
            }
            return index;
        }

        private int string2Code (string functionName, string[] DataType) {
            int code = 0;

            for (code = 0; code < DataType.Length; code++) {
                if (functionName == DataType [code]) {
                    return code;
                }
            }
            return code;
        }

        private string Code2string (int code, string[] DataType) {
            if (code > (DataType.Length - 1)) {
                code = DataType.Length - 1;
            }
            return DataType [code];
        }

        private void Float2Buffer (float value, int index) {
            byte[] NumBuf = BitConverter.GetBytes (value);
            for (int i = 0; i < 4; i++) {
                Global.ConfigBuffer [index + i] = NumBuf [i];
            }
        }

        private void Uint2Buffer (uint value, int index) {
            byte[] NumBuf = BitConverter.GetBytes (value);
            for (int i = 0; i < 4; i++) {
                Global.ConfigBuffer [index + i] = NumBuf [i];
            }
        }

        private void Word2Buffer (ushort value, int index) {
            byte[] NumBuf = BitConverter.GetBytes (value);
            for (int i = 0; i < 2; i++) {
                Global.ConfigBuffer [index + i] = NumBuf [i];
            }
        }
    }
}
