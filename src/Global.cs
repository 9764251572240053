/*
 * Holds the program's shared state as public static fields. This includes a 4096-byte
 * configuration image, 256-byte Modbus request and reply buffers, and paired request and
 * completion flags with progress and status text. It also holds per-object-type tables of
 * configurator rows. Every field is a single shared instance, so any code that writes a buffer or
 * flag changes it for all readers.
 */
namespace LantaVo
{
    public static class Global
    {
        // the module's configuration image: four blocks of 1024 bytes
        public static byte[] ConfigBuffer = new byte[4096];

        // Modbus request, its reply and the register bytes read
        public static byte[] WriteBuffer = new byte[256];
        /// <summary>
        /// Both Modbus buffers are 256 bytes, the largest frame Modbus RTU allows.
        /// </summary>
        public static byte[] ReadBuffer = new byte[256];
        /// <summary>
        /// Sized like the reply buffer, so it can hold any register payload one reply can carry.
        /// </summary>
        public static byte[] PointDataRead = new byte[256];

        /// <summary>
        /// The Need2 flags mark pending jobs, and the Complete flags below pair with them by name.
        /// The download, upload, upgrade and Modbus read jobs each have a Complete flag.
        /// </summary>
        public static bool Need2DownloadConfig;
        public static bool Need2UploadConfig;
        public static bool Need2UpgradeFirmware;
        public static bool Need2ReadModbus;
        public static bool Need2WriteModbus;
        public static bool DownloadConfigComplete;
        public static bool UploadConfigComplete;
        public static bool UpgradeFirmwareComplete;
        public static bool ReadModbusComplete;
        /// <summary>
        /// No range is enforced here, so any int value is accepted.
        /// </summary>
        public static int Progress;
        /// <summary>
        /// Both status strings start empty rather than null, so they can be read before anything
        /// assigns them.
        /// </summary>
        public static string GlobalStatus = "";
        public static string DisplayStatusOverview = "";

        // rows of the Configurator table: number, name, default value, note
        public static string[,] Config_Device = new string[,]
        {
            { "0", "Address", "1", "1 <= Number <= 247 " },
            { "1", "Baud K", "115200", "" },
            { "2", "Protocol", "Modbus", "" },
            { "3", "Model", "N/A", "" },
            { "4", "Device Instance", "1", "0 <= Number <= 4194303 " },
            { "5", "Device Name", "EXP", "String value" },
            { "6", "Description", "", "String value" },
            { "7", "Location", "", "String value" }
        };

        /// <summary>
        /// Each table has four columns: row number, name, default value and note. The first column
        /// matches the row index, and the range notes are only text that nothing here checks. This
        /// table and the binary output table match except for the default name.
        /// </summary>
        public static string[,] Config_BI = new string[,]
        {
            { "0", "Name", "Binary Input", "String value" },
            { "1", "Polarity", "0", "0= Normal | 1= Reverse " },
            { "2", "Holdoff", "0", "0 <= Number <= 255 " },
            { "3", "Bypass", "0", "0= Enable | 1= Disable " }
        };

        public static string[,] Config_BO = new string[,]
        {
            { "0", "Name", "Binary Output", "String value" },
            { "1", "Polarity", "0", "0= Normal | 1= Reverse " },
            { "2", "Holdoff", "0", "0 <= Number <= 255 " },
            { "3", "Bypass", "0", "0= Enable | 1= Disable " }
        };

        /// <summary>
        /// Differs from the HTLAI table only in row 1, where the unit is the number 95 rather than
        /// the text oC.
        /// </summary>
        public static string[,] Config_AI = new string[,]
        {
            { "0", "Name", "Analog Input", "String value" },
            { "1", "Unit", "95", "BACnet unit number " },
            { "2", "Input Type", "Voltage", "" },
            { "3", "Filter", "0", "0 <= Number <= 255 " },
            { "4", "Limit Low", "0", "" },
            { "5", "Limit High", "10", "" },
            { "6", "Left Limit", "0", "" },
            { "7", "Right Limit", "100", "" },
            { "8", "Offset", "0", "" }
        };

        public static string[,] Config_HTLAI = new string[,]
        {
            { "0", "Name", "Analog Input", "String value" },
            { "1", "RS Unit", "oC", "" },
            { "2", "Input Type", "Voltage", "" },
            { "3", "Filter", "0", "0 <= Number <= 255 " },
            { "4", "Limit Low", "0", "" },
            { "5", "Limit High", "10", "" },
            { "6", "Left Limit", "0", "" },
            { "7", "Right Limit", "100", "" },
            { "8", "Offset", "0", "" }
        };

        /// <summary>
        /// Six rows, so GetLength(0) is 6 and GetLength(1) is 4.
        /// </summary>
        public static string[,] Config_AO = new string[,]
        {
            { "0", "Name", "Analog Output", "String value" },
            { "1", "Unit", "98", "BACnet unit number " },
            { "2", "Output Type", "Voltage", "" },
            { "3", "Polarity", "0", "0= Normal | 1= Reverse " },
            { "4", "Min Output", "0", "" },
            { "5", "Max Output", "10", "" }
        };

        public static string[,] Config_AV = new string[,]
        {
            { "0", "Name", "Analog Value", "String value" },
            { "1", "Unit", "95", "BACnet unit number " },
            { "2", "Decimal", "1", "0 <= Number <= 255 " },
            { "3", "Min Value", "0", "" },
            { "4", "Max Value", "100", "" },
            { "5", "Default Value", "0", "" }
        };

        /// <summary>
        /// Matches the analog value table except for the default name and the text unit in row 1.
        /// </summary>
        public static string[,] Config_RSAV = new string[,]
        {
            { "0", "Name", "Field", "String value" },
            { "1", "RS Unit", "No Unit", "" },
            { "2", "Decimal", "1", "0 <= Number <= 255 " },
            { "3", "Min Value", "0", "" },
            { "4", "Max Value", "100", "" },
            { "5", "Default Value", "0", "" }
        };
    }
}
