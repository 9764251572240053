/*
 * Holds the rest of the main window's state: integer codes that tell device models apart, serial
 * and XMODEM transfer fields, the XMODEM control bytes, the WinForms controls and components of
 * the form, and the Dispose override that frees them. The constants are compile-time values, so
 * they cannot change at run time. The instance fields start at null or zero until they are
 * assigned.
 */
using System.ComponentModel;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;

namespace LantaVo
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Each model code is a distinct integer, grouped as 0 to 15, 20 to 24, then small runs
        /// from 30 up to 82, so a value in a gap such as 16 or 25 matches no model.
        /// </summary>
        private const int BOOT_LOADER = 0;
        private const int EXP4BI = 1;
        private const int EXP4BI1VO = 2;
        private const int EXP4BI1VOC = 3;
        private const int EXP4UI = 4;
        private const int EXP4UI1VO = 5;
        private const int EXP4RO = 6;
        private const int EXP4RO1VI = 7;
        private const int EXP4RO1VIC = 8;
        private const int EXP4BIIP = 9;
        private const int EXP4UIIP = 10;
        private const int EXP4BI1VOIP = 11;
        private const int EXP4UI1VOIP = 12;
        private const int EXP4RI = 13;
        private const int EXP4RIIP = 14;
        private const int EXP4ROIP = 15;
        private const int EXP8UI8BI = 20;
        private const int EXP8UI8AO = 21;
        private const int EXP8UI8RO = 22;
        private const int EXP16RO = 23;
        private const int EXP16ROIP = 24;
        private const int DDC44IO = 30;
        private const int RS01 = 31;
        private const int RS02 = 40;
        private const int THERMOSTAT = 41;
        private const int TO485 = 42;
        private const int HTL = 50;
        private const int TM485 = 60;
        private const int HM485 = 61;
        private const int EXP21P = 70;
        private const int EXP37P = 71;
        private const int ANALOG2FLOATING = 80;
        private const int STEP4RO1VI = 81;
        private const int ANALOG2FLOATINGFB = 82;
        
        // protocol
        private string[] ports;
        /// <summary>
        /// Fixed size of 1024 bytes, the same size as the block that STX introduces in XMODEM-1K.
        /// </summary>
        private const int BUFFER_SIZE = 1024;
        /// <summary>
        /// Public, so code outside this form can read or set it; it starts at 0, which equals
        /// BOOT_LOADER.
        /// </summary>
        public int need_load_model;
        /// <summary>
        /// Null until an array is assigned, so indexing it earlier throws a NullReferenceException.
        /// </summary>
        private byte[] save_buffer;
        private int max_block;
        private int block_index;
        
        // xmodem's flags		
        private const byte XMODEM_NUL = 0x00;
        /// <summary>
        /// In standard XMODEM, SOH starts a 128-byte block and STX starts a 1024-byte block.
        /// </summary>
        private const byte XMODEM_SOH = 0x01;
        private const byte XMODEM_STX = 0x02;
        /// <summary>
        /// EOT ends the transfer, ACK accepts a block, NAK asks for it again, and CAN cancels.
        /// </summary>
        private const byte XMODEM_EOT = 0x04;
        private const byte XMODEM_ACK = 0x06;
        private const byte XMODEM_NAK = 0x15;
        private const byte XMODEM_CAN = 0x18;
        /// <summary>
        /// EOF and CPMEOF are both 0x1A, the ASCII SUB byte XMODEM uses to pad the last block, so a
        /// byte that equals one always equals the other.
        /// </summary>
        private const byte XMODEM_EOF = 0x1A;
        private const byte XMODEM_CPMEOF = 0x1A;
        private const byte XMODEM_RESETC = 0x7E;

        /// <summary>
        /// Container for non-control components; it stays null if nothing is added to it, which is
        /// why Dispose checks it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TabControl SystemTap;
        private System.Windows.Forms.TabPage tabModbus;
        private System.Windows.Forms.DataGridView tableModbus;
        private System.Windows.Forms.TabPage tabConfig;
        private System.Windows.Forms.TabPage tabFirmware;
        private System.Windows.Forms.TextBox TbStatus;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label LbFirmware;
        private System.Windows.Forms.Button BtUpdate;
        private System.Windows.Forms.Button BtBrowseFile;
        private System.Windows.Forms.TextBox TbSourceFile;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.Button BtDownload;
        private System.Windows.Forms.Button BtUpload;
        private System.Windows.Forms.TextBox TbConfigFile;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox TbAddress;
        private System.Windows.Forms.ComboBox CbBaudrate;
        private System.Windows.Forms.ComboBox CbComport;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label LbStatus;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.IO.Ports.SerialPort serialPort1;
        private System.Windows.Forms.Timer timer500ms;
        private System.Windows.Forms.Timer timer1;
        /// <summary>
        /// BackgroundWorker runs its DoWork handler on a thread-pool thread, so controls on this
        /// form must not be touched directly from that handler.
        /// </summary>
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.TabPage tabBacnet;
        private System.Windows.Forms.DataGridView dataGridView2;
        private System.Windows.Forms.DataGridView TableBacnet;
        private System.Windows.Forms.ComboBox CbModel;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.DataGridView TableConfig;
        private System.Windows.Forms.Button BtLoadConfig;
        private System.Windows.Forms.Button BtSaveConfig;
        private System.Windows.Forms.Button btBrowseConfig;
        private System.Windows.Forms.DataGridViewTextBoxColumn TbConfigClSTT;
        private System.Windows.Forms.DataGridViewTextBoxColumn TbConfigClDescription;
        private System.Windows.Forms.DataGridViewTextBoxColumn TbConfigClValue;
        private System.Windows.Forms.DataGridViewTextBoxColumn TbConfigClNote;
        private System.Windows.Forms.DataGridViewTextBoxColumn MBClNo;
        private System.Windows.Forms.DataGridViewTextBoxColumn MBClId;
        private System.Windows.Forms.DataGridViewTextBoxColumn MBClDataType;
        private System.Windows.Forms.DataGridViewTextBoxColumn MBClDataName;
        private System.Windows.Forms.DataGridViewTextBoxColumn ClValue;
        private System.Windows.Forms.DataGridViewTextBoxColumn MBClUnit;
        private System.Windows.Forms.DataGridViewTextBoxColumn BNClNo;
        private System.Windows.Forms.DataGridViewTextBoxColumn BNClObjectID;
        private System.Windows.Forms.DataGridViewTextBoxColumn BNClObjectDescription;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn BNClUnit;
        private System.Windows.Forms.CheckBox CheckAutoRead;

        /// <summary>
        /// disposing is true when Dispose() is called explicitly and false when the call comes from
        /// a finalizer; managed components are freed only in the first case.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The null check skips disposal when the designer never created the container.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // base.Dispose runs in every case so the Form releases its window handle and child
            // controls.
            base.Dispose(disposing);
        }
    }
}
