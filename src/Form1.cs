/*
 * Turns the rows of the TableConfig grid into the flat byte layout held in Global.ConfigBuffer.
 * The string arrays hold display text for baud rates, protocols, input and output types, units and
 * models. The unit and model text lists are paired by position with integer ID lists.
 * parse_data_to_config reads column 2 of the grid row by row and writes each value at a byte
 * offset, using two cursors, a byte offset and a row index, that move forward together. The model
 * ID taken from row 3 selects which channel blocks follow the 104-byte header and in what order,
 * so the grid rows must appear in exactly the order the writes expect.
 */
using System;
using System.Windows.Forms;
using System.IO.Ports;

namespace LantaVo
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// A single byte counter starting at zero; as a byte it can only hold 0 to 255.
        /// </summary>
        private byte package_number = 0;
        /// <summary>
        /// Holds the ASCII code of 'C', which is 67.
        /// </summary>
        private byte XMODEM_RWC = System.Convert.ToByte('C');

        /// <summary>
        /// Baud rate choices as text; header byte 1 stores the code string2Code derives from the
        /// selected text against this list, not the rate itself.
        /// </summary>
        private String[] BaudRate_Type = new String[] { "9600", "19200", "38400", "57600", "76800", "115200", "128000", "256000", "512000" };

        /// <summary>
        /// Protocol choices; header byte 2 stores the code string2Code derives from the grid text
        /// against this list.
        /// </summary>
        private String[] Protocol_Type = new String[] { "BACnet", "Modbus" };

        /// <summary>
        /// Analog input type names; analog input records store the code derived from this list in
        /// their byte at offset +34.
        /// </summary>
        private String[] Input_Type = new String[] { "Drycontact", "Resistor", "Voltage", "Current", "ThermistorType2", "ThermistorType3" };
        /// <summary>
        /// Analog output type names; output records store the code derived from this list at their
        /// offset +34.
        /// </summary>
        private String[] Output_Type = new String[] { "Current", "Voltage", "24V/0V" };
        /// <summary>
        /// Unit names paired by position with RsUnitID_list; both lists hold 27 entries, and that
        /// pairing is what lets index2ID turn a result from this list into a unit ID.
        /// </summary>
        private String[] RsUnit_Type = new String[] { "STOP/RUN", "Normal/Alarm", "mA", "A", "Ohm", "V", "Auto/Man", "OFF/ON", "VA", "Stop/Start", "KWH", "BTU", "PRH", "KW", "Pa", "bar", "PSI", "oC", "oF", "No Unit", "%", "ppm", "mV", "Minute", "Remote/Local", "Hz", "Disable" };
        /// <summary>
        /// Unit IDs in the same order as RsUnit_Type, for example position 10 pairs "KWH" with 19
        /// and the last position pairs "Disable" with 255. The IDs are not sequential, so inserting
        /// a name without inserting its ID at the same position shifts every later pairing.
        /// </summary>
        private int[] RsUnitID_list = new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 19, 20, 29, 48, 53, 55, 56, 62, 64, 95, 98, 96, 124, 72, 115, 27, 255 };

        /// <summary>
        /// Model names shown in the grid, paired by position with ModelID_list; both hold 33
        /// entries, and position 0, "N/A", pairs with BOOT_LOADER.
        /// </summary>
        private String[] Model_Type = new String[] { "N/A", "EXP-4BI", "EXP-4BI1VO", "EXP-4UI", "EXP-4UI1VO", "EXP-4RO", "EXP-4RO1VI", "EXP-4BI-IP", "EXP-4UI-IP", "EXP-4BI1VO-IP", "EXP-4UI1VO-IP", "EXP-4RI", "EXP-4RI-IP", "EXP-4RO-IP", "EXP-8UI8BI", "EXP-8UI8AO", "EXP-8UI8RO", "EXP-16RO", "EXP-16RO-IP", "DDC-44-IO", "RS-01", "RS-02", "TO485", "TO485V2", "HTL", "TM485", "HM485", "EXP-21P", "EXP-37P", "ANALOG2FLOATING", "ANALOG2FLOATING FB", "CONV-4BI-1VO", "CONV-4RO1-VI" };
        /// <summary>
        /// Model ID constants in the same order as Model_Type. parse_data_to_config stores the ID
        /// picked from this list in header byte 3, and every layout branch compares that byte
        /// against these constants, so reordering either list changes which blocks a model
        /// receives.
        /// </summary>
        private int[] ModelID_list = new int[] { BOOT_LOADER, EXP4BI, EXP4BI1VO, EXP4UI, EXP4UI1VO, EXP4RO, EXP4RO1VI, EXP4BIIP, EXP4UIIP, EXP4BI1VOIP, EXP4UI1VOIP, EXP4RI, EXP4RIIP, EXP4ROIP, EXP8UI8BI, EXP8UI8AO, EXP8UI8RO, EXP16RO, EXP16ROIP, DDC44IO, RS01, RS02, THERMOSTAT, TO485, HTL, TM485, HM485, EXP21P, EXP37P, ANALOG2FLOATING, ANALOG2FLOATINGFB, EXP4BI1VOC, EXP4RO1VIC };

        /// <summary>
        /// Holds a row and column pair; both start at -1, which is outside any valid grid index.
        /// </summary>
        private int[] pointClickCell = new int[2] { -1, -1 };
        public Form1()
        {
            // Builds the designer controls, TableConfig among them, so nothing may touch them
            // before this call.
            InitializeComponent();
        }

        /// <summary>
        /// parse the data in datagridview to config buffer
        /// </summary>
        private void parse_data_to_config()
        {
            // reg_pointer_value is the next free byte in Global.ConfigBuffer and cell_index the
            // next grid row whose column 2 is read. Every read goes through
            // Cells[2].Value.ToString(), so a cell whose Value is null throws
            // NullReferenceException, and the Parse calls throw on text they cannot read; in both
            // cases the bytes already written stay in the buffer. float.Parse follows the current
            // culture, so "1.5" and "1,5" are read differently depending on the machine's
            // settings.
            int reg_pointer_value = 0;
            int cell_index = 0;
            // string2Code reads the row 3 model text against Model_Type, and index2ID maps that
            // result through ModelID_list, which is paired with Model_Type by position.
            int temp_index = string2Code(TableConfig.Rows[3].Cells[2].Value.ToString(), Model_Type);

            // Header byte 0 comes straight from row 0 through byte.Parse, so the cell must hold a
            // whole number from 0 to 255.
            Global.ConfigBuffer[0] = byte.Parse(TableConfig.Rows[0].Cells[2].Value.ToString());
            Global.ConfigBuffer[1] = (byte)string2Code(TableConfig.Rows[1].Cells[2].Value.ToString(), BaudRate_Type);
            Global.ConfigBuffer[2] = (byte)string2Code(TableConfig.Rows[2].Cells[2].Value.ToString(), Protocol_Type);
            // The (byte) cast keeps only the low 8 bits of the ID. Every following branch tests
            // this one byte, so it alone decides the rest of the layout.
            Global.ConfigBuffer[3] = (byte)index2ID(temp_index, ModelID_list);
            // Row 4 is parsed as an unsigned 32-bit number and written from offset 4; the next
            // field begins at 8, so it takes offsets 4 to 7.
            Uint2Buffer(uint.Parse(TableConfig.Rows[4].Cells[2].Value.ToString()), 4);
            // Each text field from rows 5 to 7 is stored as a length byte, a zero byte and a
            // 30-byte text area: 8, 9 and 10 to 39 for row 5. The length byte holds the string's
            // full length cast to byte, independent of the 30-byte limit passed to String2Buffer.
            Global.ConfigBuffer[8] = (byte)TableConfig.Rows[5].Cells[2].Value.ToString().Length;
            Global.ConfigBuffer[9] = 0;
            String2Buffer(TableConfig.Rows[5].Cells[2].Value.ToString(), 10, 30);
            // Same pattern for row 6: length at 40, zero at 41, text area 42 to 71.
            Global.ConfigBuffer[40] = (byte)TableConfig.Rows[6].Cells[2].Value.ToString().Length;
            Global.ConfigBuffer[41] = 0;
            String2Buffer(TableConfig.Rows[6].Cells[2].Value.ToString(), 42, 30);
            // Row 7: length at 72, zero at 73, text area 74 to 103, so the header ends at byte
            // 103.
            Global.ConfigBuffer[72] = (byte)TableConfig.Rows[7].Cells[2].Value.ToString().Length;
            Global.ConfigBuffer[73] = 0;
            String2Buffer(TableConfig.Rows[7].Cells[2].Value.ToString(), 74, 30);

            // Channel data starts right after the 104-byte header (74 + 30), and the first channel
            // row follows header rows 0 to 7.
            reg_pointer_value = 104;
            cell_index = 8;

            // Four 36-byte digital records for these models, BOOT_LOADER included. Each record
            // reads four rows: a name into 32 bytes, then three bytes at +32, +33 and +34, with
            // +35 not written. The records sit at 104, 140, 176 and 212, leaving the byte cursor
            // at 248 and the row index at 24.
            if (Global.ConfigBuffer[3] == EXP4BI || Global.ConfigBuffer[3] == EXP4BI1VO || Global.ConfigBuffer[3] == EXP4BI1VOC || Global.ConfigBuffer[3] == EXP4BIIP || Global.ConfigBuffer[3] == EXP4BI1VOIP || Global.ConfigBuffer[3] == BOOT_LOADER)
            {
                for (int i = 0; i < 4; i++)
                {
                    String2Buffer(TableConfig.Rows[cell_index + 0].Cells[2].Value.ToString(), reg_pointer_value, 32);
                    Global.ConfigBuffer[reg_pointer_value + 32] = byte.Parse(TableConfig.Rows[cell_index + 1].Cells[2].Value.ToString());		// Dout_polarity
                    Global.ConfigBuffer[reg_pointer_value + 33] = byte.Parse(TableConfig.Rows[cell_index + 2].Cells[2].Value.ToString());       // Dout_holdoff 
                    Global.ConfigBuffer[reg_pointer_value + 34] = byte.Parse(TableConfig.Rows[cell_index + 3].Cells[2].Value.ToString());      // Dout_bypass 
                    // Both cursors advance together so each record stays tied to its own four
                    // rows; changing one step without the other misaligns every later record.
                    reg_pointer_value += 36;
                    cell_index += 4;

                }
            }

            // EXP8UI8BI gets its eight digital records first, because this branch comes before the
            // eight analog records further down; from 104 they end at 392 with the row index at
            // 40.
            if (Global.ConfigBuffer[3] == EXP8UI8BI)
            {
                for (int i = 0; i < 8; i++)
                {
                    String2Buffer(TableConfig.Rows[cell_index + 0].Cells[2].Value.ToString(), reg_pointer_value, 32);
                    Global.ConfigBuffer[reg_pointer_value + 32] = byte.Parse(TableConfig.Rows[cell_index + 1].Cells[2].Value.ToString());		// Dout_polarity
                    Global.ConfigBuffer[reg_pointer_value + 33] = byte.Parse(TableConfig.Rows[cell_index + 2].Cells[2].Value.ToString());       // Dout_holdoff 
                    Global.ConfigBuffer[reg_pointer_value + 34] = byte.Parse(TableConfig.Rows[cell_index + 3].Cells[2].Value.ToString());      // Dout_bypass 
                    reg_pointer_value += 36;
                    cell_index += 4;
                }
            }

            #region ANALOG2FLOATING
            // A single 56-byte analog input record, laid out like those in the AI region, for
            // these three models. Because it comes here, it precedes the relay records: for
            // EXP4RO1VI it covers bytes 104 to 159 from rows 8 to 16, and the relays start at byte
            // 160, row 17.
            if (Global.ConfigBuffer[3] == EXP4RO1VI || Global.ConfigBuffer[3] == EXP4RO1VIC || Global.ConfigBuffer[3] == ANALOG2FLOATING)
            {
                String2Buffer(TableConfig.Rows[cell_index + 0].Cells[2].Value.ToString(), reg_pointer_value, 32);
                // The 16-bit value goes at +32 and the next field sits at +34, so it occupies two
                // bytes.
                Word2Buffer(ushort.Parse(TableConfig.Rows[cell_index + 1].Cells[2].Value.ToString()), reg_pointer_value + 32);
                Global.ConfigBuffer[reg_pointer_value + 34] = (byte)string2Code(TableConfig.Rows[cell_index + 2].Cells[2].Value.ToString(), Input_Type);  // Analog Input_Type
                // Unlike the byte.Parse reads, this value is parsed as int and cast, so in the
                // default unchecked context 300 is stored as its low byte, 44.
                Global.ConfigBuffer[reg_pointer_value + 35] = (byte)int.Parse(TableConfig.Rows[cell_index + 3].Cells[2].Value.ToString());
                // Five 4-byte floats follow at +36, +40, +44, +48 and +52, filling the record to
                // 56 bytes.
                Float2Buffer(float.Parse(TableConfig.Rows[cell_index + 4].Cells[2].Value.ToString()), reg_pointer_value + 36);			// Analog in limit low
                Float2Buffer(float.Parse(TableConfig.Rows[cell_index + 5].Cells[2].Value.ToString()), reg_pointer_value + 40);			// Analog in limit high
                Float2Buffer(float.Parse(TableConfig.Rows[cell_index + 6].Cells[2].Value.ToString()), reg_pointer_value + 44);			// Analog in left limit                                                                                                      
                Float2Buffer(float.Parse(TableConfig.Rows[cell_index + 7].Cells[2].Value.ToString()), reg_pointer_value + 48);         // Analog in right limit
                Float2Buffer(float.Parse(TableConfig.Rows[cell_index + 8].Cells[2].Value.ToString()), reg_pointer_value + 52);
                reg_pointer_value += 56;
                cell_index += 9;
            }
            #endregion

            #region AI
            // Four 56-byte analog input records for these models, BOOT_LOADER included. Each
            // record reads nine rows: a name, a 16-bit value, input type text converted against
            // Input_Type, a byte, and five floats. For EXP4UI the records start at 104 and end at
            // 328, with the row index moving from 8 to 44. For BOOT_LOADER they start after its
            // digital records, at 248.
            if (Global.ConfigBuffer[3] == EXP4UI || Global.ConfigBuffer[3] == EXP4UI1VO || Global.ConfigBuffer[3] == EXP4UIIP || Global.ConfigBuffer[3] == EXP4UI1VOIP || Global.ConfigBuffer[3] == BOOT_LOADER || Global.ConfigBuffer[3] == TM485 || Global.ConfigBuffer[3] == HM485 || Global.ConfigBuffer[3] == EXP4RI || Global.ConfigBuffer[3] == EXP4RIIP)
            {
                for (int i = 0; i < 4; i++)
                {
                    String2Buffer(TableConfig.Rows[cell_index + 0].Cells[2].Value.ToString(), reg_pointer_value, 32);
                    Word2Buffer(ushort.Parse(TableConfig.Rows[cell_index + 1].Cells[2].Value.ToString()), reg_pointer_value + 32);
                    Global.ConfigBuffer[reg_pointer_value + 34] = (byte)string2Code(TableConfig.Rows[cell_index + 2].Cells[2].Value.ToString(), Input_Type);  // Analog Input_Type
                    Global.ConfigBuffer[reg_pointer_value + 35] = (byte)int.Parse(TableConfig.Rows[cell_index + 3].Cells[2].Value.ToString());
                    Float2Buffer(float.Parse(TableConfig.Rows[cell_index + 4].Cells[2].Value.ToString()), reg_pointer_value + 36);			// Analog in limit low
                    Float2Buffer(float.Parse(TableConfig.Rows[cell_index + 5].Cells[2].Value.ToString()), reg_pointer_value + 40);			// Analog in limit high
                    Float2Buffer(float.Parse(TableConfig.Rows[cell_index + 6].Cells[2].Value.ToString()), reg_pointer_value + 44);			// Analog in left limit                                                                                                      
                    Float2Buffer(float.Parse(TableConfig.Rows[cell_index + 7].Cells[2].Value.ToString()), reg_pointer_value + 48);         // Analog in right limit
                    Float2Buffer(float.Parse(TableConfig.Rows[cell_index + 8].Cells[2].Value.ToString()), reg_pointer_value + 52);
                    // 56 bytes and nine rows per record; both steps must match the fields read
                    // above.
                    reg_pointer_value += 56;
                    cell_index += 9;
                }
            }

            #endregion
            // Eight analog records for the 8UI models. EXP8UI8BI arrives here at 392, after its
            // digital records. EXP8UI8AO and EXP8UI8RO arrive at 104 and leave at 552, row 80.
            if (Global.ConfigBuffer[3] == EXP8UI8BI || Global.ConfigBuffer[3] == EXP8UI8AO || Global.ConfigBuffer[3] == EXP8UI8RO)
            {
                for (int i = 0; i < 8; i++)
                {
                    String2Buffer(TableConfig.Rows[cell_index + 0].Cells[2].Value.ToString(), reg_pointer_value, 32);
                    Word2Buffer(ushort.Parse(TableConfig.Rows[cell_index + 1].Cells[2].Value.ToString()), reg_pointer_value + 32);
                    Global.ConfigBuffer[reg_pointer_value + 34] = (byte)string2Code(TableConfig.Rows[cell_index + 2].Cells[2].Value.ToString(), Input_Type);  // Analog Input_Type
                    Global.ConfigBuffer[reg_pointer_value + 35] = (byte)int.Parse(TableConfig.Rows[cell_index + 3].Cells[2].Value.ToString());
                    Float2Buffer(float.Parse(TableConfig.Rows[cell_index + 4].Cells[2].Value.ToString()), reg_pointer_value + 36);			// Analog in limit low
                    Float2Buffer(float.Parse(TableConfig.Rows[cell_index + 5].Cells[2].Value.ToString()), reg_pointer_value + 40);			// Analog in limit high
                    Float2Buffer(float.Parse(TableConfig.Rows[cell_index + 6].Cells[2].Value.ToString()), reg_pointer_value + 44);			// Analog in left limit                                                                                                      
                    Float2Buffer(float.Parse(TableConfig.Rows[cell_index + 7].Cells[2].Value.ToString()), reg_pointer_value + 48);         // Analog in right limit
                    Float2Buffer(float.Parse(TableConfig.Rows[cell_index + 8].Cells[2].Value.ToString()), reg_pointer_value + 52);
                    reg_pointer_value += 56;
                    cell_index += 9;
                }
            }
            #region ANALOG2 FLOATING
            // Two 36-byte digital-style records for ANALOG2FLOATING, following its analog record:
            // bytes 160 to 231, rows 17 to 24.
            if (Global.ConfigBuffer[3] == ANALOG2FLOATING)
            {
                for (int i = 0; i < 2; i++)
                {
                    String2Buffer(TableConfig.Rows[cell_index + 0].Cells[2].Value.ToString(), reg_pointer_value, 32);
                    Global.ConfigBuffer[reg_pointer_value + 32] = byte.Parse(TableConfig.Rows[cell_index + 1].Cells[2].Value.ToString());		// Dout_polarity
                    Global.ConfigBuffer[reg_pointer_value + 33] = byte.Parse(TableConfig.Rows[cell_index + 2].Cells[2].Value.ToString());       // Dout_holdoff 
                    Global.ConfigBuffer[reg_pointer_value + 34] = byte.Parse(TableConfig.Rows[cell_index + 3].Cells[2].Value.ToString());      // Dout_bypass 
                    reg_pointer_value += 36;
                    cell_index += 4;
                }
            }
            #endregion

            #region RO
            // Four 36-byte relay records, the same shape as the digital records. EXP4RO fills 104
            // to 247. EXP4RO1VI begins at 160, after its analog record, and ends at 304 on row 33.
            // BOOT_LOADER begins at 472, after its digital and analog records.
            if (Global.ConfigBuffer[3] == EXP4RO || Global.ConfigBuffer[3] == EXP4ROIP || Global.ConfigBuffer[3] == EXP4RO1VI || Global.ConfigBuffer[3] == EXP4RO1VIC || Global.ConfigBuffer[3] == BOOT_LOADER)
            {
                for (int i = 0; i < 4; i++)
                {
                    String2Buffer(TableConfig.Rows[cell_index + 0].Cells[2].Value.ToString(), reg_pointer_value, 32);
                    Global.ConfigBuffer[reg_pointer_value + 32] = byte.Parse(TableConfig.Rows[cell_index + 1].Cells[2].Value.ToString());		// Dout_polarity
                    Global.ConfigBuffer[reg_pointer_value + 33] = byte.Parse(TableConfig.Rows[cell_index + 2].Cells[2].Value.ToString());       // Dout_holdoff 
                    Global.ConfigBuffer[reg_pointer_value + 34] = byte.Parse(TableConfig.Rows[cell_index + 3].Cells[2].Value.ToString());      // Dout_bypass 
                    reg_pointer_value += 36;
                    cell_index += 4;
                }
            }
            #endregion
            // EXP8UI8RO adds eight relay records after its eight analog records: bytes 552 to 839,
            // rows 80 to 111.
            if (Global.ConfigBuffer[3] == EXP8UI8RO)
            {
                for (int i = 0; i < 8; i++)
                {
                    String2Buffer(TableConfig.Rows[cell_index + 0].Cells[2].Value.ToString(), reg_pointer_value, 32);
                    Global.ConfigBuffer[reg_pointer_value + 32] = byte.Parse(TableConfig.Rows[cell_index + 1].Cells[2].Value.ToString());		// Dout_polarity
                    Global.ConfigBuffer[reg_pointer_value + 33] = byte.Parse(TableConfig.Rows[cell_index + 2].Cells[2].Value.ToString());       // Dout_holdoff 
                    Global.ConfigBuffer[reg_pointer_value + 34] = byte.Parse(TableConfig.Rows[cell_index + 3].Cells[2].Value.ToString());      // Dout_bypass 
                    reg_pointer_value += 36;
                    cell_index += 4;
                }
            }

            #region Convertor Model: EXP-4BI1VO
            // One 44-byte analog output record read from six rows. It holds a name, a 16-bit value
            // at +32, an output type code from Output_Type at +34, a byte at +35 and two floats at
            // +36 and +40. It comes after the input records, so it starts at 248 for EXP4BI1VO and
            // at 328 for EXP4UI1VO.
            if (Global.ConfigBuffer[3] == EXP4BI1VO || Global.ConfigBuffer[3] == EXP4BI1VOC || Global.ConfigBuffer[3] == EXP4UI1VO || Global.ConfigBuffer[3] == EXP4BI1VOIP || Global.ConfigBuffer[3] == EXP4UI1VOIP)
            {
                String2Buffer(TableConfig.Rows[cell_index + 0].Cells[2].Value.ToString(), reg_pointer_value, 32);
                Word2Buffer(ushort.Parse(TableConfig.Rows[cell_index + 1].Cells[2].Value.ToString()), reg_pointer_value + 32);
                Global.ConfigBuffer[reg_pointer_value + 34] = (byte)string2Code(TableConfig.Rows[cell_index + 2].Cells[2].Value.ToString(), Output_Type);
                Global.ConfigBuffer[reg_pointer_value + 35] = byte.Parse(TableConfig.Rows[cell_index + 3].Cells[2].Value.ToString());
                Float2Buffer(float.Parse(TableConfig.Rows[cell_index + 4].Cells[2].Value.ToString()), reg_pointer_value + 36);
                Float2Buffer(float.Parse(TableConfig.Rows[cell_index + 5].Cells[2].Value.ToString()), reg_pointer_value + 40);
                // 44 bytes and six rows per output record, matching the fields read above.
                reg_pointer_value += 44;
                cell_index += 6;
            }

            #endregion

            #region Thermostat
            // BOOT_LOADER also receives four 44-byte output records here, starting at 616 after
            // its relay records and ending at 792.
            if (Global.ConfigBuffer[3] == BOOT_LOADER)
	        {
		        for (int i = 0; i < 4; i++)
		        {
			        String2Buffer(TableConfig.Rows[cell_index + 0].Cells[2].Value.ToString(), reg_pointer_value, 32);
			        Word2Buffer(ushort.Parse(TableConfig.Rows[cell_index + 1].Cells[2].Value.ToString()), reg_pointer_value + 32);
			        Global.ConfigBuffer[reg_pointer_value + 34] = (byte)string2Code(TableConfig.Rows[cell_index + 2].Cells[2].Value.ToString(), Output_Type);
			        Global.ConfigBuffer[reg_pointer_value + 35] = byte.Parse(TableConfig.Rows[cell_index + 3].Cells[2].Value.ToString());
			        Float2Buffer(float.Parse(TableConfig.Rows[cell_index + 4].Cells[2].Value.ToString()), reg_pointer_value + 36);
			        Float2Buffer(float.Parse(TableConfig.Rows[cell_index + 5].Cells[2].Value.ToString()), reg_pointer_value + 40);
			        reg_pointer_value += 44; 
			        cell_index += 6;
                }
            }
            #endregion

            #region EXP8UI8AO
            // Eight 44-byte output records for EXP8UI8AO, following its eight analog records:
            // bytes 552 to 903, rows 80 to 127.
            if (Global.ConfigBuffer[3] == EXP8UI8AO)
            {
                for (int i = 0; i < 8; i++)
                {
                    String2Buffer(TableConfig.Rows[cell_index + 0].Cells[2].Value.ToString(), reg_pointer_value, 32);
                    Word2Buffer(ushort.Parse(TableConfig.Rows[cell_index + 1].Cells[2].Value.ToString()), reg_pointer_value + 32);
                    Global.ConfigBuffer[reg_pointer_value + 34] = (byte)string2Code(TableConfig.Rows[cell_index + 2].Cells[2].Value.ToString(), Output_Type);
                    Global.ConfigBuffer[reg_pointer_value + 35] = byte.Parse(TableConfig.Rows[cell_index + 3].Cells[2].Value.ToString());
                    Float2Buffer(float.Parse(TableConfig.Rows[cell_index + 4].Cells[2].Value.ToString()), reg_pointer_value + 36);
                    Float2Buffer(float.Parse(TableConfig.Rows[cell_index + 5].Cells[2].Value.ToString()), reg_pointer_value + 40);
                    reg_pointer_value += 44;
                    cell_index += 6;
                }
            }
            #endregion

            #region THERMOSTAT
            // Four 48-byte records for BOOT_LOADER: a name, a 16-bit value at +32, a directly
            // parsed byte at +34 and three floats at +36, +40 and +44, with +35 not written. They
            // start at 792, so the whole BOOT_LOADER layout ends at 984 with the row index at 124.
            if (Global.ConfigBuffer[3] == BOOT_LOADER)
            {
                for (int i = 0; i < 4; i++)
                {
                    String2Buffer(TableConfig.Rows[cell_index + 0].Cells[2].Value.ToString(), reg_pointer_value, 32);
                    Word2Buffer(ushort.Parse(TableConfig.Rows[cell_index + 1].Cells[2].Value.ToString()), reg_pointer_value + 32);
                    Global.ConfigBuffer[reg_pointer_value + 34] = byte.Parse(TableConfig.Rows[cell_index + 2].Cells[2].Value.ToString());
                    Float2Buffer(float.Parse(TableConfig.Rows[cell_index + 3].Cells[2].Value.ToString()), reg_pointer_value + 36);
                    Float2Buffer(float.Parse(TableConfig.Rows[cell_index + 4].Cells[2].Value.ToString()), reg_pointer_value + 40);
                    Float2Buffer(float.Parse(TableConfig.Rows[cell_index + 5].Cells[2].Value.ToString()), reg_pointer_value + 44);
                    reg_pointer_value += 48;
                    cell_index += 6;
                }
            }
            #endregion

            #region ANALOG2FLOATING

            // A closing 48-byte record for ANALOG2FLOATING, shaped like the thermostat records; it
            // runs from byte 232 to 279 and reads rows 25 to 30.
            if(Global.ConfigBuffer[3] == ANALOG2FLOATING)
            {
                String2Buffer(TableConfig.Rows[cell_index + 0].Cells[2].Value.ToString(), reg_pointer_value, 32);
                Word2Buffer(ushort.Parse(TableConfig.Rows[cell_index + 1].Cells[2].Value.ToString()), reg_pointer_value + 32);
                Global.ConfigBuffer[reg_pointer_value + 34] = byte.Parse(TableConfig.Rows[cell_index + 2].Cells[2].Value.ToString());
                Float2Buffer(float.Parse(TableConfig.Rows[cell_index + 3].Cells[2].Value.ToString()), reg_pointer_value + 36);
                Float2Buffer(float.Parse(TableConfig.Rows[cell_index + 4].Cells[2].Value.ToString()), reg_pointer_value + 40);
                Float2Buffer(float.Parse(TableConfig.Rows[cell_index + 5].Cells[2].Value.ToString()), reg_pointer_value + 44);
                reg_pointer_value += 48;
                cell_index += 6;
            }
            #endregion

            #region RS-01
            // RS01 writes 32 records of 48 bytes, shaped like the thermostat records except that
            // the 16-bit value is a unit ID. They fill bytes 104 to 1639 from rows 8 to 199, and a
            // trailer follows.
            if (Global.ConfigBuffer[3] == RS01)
            {
                for (int i = 0; i < 32; i++)
                {
                    String2Buffer(TableConfig.Rows[cell_index + 0].Cells[2].Value.ToString(), reg_pointer_value, 32);
                    // string2Code reads the unit text against RsUnit_Type, and index2ID maps the
                    // result through RsUnitID_list. The two lists are paired by position, so "oC",
                    // at position 17, pairs with 62. The ushort cast fits the ID to the 2-byte
                    // field.
                    Word2Buffer((ushort)index2ID(string2Code(TableConfig.Rows[cell_index + 1].Cells[2].Value.ToString(), RsUnit_Type), RsUnitID_list), reg_pointer_value + 32);
                    Global.ConfigBuffer[reg_pointer_value + 34] = byte.Parse(TableConfig.Rows[cell_index + 2].Cells[2].Value.ToString());
                    Float2Buffer(float.Parse(TableConfig.Rows[cell_index + 3].Cells[2].Value.ToString()), reg_pointer_value + 36);
                    Float2Buffer(float.Parse(TableConfig.Rows[cell_index + 4].Cells[2].Value.ToString()), reg_pointer_value + 40);
                    Float2Buffer(float.Parse(TableConfig.Rows[cell_index + 5].Cells[2].Value.ToString()), reg_pointer_value + 44);
                    reg_pointer_value += 48;
                    cell_index += 6;
                }
                
                // The trailer starts at 1640: two 4-byte unsigned numbers at +0 and +4, then four
                // 32-byte text fields at +8, +40, +72 and +104.
                Uint2Buffer(uint.Parse(TableConfig.Rows[cell_index + 0].Cells[2].Value.ToString()), reg_pointer_value);
                Uint2Buffer(uint.Parse(TableConfig.Rows[cell_index + 1].Cells[2].Value.ToString()), reg_pointer_value + 4);
                String2Buffer(TableConfig.Rows[cell_index + 2].Cells[2].Value.ToString(), reg_pointer_value + 8, 32);
                String2Buffer(TableConfig.Rows[cell_index + 3].Cells[2].Value.ToString(), reg_pointer_value + 40, 32);
                String2Buffer(TableConfig.Rows[cell_index + 4].Cells[2].Value.ToString(), reg_pointer_value + 72, 32);
                String2Buffer(TableConfig.Rows[cell_index + 5].Cells[2].Value.ToString(), reg_pointer_value + 104, 32);
                // Five single bytes fill +136 to +140; the cursor then moves by 144, so the
                // trailer covers bytes 1640 to 1783.
                Global.ConfigBuffer[reg_pointer_value + 136] = byte.Parse(TableConfig.Rows[cell_index + 6].Cells[2].Value.ToString());
                Global.ConfigBuffer[reg_pointer_value + 137] = byte.Parse(TableConfig.Rows[cell_index + 7].Cells[2].Value.ToString());
                Global.ConfigBuffer[reg_pointer_value + 138] = byte.Parse(TableConfig.Rows[cell_index + 8].Cells[2].Value.ToString());
                Global.ConfigBuffer[reg_pointer_value + 139] = byte.Parse(TableConfig.Rows[cell_index + 9].Cells[2].Value.ToString());
                Global.ConfigBuffer[reg_pointer_value + 140] = byte.Parse(TableConfig.Rows[cell_index + 10].Cells[2].Value.ToString());
                reg_pointer_value += 144;
                cell_index += 10;
            }
            #endregion

            #region RS-02
            // RS02 uses the same 32 unit records as RS01, also ending at 1639, but a shorter
            // trailer.
            if (Global.ConfigBuffer[3] == RS02)
            {
                for (int i = 0; i < 32; i++)
                {
                    String2Buffer(TableConfig.Rows[cell_index + 0].Cells[2].Value.ToString(), reg_pointer_value, 32);
                    Word2Buffer((ushort)index2ID(string2Code(TableConfig.Rows[cell_index + 1].Cells[2].Value.ToString(), RsUnit_Type), RsUnitID_list), reg_pointer_value + 32);
                    Global.ConfigBuffer[reg_pointer_value + 34] = byte.Parse(TableConfig.Rows[cell_index + 2].Cells[2].Value.ToString());
                    Float2Buffer(float.Parse(TableConfig.Rows[cell_index + 3].Cells[2].Value.ToString()), reg_pointer_value + 36);
                    Float2Buffer(float.Parse(TableConfig.Rows[cell_index + 4].Cells[2].Value.ToString()), reg_pointer_value + 40);
                    Float2Buffer(float.Parse(TableConfig.Rows[cell_index + 5].Cells[2].Value.ToString()), reg_pointer_value + 44);
                    reg_pointer_value += 48;
                    cell_index += 6;
                }
                // Two 4-byte numbers at +0 and +4, and two 32-byte text fields at +8 and +40, read
                // from the rows after the last record.
                Uint2Buffer(uint.Parse(TableConfig.Rows[cell_index + 0].Cells[2].Value.ToString()), reg_pointer_value);
                Uint2Buffer(uint.Parse(TableConfig.Rows[cell_index + 1].Cells[2].Value.ToString()), reg_pointer_value + 4);
                String2Buffer(TableConfig.Rows[cell_index + 2].Cells[2].Value.ToString(), reg_pointer_value + 8, 32);
                String2Buffer(TableConfig.Rows[cell_index + 3].Cells[2].Value.ToString(), reg_pointer_value + 40, 32);
                // Two bytes at +72 and +73; the trailer is given 76 bytes, so it spans 1640 to
                // 1715.
                Global.ConfigBuffer[reg_pointer_value + 72] = byte.Parse(TableConfig.Rows[cell_index + 4].Cells[2].Value.ToString());
                Global.ConfigBuffer[reg_pointer_value + 73] = byte.Parse(TableConfig.Rows[cell_index + 5].Cells[2].Value.ToString());
                reg_pointer_value += 76;
                cell_index += 6;
            }
            #endregion

            #region Thermostat
            // THERMOSTAT gets sixteen 48-byte records, bytes 104 to 871 from rows 8 to 103,
            // followed by two 4-byte unsigned numbers at 872 and 876.
            if (Global.ConfigBuffer[3] == THERMOSTAT)
            {
                for (int i = 0; i < 16; i++)
                {
                    String2Buffer(TableConfig.Rows[cell_index + 0].Cells[2].Value.ToString(), reg_pointer_value, 32);
                    Word2Buffer(ushort.Parse(TableConfig.Rows[cell_index + 1].Cells[2].Value.ToString()), reg_pointer_value + 32);
                    Global.ConfigBuffer[reg_pointer_value + 34] = byte.Parse(TableConfig.Rows[cell_index + 2].Cells[2].Value.ToString()); 
                    Float2Buffer(float.Parse(TableConfig.Rows[cell_index + 3].Cells[2].Value.ToString()), reg_pointer_value + 36);
                    Float2Buffer(float.Parse(TableConfig.Rows[cell_index + 4].Cells[2].Value.ToString()), reg_pointer_value + 40);
                    Float2Buffer(float.Parse(TableConfig.Rows[cell_index + 5].Cells[2].Value.ToString()), reg_pointer_value + 44);
                    reg_pointer_value += 48;
                    cell_index += 6;
                }
                Uint2Buffer(uint.Parse(TableConfig.Rows[cell_index + 0].Cells[2].Value.ToString()), reg_pointer_value);
                Uint2Buffer(uint.Parse(TableConfig.Rows[cell_index + 1].Cells[2].Value.ToString()), reg_pointer_value + 4);
                reg_pointer_value += 8;
                cell_index += 4;
            }
            #endregion

            #region QK-DDC-Controller
            // Network settings for the IP models, written at the cursor left by their channel
            // records: 248 for EXP4BIIP and EXP4ROIP, 328 for EXP4UIIP and EXP4RIIP, 292 for
            // EXP4BI1VOIP and 372 for EXP4UI1VOIP. They take 40 bytes from there: address,
            // netmask, gateway, MAC, two bytes not written, and a 20-byte server text.
            if (Global.ConfigBuffer[3] == EXP4BIIP || Global.ConfigBuffer[3] == EXP4UIIP || Global.ConfigBuffer[3] == EXP4RIIP 
                || Global.ConfigBuffer[3] == EXP4ROIP || Global.ConfigBuffer[3] == EXP4BI1VOIP || Global.ConfigBuffer[3] == EXP4UI1VOIP)
            {// device IP
                String[] temp_IP = TableConfig.Rows[cell_index + 0].Cells[2].Value.ToString().Split('.');
                Global.ConfigBuffer[reg_pointer_value + 0] = byte.Parse(temp_IP[0]);
                Global.ConfigBuffer[reg_pointer_value + 1] = byte.Parse(temp_IP[1]);
                Global.ConfigBuffer[reg_pointer_value + 2] = byte.Parse(temp_IP[2]);
                Global.ConfigBuffer[reg_pointer_value + 3] = byte.Parse(temp_IP[3]);
                // device netmask
                String[] temp_netmask = TableConfig.Rows[cell_index + 1].Cells[2].Value.ToString().Split('.');
                // The netmask follows the same four-part dotted rule as the address, landing at +4
                // to +7.
                Global.ConfigBuffer[reg_pointer_value + 4] = byte.Parse(temp_netmask[0]);
                Global.ConfigBuffer[reg_pointer_value + 5] = byte.Parse(temp_netmask[1]);
                Global.ConfigBuffer[reg_pointer_value + 6] = byte.Parse(temp_netmask[2]);
                Global.ConfigBuffer[reg_pointer_value + 7] = byte.Parse(temp_netmask[3]);
                // gateway
                String[] temp_gateway = TableConfig.Rows[cell_index + 2].Cells[2].Value.ToString().Split('.');
                // The gateway uses the same rule again, at +8 to +11.
                Global.ConfigBuffer[reg_pointer_value + 8] = byte.Parse(temp_gateway[0]);
                Global.ConfigBuffer[reg_pointer_value + 9] = byte.Parse(temp_gateway[1]);
                Global.ConfigBuffer[reg_pointer_value + 10] = byte.Parse(temp_gateway[2]);
                Global.ConfigBuffer[reg_pointer_value + 11] = byte.Parse(temp_gateway[3]);
                // mac address
                String[] temp_mac = TableConfig.Rows[cell_index + 3].Cells[2].Value.ToString().Split(':');
                // Each MAC part is read as hexadecimal, so "1A" becomes 26, and the text must
                // split on colons into at least six parts. Bytes +18 and +19 are left as they
                // were, and the server text then starts at +20 in a 20-byte area.
                Global.ConfigBuffer[reg_pointer_value + 12] = Convert.ToByte(temp_mac[0], 16);
                Global.ConfigBuffer[reg_pointer_value + 13] = Convert.ToByte(temp_mac[1], 16);
                Global.ConfigBuffer[reg_pointer_value + 14] = Convert.ToByte(temp_mac[2], 16);
                Global.ConfigBuffer[reg_pointer_value + 15] = Convert.ToByte(temp_mac[3], 16);
                Global.ConfigBuffer[reg_pointer_value + 16] = Convert.ToByte(temp_mac[4], 16);
                Global.ConfigBuffer[reg_pointer_value + 17] = Convert.ToByte(temp_mac[5], 16);
                // server
                String2Buffer(TableConfig.Rows[cell_index + 4].Cells[2].Value.ToString(), reg_pointer_value + 20, 20);
            }
            #endregion

            // HTL writes three analog records, then eight 36-byte digital records, then four
            // floats. For the 16-bit field, its analog records use the unit-ID mapping also used
            // by RS01 instead of a parsed number. From 104, the analog part ends at 272 (row 35),
            // the digital part at 560 (row 67), and the floats fill 560 to 575.
            if (Global.ConfigBuffer[3] == HTL)
            {
                for (int i = 0; i < 3; i++)
                {
                    String2Buffer(TableConfig.Rows[cell_index + 0].Cells[2].Value.ToString(), reg_pointer_value, 32);	                                                                                                      
                    Word2Buffer((ushort)index2ID(string2Code(TableConfig.Rows[cell_index + 1].Cells[2].Value.ToString(), RsUnit_Type), RsUnitID_list), reg_pointer_value + 32);
                    Global.ConfigBuffer[reg_pointer_value + 34] = (byte)string2Code(TableConfig.Rows[cell_index + 2].Cells[2].Value.ToString(), Input_Type);  // Analog Input_Type
                    Global.ConfigBuffer[reg_pointer_value + 35] = (byte)int.Parse(TableConfig.Rows[cell_index + 3].Cells[2].Value.ToString());
                    Float2Buffer(float.Parse(TableConfig.Rows[cell_index + 4].Cells[2].Value.ToString()), reg_pointer_value + 36);			// Analog in limit low
                    Float2Buffer(float.Parse(TableConfig.Rows[cell_index + 5].Cells[2].Value.ToString()), reg_pointer_value + 40);			// Analog in limit high
                    Float2Buffer(float.Parse(TableConfig.Rows[cell_index + 6].Cells[2].Value.ToString()), reg_pointer_value + 44);			// Analog in left limit                                                                                                      
                    Float2Buffer(float.Parse(TableConfig.Rows[cell_index + 7].Cells[2].Value.ToString()), reg_pointer_value + 48);         // Analog in right limit
                    Float2Buffer(float.Parse(TableConfig.Rows[cell_index + 8].Cells[2].Value.ToString()), reg_pointer_value + 52);
                    reg_pointer_value += 56;
                    cell_index += 9;
                }

                for (int i = 0; i < 8; i++)
                {
                    String2Buffer(TableConfig.Rows[cell_index + 0].Cells[2].Value.ToString(), reg_pointer_value, 32);
                    Global.ConfigBuffer[reg_pointer_value + 32] = byte.Parse(TableConfig.Rows[cell_index + 1].Cells[2].Value.ToString());		// Dout_polarity
                    Global.ConfigBuffer[reg_pointer_value + 33] = byte.Parse(TableConfig.Rows[cell_index + 2].Cells[2].Value.ToString());       // Dout_holdoff 
                    Global.ConfigBuffer[reg_pointer_value + 34] = byte.Parse(TableConfig.Rows[cell_index + 3].Cells[2].Value.ToString());      // Dout_bypass 
                    reg_pointer_value += 36;
                    cell_index += 4;

                }

                // Four 4-byte floats at +0, +4, +8 and +12, read from the rows after the last
                // digital record.
                Float2Buffer(float.Parse(TableConfig.Rows[cell_index + 0].Cells[2].Value.ToString()), reg_pointer_value);
                Float2Buffer(float.Parse(TableConfig.Rows[cell_index + 1].Cells[2].Value.ToString()), reg_pointer_value + 4);
                Float2Buffer(float.Parse(TableConfig.Rows[cell_index + 2].Cells[2].Value.ToString()), reg_pointer_value + 8);
                Float2Buffer(float.Parse(TableConfig.Rows[cell_index + 3].Cells[2].Value.ToString()), reg_pointer_value + 12);
            }

            // EXP21P and EXP37P share one layout, in this order: three analog inputs, a group of
            // 36-byte records, two 44-byte outputs, and a second group of 36-byte records.
            if (Global.ConfigBuffer[3] == EXP21P || Global.ConfigBuffer[3] == EXP37P)
            {
                // Each 36-byte group holds eight records for EXP21P and sixteen for EXP37P. Traced
                // from 104, EXP21P passes 272, 560 and 648 and ends at 936 on row 111. EXP37P
                // passes 272, 848 and 936 and ends at 1512.
                int output_number = 8;
                if (Global.ConfigBuffer[3] == EXP37P)
                {
                    output_number = 16;
                }
                #region AI
                for (int i = 0; i < 3; i++)
                {
                    String2Buffer(TableConfig.Rows[cell_index + 0].Cells[2].Value.ToString(), reg_pointer_value, 32);
                    Word2Buffer(ushort.Parse(TableConfig.Rows[cell_index + 1].Cells[2].Value.ToString()), reg_pointer_value + 32);
                    Global.ConfigBuffer[reg_pointer_value + 34] = (byte)string2Code(TableConfig.Rows[cell_index + 2].Cells[2].Value.ToString(), Input_Type);  // Analog Input_Type
                    Global.ConfigBuffer[reg_pointer_value + 35] = (byte)int.Parse(TableConfig.Rows[cell_index + 3].Cells[2].Value.ToString());
                    Float2Buffer(float.Parse(TableConfig.Rows[cell_index + 4].Cells[2].Value.ToString()), reg_pointer_value + 36);			// Analog in limit low
                    Float2Buffer(float.Parse(TableConfig.Rows[cell_index + 5].Cells[2].Value.ToString()), reg_pointer_value + 40);			// Analog in limit high
                    Float2Buffer(float.Parse(TableConfig.Rows[cell_index + 6].Cells[2].Value.ToString()), reg_pointer_value + 44);			// Analog in left limit                                                                                                      
                    Float2Buffer(float.Parse(TableConfig.Rows[cell_index + 7].Cells[2].Value.ToString()), reg_pointer_value + 48);         // Analog in right limit
                    Float2Buffer(float.Parse(TableConfig.Rows[cell_index + 8].Cells[2].Value.ToString()), reg_pointer_value + 52);
                    reg_pointer_value += 56;
                    cell_index += 9;
                }
                #endregion

                // The first group reads four rows per record, starting right after the third
                // analog record at byte 272, row 35.
                for (int i = 0; i < output_number; i++)
                {
                    String2Buffer(TableConfig.Rows[cell_index + 0].Cells[2].Value.ToString(), reg_pointer_value, 32);
                    Global.ConfigBuffer[reg_pointer_value + 32] = byte.Parse(TableConfig.Rows[cell_index + 1].Cells[2].Value.ToString());		// Dout_polarity
                    Global.ConfigBuffer[reg_pointer_value + 33] = byte.Parse(TableConfig.Rows[cell_index + 2].Cells[2].Value.ToString());       // Dout_holdoff 
                    Global.ConfigBuffer[reg_pointer_value + 34] = byte.Parse(TableConfig.Rows[cell_index + 3].Cells[2].Value.ToString());      // Dout_bypass 
                    reg_pointer_value += 36;
                    cell_index += 4;

                }

                #region AO
                // Two analog output records with the same 44-byte shape as the single converter
                // output record.
                for (int i = 0; i < 2; i++)
                {
                    String2Buffer(TableConfig.Rows[cell_index + 0].Cells[2].Value.ToString(), reg_pointer_value, 32);
                    Word2Buffer(ushort.Parse(TableConfig.Rows[cell_index + 1].Cells[2].Value.ToString()), reg_pointer_value + 32);
                    Global.ConfigBuffer[reg_pointer_value + 34] = (byte)string2Code(TableConfig.Rows[cell_index + 2].Cells[2].Value.ToString(), Output_Type);
                    Global.ConfigBuffer[reg_pointer_value + 35] = byte.Parse(TableConfig.Rows[cell_index + 3].Cells[2].Value.ToString());
                    Float2Buffer(float.Parse(TableConfig.Rows[cell_index + 4].Cells[2].Value.ToString()), reg_pointer_value + 36);
                    Float2Buffer(float.Parse(TableConfig.Rows[cell_index + 5].Cells[2].Value.ToString()), reg_pointer_value + 40);
                    reg_pointer_value += 44;
                    cell_index += 6;
                }
                #endregion

                // The second group repeats the 36-byte shape and reads its rows after those of the
                // two outputs.
                for (int i = 0; i < output_number; i++)
                {
                    String2Buffer(TableConfig.Rows[cell_index + 0].Cells[2].Value.ToString(), reg_pointer_value, 32);
                    Global.ConfigBuffer[reg_pointer_value + 32] = byte.Parse(TableConfig.Rows[cell_index + 1].Cells[2].Value.ToString());		// Dout_polarity
                    Global.ConfigBuffer[reg_pointer_value + 33] = byte.Parse(TableConfig.Rows[cell_index + 2].Cells[2].Value.ToString());       // Dout_holdoff 
                    Global.ConfigBuffer[reg_pointer_value + 34] = byte.Parse(TableConfig.Rows[cell_index + 3].Cells[2].Value.ToString());      // Dout_bypass 
                    reg_pointer_value += 36;
                    cell_index += 4;
                }
            }

        }
        
    }
}
