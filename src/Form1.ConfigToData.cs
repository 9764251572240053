/*
 * Decodes the raw configuration image in Global.ConfigBuffer into column 2 of TableConfig, one
 * field per row. A fixed header (bytes 0 to 103, rows 0 to 7) is read first, and the model byte at
 * offset 3 then selects which channel sections follow. Two cursors move forward together:
 * current_index into the buffer and cell_index into the rows. The sections run in a fixed order,
 * so a model that matches several of them gets them laid out back to back. If the image's model
 * differs from the combo box, the form switches model and reloads defaults before any cell is
 * filled.
 */
using System;
using System.IO.Ports;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace LantaVo
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Assumes Global.ConfigBuffer holds a full image and TableConfig has enough rows for the
        /// chosen model. A short buffer makes BitConverter throw, and a missing row throws from
        /// Rows[...]. The deepest read, in the RS01 layout, ends at offset 1780, which is inside
        /// the 4096-byte images the tests load. A model that matches no section below gets only the
        /// eight header rows written.
        /// </summary>
        void parse_config_to_data()
        {
            int i = 0;

            // Byte offset of the next unread record, and the table row it goes into. Every section
            // reads relative to these and then moves both past what it consumed, so the two must
            // stay in step.
            int current_index = 0;
            int cell_index = 0;

            // Shows the four header bytes as decimal numbers joined with no separator. For
            // example, address 7, baud code 2, protocol 1 and model 4 give "7214", and bytes 12
            // and 1 read the same as 1 and 21.
            LbStatus.Text = Global.ConfigBuffer[0].ToString() + Global.ConfigBuffer[1].ToString() + Global.ConfigBuffer[2].ToString() + Global.ConfigBuffer[3].ToString();

            // The result is compared with the combo box index below and later used as the
            // Model_Type code. The tests expect an unknown ID such as 99 to end on the "N/A"
            // entry.
            int x = id2Index(Global.ConfigBuffer[3], ModelID_list);
            // The model is switched before any cell is written, so the writes below go into the
            // table as set up for the buffer's model rather than the previous one. Setting
            // SelectedIndex can raise the combo box's change event, and need_load_model is set
            // first so whatever runs then already sees it.
            if(x != CbModel.SelectedIndex)
            {
                need_load_model = 1;
                CbModel.SelectedIndex = x;
                load_default_data();
            }
            
            // Header rows 0 to 7 are filled the same way for every model; the address byte is
            // shown as plain decimal.
            TableConfig.Rows[0].Cells[2].Value = Global.ConfigBuffer[0].ToString();
            // Bytes 1 and 2 are codes looked up in BaudRate_Type and Protocol_Type. The tests
            // expect an unrecognised baud code such as 200 to show the last baud rate, 512000.
            TableConfig.Rows[1].Cells[2].Value = Code2string(Global.ConfigBuffer[1], BaudRate_Type);
            TableConfig.Rows[2].Cells[2].Value = Code2string(Global.ConfigBuffer[2], Protocol_Type);
            // Passes the position x from id2Index rather than the raw ID byte that the other
            // lookups pass.
            TableConfig.Rows[3].Cells[2].Value = Code2string(x, Model_Type);
            // Bytes 4 to 7 form one unsigned 32-bit value in the machine's byte order
            // (little-endian on x86 and x64). The cell holds the number itself, not text.
            TableConfig.Rows[4].Cells[2].Value = BitConverter.ToUInt32(Global.ConfigBuffer, 4);
            // Three 30-byte text fields at offsets 10, 42 and 74, spaced 32 bytes apart. The last
            // one ends at 104, where the channel sections begin. Bytes 8-9, 40-41 and 72-73 are
            // not read.
            TableConfig.Rows[5].Cells[2].Value = Buffer2String(10, 30);
            TableConfig.Rows[6].Cells[2].Value = Buffer2String(42, 30);
            TableConfig.Rows[7].Cells[2].Value = Buffer2String(74, 30);

            // Fast Access Region
            current_index = 104;
            // Channel sections start right after the header, at byte 104 and row 8.
            cell_index = 8;
            // Binary-input block of four 36-byte records, 4 rows each: a 32-byte name, then single
            // bytes at +32, +33 and +34 shown as decimals. Byte +35 is passed over by the 36-byte
            // stride. For EXP4BI1VO this moves the cursors from 104/row 8 to 248/row 24, where its
            // single output record further down picks up.
            if ((Global.ConfigBuffer[3] == EXP4BI) || (Global.ConfigBuffer[3] == EXP4BI1VO) || (Global.ConfigBuffer[3] == EXP4BI1VOC) || (Global.ConfigBuffer[3] == EXP4BIIP) || (Global.ConfigBuffer[3] == EXP4BI1VOIP) || (Global.ConfigBuffer[3] == BOOT_LOADER))
            {
                for (i = 0; i < 4; i++)
                {
                    TableConfig.Rows[cell_index].Cells[2].Value = Buffer2String(current_index, 32);
                    TableConfig.Rows[cell_index + 1].Cells[2].Value = Global.ConfigBuffer[current_index + 32].ToString();
                    TableConfig.Rows[cell_index + 2].Cells[2].Value = Global.ConfigBuffer[current_index + 33].ToString();
                    TableConfig.Rows[cell_index + 3].Cells[2].Value = Global.ConfigBuffer[current_index + 34].ToString();

                    // Both cursors advance here by the record size and row count, not inside the
                    // row writes. A field added to the record must therefore change both the
                    // offsets above and these steps.
                    current_index += 36;
                    cell_index += 4;
                }
            }

            // Fast Access Region
            if (Global.ConfigBuffer[3] == EXP8UI8BI)
            {
                // EXP8UI8BI runs the same 36-byte record eight times. Because this block comes
                // before the universal-input blocks, its binary inputs occupy bytes 104 to 391 and
                // rows 8 to 39, ahead of its inputs.
                for (i = 0; i < 8; i++)
                {
                    TableConfig.Rows[cell_index].Cells[2].Value = Buffer2String(current_index, 32);
                    TableConfig.Rows[cell_index + 1].Cells[2].Value = Global.ConfigBuffer[current_index + 32].ToString();
                    TableConfig.Rows[cell_index + 2].Cells[2].Value = Global.ConfigBuffer[current_index + 33].ToString();
                    TableConfig.Rows[cell_index + 3].Cells[2].Value = Global.ConfigBuffer[current_index + 34].ToString();

                    current_index += 36;
                    cell_index += 4;
                }
            }

            // UI

            if ((Global.ConfigBuffer[3] == EXP4RO1VI) || (Global.ConfigBuffer[3] == EXP4RO1VIC) || (Global.ConfigBuffer[3] == ANALOG2FLOATING))
            {
                // Single 56-byte universal-input record over 9 rows: name, unsigned 16-bit value
                // at +32, an Input_Type code at +34, a raw byte at +35, and five floats at +36
                // through +52 that end exactly at the stride. ANALOG2FLOATING enters here and then
                // also the two 36-byte records and the 48-byte record further down, at 104, 160
                // and 232, ending at 280.
                TableConfig.Rows[cell_index].Cells[2].Value = Buffer2String(current_index, 32);
                // ToUInt16 and ToSingle read in machine byte order and put numbers, not strings,
                // into the cells.
                TableConfig.Rows[cell_index + 1].Cells[2].Value = BitConverter.ToUInt16(Global.ConfigBuffer, current_index + 32);
                TableConfig.Rows[cell_index + 2].Cells[2].Value = Code2string(Global.ConfigBuffer[current_index + 34], Input_Type);
                TableConfig.Rows[cell_index + 3].Cells[2].Value = Global.ConfigBuffer[current_index + 35].ToString();
                TableConfig.Rows[cell_index + 4].Cells[2].Value = BitConverter.ToSingle(Global.ConfigBuffer, current_index + 36);
                TableConfig.Rows[cell_index + 5].Cells[2].Value = BitConverter.ToSingle(Global.ConfigBuffer, current_index + 40);
                TableConfig.Rows[cell_index + 6].Cells[2].Value = BitConverter.ToSingle(Global.ConfigBuffer, current_index + 44);
                TableConfig.Rows[cell_index + 7].Cells[2].Value = BitConverter.ToSingle(Global.ConfigBuffer, current_index + 48);
                TableConfig.Rows[cell_index + 8].Cells[2].Value = BitConverter.ToSingle(Global.ConfigBuffer, current_index + 52);

                current_index += 56;
                cell_index += 9;
            }

            // UI

            if ((Global.ConfigBuffer[3] == EXP4UI) || (Global.ConfigBuffer[3] == EXP4UI1VO) || (Global.ConfigBuffer[3] == EXP4UIIP) || (Global.ConfigBuffer[3] == EXP4UI1VOIP) || (Global.ConfigBuffer[3] == BOOT_LOADER) || (Global.ConfigBuffer[3] == TM485) || (Global.ConfigBuffer[3] == HM485) || (Global.ConfigBuffer[3] == EXP4RI) || (Global.ConfigBuffer[3] == EXP4RIIP))
            {
                // Four-channel universal inputs in the 56-byte layout. BOOT_LOADER also passes the
                // binary, relay and both of its output blocks, so its sections start at 104, 248,
                // 472, 616 and 792, ending at 984 on row 124.
                for (i = 0; i < 4; i++)
                {
                    TableConfig.Rows[cell_index].Cells[2].Value = Buffer2String(current_index, 32);
                    TableConfig.Rows[cell_index + 1].Cells[2].Value = BitConverter.ToUInt16(Global.ConfigBuffer, current_index + 32);
                    TableConfig.Rows[cell_index + 2].Cells[2].Value = Code2string(Global.ConfigBuffer[current_index + 34], Input_Type);
                    TableConfig.Rows[cell_index + 3].Cells[2].Value = Global.ConfigBuffer[current_index + 35].ToString();
                    TableConfig.Rows[cell_index + 4].Cells[2].Value = BitConverter.ToSingle(Global.ConfigBuffer, current_index + 36);
                    TableConfig.Rows[cell_index + 5].Cells[2].Value = BitConverter.ToSingle(Global.ConfigBuffer, current_index + 40);
                    TableConfig.Rows[cell_index + 6].Cells[2].Value = BitConverter.ToSingle(Global.ConfigBuffer, current_index + 44);
                    TableConfig.Rows[cell_index + 7].Cells[2].Value = BitConverter.ToSingle(Global.ConfigBuffer, current_index + 48);
                    TableConfig.Rows[cell_index + 8].Cells[2].Value = BitConverter.ToSingle(Global.ConfigBuffer, current_index + 52);

                    current_index += 56;
                    cell_index += 9;
                }
            }

            // Eight-channel universal inputs for the three 8UI models. For EXP8UI8AO and EXP8UI8RO
            // this is the first section, so the first input's name starts at byte 104, as the
            // tests expect for AI1; for EXP8UI8BI it starts at 392, row 40.
            if ((Global.ConfigBuffer[3] == EXP8UI8BI) || (Global.ConfigBuffer[3] == EXP8UI8AO) || (Global.ConfigBuffer[3] == EXP8UI8RO))
            {
                for (i = 0; i < 8; i++)
                {
                    TableConfig.Rows[cell_index].Cells[2].Value = Buffer2String(current_index, 32);
                    TableConfig.Rows[cell_index + 1].Cells[2].Value = BitConverter.ToUInt16(Global.ConfigBuffer, current_index + 32);
                    TableConfig.Rows[cell_index + 2].Cells[2].Value = Code2string(Global.ConfigBuffer[current_index + 34], Input_Type);
                    TableConfig.Rows[cell_index + 3].Cells[2].Value = Global.ConfigBuffer[current_index + 35].ToString();
                    TableConfig.Rows[cell_index + 4].Cells[2].Value = BitConverter.ToSingle(Global.ConfigBuffer, current_index + 36);
                    TableConfig.Rows[cell_index + 5].Cells[2].Value = BitConverter.ToSingle(Global.ConfigBuffer, current_index + 40);
                    TableConfig.Rows[cell_index + 6].Cells[2].Value = BitConverter.ToSingle(Global.ConfigBuffer, current_index + 44);
                    TableConfig.Rows[cell_index + 7].Cells[2].Value = BitConverter.ToSingle(Global.ConfigBuffer, current_index + 48);
                    TableConfig.Rows[cell_index + 8].Cells[2].Value = BitConverter.ToSingle(Global.ConfigBuffer, current_index + 52);

                    current_index += 56;
                    cell_index += 9;
                }
            }

            // Two 36-byte records for ANALOG2FLOATING, placed between its 56-byte input record and
            // its 48-byte record.
            if ((Global.ConfigBuffer[3] == ANALOG2FLOATING))
            {
                for (i = 0; i < 2; i++)
                {
                    TableConfig.Rows[cell_index].Cells[2].Value = Buffer2String(current_index, 32);
                    TableConfig.Rows[cell_index + 1].Cells[2].Value = Global.ConfigBuffer[current_index + 32].ToString();
                    TableConfig.Rows[cell_index + 2].Cells[2].Value = Global.ConfigBuffer[current_index + 33].ToString();
                    TableConfig.Rows[cell_index + 3].Cells[2].Value = Global.ConfigBuffer[current_index + 34].ToString();

                    current_index += 36;
                    cell_index += 4;
                }
            }

            // DO 
            if ((Global.ConfigBuffer[3] == EXP4RO) || (Global.ConfigBuffer[3] == EXP4ROIP) || (Global.ConfigBuffer[3] == EXP4RO1VI) || (Global.ConfigBuffer[3] == EXP4RO1VIC) || (Global.ConfigBuffer[3] == BOOT_LOADER))
            {
                // Four 36-byte records for the 4RO models, the 4RO1VI models and BOOT_LOADER. For
                // EXP4RO1VI they follow its single 56-byte input record, starting at 160, row 17.
                for (i = 0; i < 4; i++)
                {
                    TableConfig.Rows[cell_index].Cells[2].Value = Buffer2String(current_index, 32);
                    TableConfig.Rows[cell_index + 1].Cells[2].Value = Global.ConfigBuffer[current_index + 32].ToString();
                    TableConfig.Rows[cell_index + 2].Cells[2].Value = Global.ConfigBuffer[current_index + 33].ToString();
                    TableConfig.Rows[cell_index + 3].Cells[2].Value = Global.ConfigBuffer[current_index + 34].ToString();

                    current_index += 36;
                    cell_index += 4;
                }
            }

            // DO 
            if ((Global.ConfigBuffer[3] == EXP8UI8RO))
            {
                // Eight 36-byte records for EXP8UI8RO, right after its eight 56-byte inputs, at
                // offset 552, row 80.
                for (i = 0; i < 8; i++)
                {
                    TableConfig.Rows[cell_index].Cells[2].Value = Buffer2String(current_index, 32);
                    TableConfig.Rows[cell_index + 1].Cells[2].Value = Global.ConfigBuffer[current_index + 32].ToString();
                    TableConfig.Rows[cell_index + 2].Cells[2].Value = Global.ConfigBuffer[current_index + 33].ToString();
                    TableConfig.Rows[cell_index + 3].Cells[2].Value = Global.ConfigBuffer[current_index + 34].ToString();

                    current_index += 36;
                    cell_index += 4;
                }
            }

            if ((Global.ConfigBuffer[3] == EXP4BI1VO) || (Global.ConfigBuffer[3] == EXP4BI1VOC) || (Global.ConfigBuffer[3] == EXP4UI1VO) || (Global.ConfigBuffer[3] == EXP4BI1VOIP) || (Global.ConfigBuffer[3] == EXP4UI1VOIP))
            {
                // Single 44-byte output record over 6 rows: name, unsigned 16-bit value at +32, an
                // Output_Type code at +34, a byte at +35, and floats at +36 and +40. Each listed
                // model reaches it after its four-channel input block; EXP4UI1VO, for example,
                // reaches it at 328, row 44.
                TableConfig.Rows[cell_index].Cells[2].Value = Buffer2String(current_index, 32);
                TableConfig.Rows[cell_index + 1].Cells[2].Value = BitConverter.ToUInt16(Global.ConfigBuffer, current_index + 32);
                TableConfig.Rows[cell_index + 2].Cells[2].Value = Code2string(Global.ConfigBuffer[current_index + 34], Output_Type);
                TableConfig.Rows[cell_index + 3].Cells[2].Value = Global.ConfigBuffer[current_index + 35].ToString();
                TableConfig.Rows[cell_index + 4].Cells[2].Value = BitConverter.ToSingle(Global.ConfigBuffer, current_index + 36);
                TableConfig.Rows[cell_index + 5].Cells[2].Value = BitConverter.ToSingle(Global.ConfigBuffer, current_index + 40);

                current_index += 44;
                cell_index += 6;
            }

            if ((Global.ConfigBuffer[3] == BOOT_LOADER))
            {
                for (i = 0; i < 4; i++)
                {
                    // BOOT_LOADER's four 44-byte output records, in the same layout as the single
                    // record above.
                    TableConfig.Rows[cell_index].Cells[2].Value = Buffer2String(current_index, 32);
                    TableConfig.Rows[cell_index + 1].Cells[2].Value = BitConverter.ToUInt16(Global.ConfigBuffer, current_index + 32);
                    TableConfig.Rows[cell_index + 2].Cells[2].Value = Code2string(Global.ConfigBuffer[current_index + 34], Output_Type);
                    TableConfig.Rows[cell_index + 3].Cells[2].Value = Global.ConfigBuffer[current_index + 35].ToString();
                    TableConfig.Rows[cell_index + 4].Cells[2].Value = BitConverter.ToSingle(Global.ConfigBuffer, current_index + 36);
                    TableConfig.Rows[cell_index + 5].Cells[2].Value = BitConverter.ToSingle(Global.ConfigBuffer, current_index + 40);

                    current_index += 44;
                    cell_index += 6;
                }
            }

            if ((Global.ConfigBuffer[3] == EXP8UI8AO))
            {
                for (i = 0; i < 8; i++)
                {
                    // Eight 44-byte output records for EXP8UI8AO, after its eight inputs, starting
                    // at 552, row 80.
                    TableConfig.Rows[cell_index].Cells[2].Value = Buffer2String(current_index, 32);
                    TableConfig.Rows[cell_index + 1].Cells[2].Value = BitConverter.ToUInt16(Global.ConfigBuffer, current_index + 32);
                    TableConfig.Rows[cell_index + 2].Cells[2].Value = Code2string(Global.ConfigBuffer[current_index + 34], Output_Type);
                    TableConfig.Rows[cell_index + 3].Cells[2].Value = Global.ConfigBuffer[current_index + 35].ToString();
                    TableConfig.Rows[cell_index + 4].Cells[2].Value = BitConverter.ToSingle(Global.ConfigBuffer, current_index + 36);
                    TableConfig.Rows[cell_index + 5].Cells[2].Value = BitConverter.ToSingle(Global.ConfigBuffer, current_index + 40);

                    current_index += 44;
                    cell_index += 6;
                }
            }

            // AO

            if ((Global.ConfigBuffer[3] == BOOT_LOADER))
            {
                for (i = 0; i < 4; i++)
                {
                    // 48-byte record over 6 rows: name, unsigned 16-bit value at +32, a byte at
                    // +34 shown as decimal (byte +35 is passed over), and floats at +36, +40 and
                    // +44. BOOT_LOADER's four of these form its last section.
                    TableConfig.Rows[cell_index].Cells[2].Value = Buffer2String(current_index, 32);
                    TableConfig.Rows[cell_index + 1].Cells[2].Value = BitConverter.ToUInt16(Global.ConfigBuffer, current_index + 32);
                    TableConfig.Rows[cell_index + 2].Cells[2].Value = Global.ConfigBuffer[current_index + 34].ToString();
                    TableConfig.Rows[cell_index + 3].Cells[2].Value = BitConverter.ToSingle(Global.ConfigBuffer, current_index + 36);
                    TableConfig.Rows[cell_index + 4].Cells[2].Value = BitConverter.ToSingle(Global.ConfigBuffer, current_index + 40);
                    TableConfig.Rows[cell_index + 5].Cells[2].Value = BitConverter.ToSingle(Global.ConfigBuffer, current_index + 44);

                    current_index += 48;
                    cell_index += 6;
                }
            }

            if ((Global.ConfigBuffer[3] == ANALOG2FLOATING))
            {
                // ANALOG2FLOATING's single 48-byte record, its last section, ending at byte 280.
                TableConfig.Rows[cell_index].Cells[2].Value = Buffer2String(current_index, 32);
                TableConfig.Rows[cell_index + 1].Cells[2].Value = BitConverter.ToUInt16(Global.ConfigBuffer, current_index + 32);
                TableConfig.Rows[cell_index + 2].Cells[2].Value = Global.ConfigBuffer[current_index + 34].ToString();
                TableConfig.Rows[cell_index + 3].Cells[2].Value = BitConverter.ToSingle(Global.ConfigBuffer, current_index + 36);
                TableConfig.Rows[cell_index + 4].Cells[2].Value = BitConverter.ToSingle(Global.ConfigBuffer, current_index + 40);
                TableConfig.Rows[cell_index + 5].Cells[2].Value = BitConverter.ToSingle(Global.ConfigBuffer, current_index + 44);

                current_index += 48;
                cell_index += 6;
            }

            // RS01 has 32 records in the 48-byte layout, from 104 to 1640 (rows 8 to 199),
            // followed by a tail block.
            if ((Global.ConfigBuffer[3] == RS01))
            {
                for (i = 0; i < 32; i++)
                {
                    TableConfig.Rows[cell_index].Cells[2].Value = Buffer2String(current_index, 32);
                    // The unit takes two lookups. The 16-bit ID at +32 becomes a position in
                    // RsUnitID_list through id2Index, and that position is turned into text
                    // through RsUnit_Type.
                    TableConfig.Rows[cell_index + 1].Cells[2].Value = Code2string(id2Index(BitConverter.ToUInt16(Global.ConfigBuffer, current_index + 32), RsUnitID_list), RsUnit_Type);
                    TableConfig.Rows[cell_index + 2].Cells[2].Value = Global.ConfigBuffer[current_index + 34].ToString();
                    TableConfig.Rows[cell_index + 3].Cells[2].Value = BitConverter.ToSingle(Global.ConfigBuffer, current_index + 36);
                    TableConfig.Rows[cell_index + 4].Cells[2].Value = BitConverter.ToSingle(Global.ConfigBuffer, current_index + 40);
                    TableConfig.Rows[cell_index + 5].Cells[2].Value = BitConverter.ToSingle(Global.ConfigBuffer, current_index + 44);

                    current_index += 48;
                    cell_index += 6;
                }

                // The tail holds two unsigned 32-bit values at +0 and +4, four 32-byte text fields
                // at +8, +40, +72 and +104, and five single bytes at +136 to +140. That is 141
                // bytes, stepped over as 144.
                TableConfig.Rows[cell_index].Cells[2].Value = BitConverter.ToUInt32(Global.ConfigBuffer, current_index + 0);
                TableConfig.Rows[cell_index + 1].Cells[2].Value = BitConverter.ToUInt32(Global.ConfigBuffer, current_index + 4);
                TableConfig.Rows[cell_index + 2].Cells[2].Value = Buffer2String(current_index + 8, 32);
                TableConfig.Rows[cell_index + 3].Cells[2].Value = Buffer2String(current_index + 40, 32);
                TableConfig.Rows[cell_index + 4].Cells[2].Value = Buffer2String(current_index + 72, 32);
                TableConfig.Rows[cell_index + 5].Cells[2].Value = Buffer2String(current_index + 104, 32);
                TableConfig.Rows[cell_index + 6].Cells[2].Value = Global.ConfigBuffer[current_index + 136].ToString();
                TableConfig.Rows[cell_index + 7].Cells[2].Value = Global.ConfigBuffer[current_index + 137].ToString();
                TableConfig.Rows[cell_index + 8].Cells[2].Value = Global.ConfigBuffer[current_index + 138].ToString();
                TableConfig.Rows[cell_index + 9].Cells[2].Value = Global.ConfigBuffer[current_index + 139].ToString();
                TableConfig.Rows[cell_index + 10].Cells[2].Value = Global.ConfigBuffer[current_index + 140].ToString();

                current_index += 144;
                cell_index += 10;
            }

            // RS02 uses the same 32 records as RS01 but a shorter tail: two 32-bit values, two
            // 32-byte texts and two bytes. That is 74 bytes, stepped over as 76.
            if ((Global.ConfigBuffer[3] == RS02))
            {
                for (i = 0; i < 32; i++)
                {
                    TableConfig.Rows[cell_index].Cells[2].Value = Buffer2String(current_index, 32);
                    TableConfig.Rows[cell_index + 1].Cells[2].Value = Code2string(id2Index(BitConverter.ToUInt16(Global.ConfigBuffer, current_index + 32), RsUnitID_list), RsUnit_Type);
                    TableConfig.Rows[cell_index + 2].Cells[2].Value = Global.ConfigBuffer[current_index + 34].ToString();
                    TableConfig.Rows[cell_index + 3].Cells[2].Value = BitConverter.ToSingle(Global.ConfigBuffer, current_index + 36);
                    TableConfig.Rows[cell_index + 4].Cells[2].Value = BitConverter.ToSingle(Global.ConfigBuffer, current_index + 40);
                    TableConfig.Rows[cell_index + 5].Cells[2].Value = BitConverter.ToSingle(Global.ConfigBuffer, current_index + 44);

                    current_index += 48;
                    cell_index += 6;
                }

                TableConfig.Rows[cell_index].Cells[2].Value = BitConverter.ToUInt32(Global.ConfigBuffer, current_index + 0);
                TableConfig.Rows[cell_index + 1].Cells[2].Value = BitConverter.ToUInt32(Global.ConfigBuffer, current_index + 4);
                TableConfig.Rows[cell_index + 2].Cells[2].Value = Buffer2String(current_index + 8, 32);
                TableConfig.Rows[cell_index + 3].Cells[2].Value = Buffer2String(current_index + 40, 32);
                TableConfig.Rows[cell_index + 4].Cells[2].Value = Global.ConfigBuffer[current_index + 72].ToString();
                TableConfig.Rows[cell_index + 5].Cells[2].Value = Global.ConfigBuffer[current_index + 73].ToString();

                current_index += 76;
                cell_index += 6;
            }

            if ((Global.ConfigBuffer[3] == THERMOSTAT))
            {
                // THERMOSTAT has 16 records in the 48-byte layout, but the name comes from column
                // 3 of tableModbus row i instead of the buffer. Bytes +0 to +31 of each record are
                // never read, and tableModbus needs at least 16 rows with non-null values in that
                // column.
                for (i = 0; i < 16; i++)
                {
                    TableConfig.Rows[cell_index].Cells[2].Value = tableModbus.Rows[i].Cells[3].Value.ToString();
                    // Here the 16-bit value is stored as text, where the other blocks store the
                    // number.
                    TableConfig.Rows[cell_index + 1].Cells[2].Value = BitConverter.ToUInt16(Global.ConfigBuffer, current_index + 32).ToString();
                    TableConfig.Rows[cell_index + 2].Cells[2].Value = Global.ConfigBuffer[current_index + 34].ToString();
                    TableConfig.Rows[cell_index + 3].Cells[2].Value = BitConverter.ToSingle(Global.ConfigBuffer, current_index + 36);
                    TableConfig.Rows[cell_index + 4].Cells[2].Value = BitConverter.ToSingle(Global.ConfigBuffer, current_index + 40);
                    TableConfig.Rows[cell_index + 5].Cells[2].Value = BitConverter.ToSingle(Global.ConfigBuffer, current_index + 44);

                    current_index += 48;
                    cell_index += 6;
                }

                // Two trailing unsigned 32-bit values after the 16 records, at bytes 872 and 876.
                TableConfig.Rows[cell_index].Cells[2].Value = BitConverter.ToUInt32(Global.ConfigBuffer, current_index + 0);
                TableConfig.Rows[cell_index + 1].Cells[2].Value = BitConverter.ToUInt32(Global.ConfigBuffer, current_index + 4);

                current_index += 8;
                cell_index += 2;
            }


            if ((Global.ConfigBuffer[3] == EXP4BIIP) || (Global.ConfigBuffer[3] == EXP4UIIP) || (Global.ConfigBuffer[3] == EXP4RIIP) || (Global.ConfigBuffer[3] == EXP4BI1VOIP) || (Global.ConfigBuffer[3] == EXP4UI1VOIP) || (Global.ConfigBuffer[3] == EXP4ROIP))
            {
                TableConfig.Rows[cell_index].Cells[2].Value = Global.ConfigBuffer[current_index + 0] + "." + Global.ConfigBuffer[current_index + 1] + "." + Global.ConfigBuffer[current_index + 2] + "." + Global.ConfigBuffer[current_index + 3];
                TableConfig.Rows[cell_index + 1].Cells[2].Value = Global.ConfigBuffer[current_index + 4] + "." + Global.ConfigBuffer[current_index + 5] + "." + Global.ConfigBuffer[current_index + 6] + "." + Global.ConfigBuffer[current_index + 7];
                TableConfig.Rows[cell_index + 2].Cells[2].Value = Global.ConfigBuffer[current_index + 8] + "." + Global.ConfigBuffer[current_index + 9] + "." + Global.ConfigBuffer[current_index + 10] + "." + Global.ConfigBuffer[current_index + 11];
                // Bytes +12 to +17 print as colon-separated two-digit uppercase hex, so 0x0A shows
                // as "0A". Bytes +18 and +19 are passed over before the 20-byte text at +20.
                TableConfig.Rows[cell_index + 3].Cells[2].Value = Global.ConfigBuffer[current_index + 12].ToString("X2") + ":" + Global.ConfigBuffer[current_index + 13].ToString("X2") + ":" + Global.ConfigBuffer[current_index + 14].ToString("X2") + ":" + Global.ConfigBuffer[current_index + 15].ToString("X2") + ":" + Global.ConfigBuffer[current_index + 16].ToString("X2") + ":" + Global.ConfigBuffer[current_index + 17].ToString("X2");
                TableConfig.Rows[cell_index + 4].Cells[2].Value = Buffer2String(current_index + 20, 20);
            }

            if ((Global.ConfigBuffer[3] == HTL))
            {
                // HTL has three 56-byte input records whose 16-bit field is mapped through
                // RsUnitID_list like the RS units, then eight 36-byte records, then four floats.
                // The cursors go 104, 272 and 560, and the floats sit at 560 to 572 on rows 67 to
                // 70.
                for (i = 0; i < 3; i++)
                {
                    TableConfig.Rows[cell_index].Cells[2].Value = Buffer2String(current_index, 32);
                    TableConfig.Rows[cell_index + 1].Cells[2].Value = Code2string(id2Index(BitConverter.ToUInt16(Global.ConfigBuffer, current_index + 32), RsUnitID_list), RsUnit_Type);
                    TableConfig.Rows[cell_index + 2].Cells[2].Value = Code2string(Global.ConfigBuffer[current_index + 34], Input_Type);
                    TableConfig.Rows[cell_index + 3].Cells[2].Value = Global.ConfigBuffer[current_index + 35].ToString();
                    TableConfig.Rows[cell_index + 4].Cells[2].Value = BitConverter.ToSingle(Global.ConfigBuffer, current_index + 36);
                    TableConfig.Rows[cell_index + 5].Cells[2].Value = BitConverter.ToSingle(Global.ConfigBuffer, current_index + 40);
                    TableConfig.Rows[cell_index + 6].Cells[2].Value = BitConverter.ToSingle(Global.ConfigBuffer, current_index + 44);
                    TableConfig.Rows[cell_index + 7].Cells[2].Value = BitConverter.ToSingle(Global.ConfigBuffer, current_index + 48);
                    TableConfig.Rows[cell_index + 8].Cells[2].Value = BitConverter.ToSingle(Global.ConfigBuffer, current_index + 52);

                    current_index += 56;
                    cell_index += 9;
                }

                for (i = 0; i < 8; i++)
                {
                    TableConfig.Rows[cell_index].Cells[2].Value = Buffer2String(current_index, 32);
                    TableConfig.Rows[cell_index + 1].Cells[2].Value = Global.ConfigBuffer[current_index + 32].ToString();
                    TableConfig.Rows[cell_index + 2].Cells[2].Value = Global.ConfigBuffer[current_index + 33].ToString();
                    TableConfig.Rows[cell_index + 3].Cells[2].Value = Global.ConfigBuffer[current_index + 34].ToString();

                    current_index += 36;
                    cell_index += 4;
                }

                TableConfig.Rows[cell_index].Cells[2].Value = BitConverter.ToSingle(Global.ConfigBuffer, current_index + 0);
                TableConfig.Rows[cell_index + 1].Cells[2].Value = BitConverter.ToSingle(Global.ConfigBuffer, current_index + 4);
                TableConfig.Rows[cell_index + 2].Cells[2].Value = BitConverter.ToSingle(Global.ConfigBuffer, current_index + 8);
                TableConfig.Rows[cell_index + 3].Cells[2].Value = BitConverter.ToSingle(Global.ConfigBuffer, current_index + 12);
            }

            // 新4DIAO/21P/37P
            if ((Global.ConfigBuffer[3] == EXP21P) || (Global.ConfigBuffer[3] == EXP37P))
            {
                // EXP21P has 8 records in each 36-byte group and EXP37P has 16; both 36-byte
                // groups below use this count.
                int DOPort_N = 8;
                if (Global.ConfigBuffer[3] == EXP37P)
                {
                    DOPort_N = 16;
                }
                // The order is three 56-byte inputs, DOPort_N 36-byte records, two 44-byte
                // outputs, then DOPort_N more 36-byte records. For EXP21P the groups start at 104,
                // 272, 560 and 648 and end at 936, row 111. For EXP37P they start at 104, 272, 848
                // and 936 and end at 1512, row 175.
                for (i = 0; i < 3; i++)
                {
                    TableConfig.Rows[cell_index].Cells[2].Value = Buffer2String(current_index, 32);
                    TableConfig.Rows[cell_index + 1].Cells[2].Value = BitConverter.ToUInt16(Global.ConfigBuffer, current_index + 32);
                    TableConfig.Rows[cell_index + 2].Cells[2].Value = Code2string(Global.ConfigBuffer[current_index + 34], Input_Type);
                    TableConfig.Rows[cell_index + 3].Cells[2].Value = Global.ConfigBuffer[current_index + 35].ToString();
                    TableConfig.Rows[cell_index + 4].Cells[2].Value = BitConverter.ToSingle(Global.ConfigBuffer, current_index + 36);
                    TableConfig.Rows[cell_index + 5].Cells[2].Value = BitConverter.ToSingle(Global.ConfigBuffer, current_index + 40);
                    TableConfig.Rows[cell_index + 6].Cells[2].Value = BitConverter.ToSingle(Global.ConfigBuffer, current_index + 44);
                    TableConfig.Rows[cell_index + 7].Cells[2].Value = BitConverter.ToSingle(Global.ConfigBuffer, current_index + 48);
                    TableConfig.Rows[cell_index + 8].Cells[2].Value = BitConverter.ToSingle(Global.ConfigBuffer, current_index + 52);

                    current_index += 56;
                    cell_index += 9;
                }

                for (i = 0; i < DOPort_N; i++)
                {
                    TableConfig.Rows[cell_index].Cells[2].Value = Buffer2String(current_index, 32);
                    TableConfig.Rows[cell_index + 1].Cells[2].Value = Global.ConfigBuffer[current_index + 32].ToString();
                    TableConfig.Rows[cell_index + 2].Cells[2].Value = Global.ConfigBuffer[current_index + 33].ToString();
                    TableConfig.Rows[cell_index + 3].Cells[2].Value = Global.ConfigBuffer[current_index + 34].ToString();

                    current_index += 36;
                    cell_index += 4;
                }

                for (i = 0; i < 2; i++)
                {
                    TableConfig.Rows[cell_index].Cells[2].Value = Buffer2String(current_index, 32);
                    TableConfig.Rows[cell_index + 1].Cells[2].Value = BitConverter.ToUInt16(Global.ConfigBuffer, current_index + 32);
                    TableConfig.Rows[cell_index + 2].Cells[2].Value = Code2string(Global.ConfigBuffer[current_index + 34], Output_Type);
                    TableConfig.Rows[cell_index + 3].Cells[2].Value = Global.ConfigBuffer[current_index + 35].ToString();
                    TableConfig.Rows[cell_index + 4].Cells[2].Value = BitConverter.ToSingle(Global.ConfigBuffer, current_index + 36);
                    TableConfig.Rows[cell_index + 5].Cells[2].Value = BitConverter.ToSingle(Global.ConfigBuffer, current_index + 40);

                    current_index += 44;
                    cell_index += 6;
                }

                for (i = 0; i < DOPort_N; i++)
                {
                    TableConfig.Rows[cell_index].Cells[2].Value = Buffer2String(current_index, 32);
                    TableConfig.Rows[cell_index + 1].Cells[2].Value = Global.ConfigBuffer[current_index + 32].ToString();
                    TableConfig.Rows[cell_index + 2].Cells[2].Value = Global.ConfigBuffer[current_index + 33].ToString();
                    TableConfig.Rows[cell_index + 3].Cells[2].Value = Global.ConfigBuffer[current_index + 34].ToString();

                    current_index += 36;
                    cell_index += 4;
                }
            }
        }
    }
}
