/*
 * Rebuilds the Modbus register grid, the BACnet object grid and the configuration grid with
 * default rows for the device model code held in Global.ConfigBuffer[3]. load_default_data empties
 * all three grids and writes the shared device rows from Global.Config_Device. It then runs a
 * chain of independent if-blocks, each adding channels of one kind. A model code named in several
 * blocks collects the rows of all of them, in block order. Most channels add one Modbus row, one
 * BACnet row and one copy of a Global.Config_* template, with the channel label prefixed to each
 * template name. Register numbers are counted separately for the input and holding spaces so that
 * 32-bit values take two addresses, while a few models use fixed addresses or read back Modbus
 * rows already placed.
 */
using System;
using System.Windows.Forms;
using System.IO.Ports;
using System.ComponentModel.Design.Serialization;
namespace LantaVo
{
    public partial class Form1 : Form
    {




        /// <summary>
        /// Builds the defaults from two inputs, CbModel.SelectedItem and Global.ConfigBuffer[3], so
        /// both must be set before the call. If SelectedItem is null, its ToString call throws a
        /// NullReferenceException after the grids have already been cleared.
        /// </summary>
        private void load_default_data()
        {

            // All three grids are emptied first so that loading another model replaces rows rather
            // than appending to them. The THERMOSTAT and HTL blocks read tableModbus rows back by
            // fixed index and depend on their own rows starting at row 0.
            tableModbus.Rows.Clear();
            TableBacnet.Rows.Clear();
            TableConfig.Rows.Clear();
            int index_1 = 0;
            // length_1 and length_2 count the Modbus addresses used so far in the input-register
            // and holding-register spaces, and the next label is that count plus one. An INT16
            // adds 1 and a FLOAT32 adds 2. For example, four BI rows followed by four UI rows are
            // labelled input registers 1, 2, 3, 4 and then 5, 7, 9, 11.
            int length_1 = 0;
            int length_2 = 0;
            // Global.Config_Device is read as a table of four columns: first column, name suffix,
            // default value and hint text. Length / 4 is therefore its row count; a 5 x 4 array
            // gives 20 / 4 = 5 rows.
            for(int i =0;i< Global.Config_Device.Length / 4; i++)
            {
                // Device rows take their first column from the template itself. Every later
                // configuration row uses TableConfig.Rows.Count, which is read before the row is
                // added and so equals the zero-based position of the new row.
                string[] row = new string[] { Global.Config_Device[i,0], "Device - "+Global.Config_Device[i, 1], Global.Config_Device[i, 2], Global.Config_Device[i, 3] };//Global.Config_Device
                TableConfig.Rows.Add(row);
                index_1 = index_1 + 1;
            }

            // Replaces the default value of the fourth device row with the model chosen in
            // CbModel. This needs Config_Device to supply at least four rows, otherwise the
            // Rows[3] lookup throws.
            TableConfig.Rows[3].Cells[2].Value = CbModel.SelectedItem.ToString();

            // Adds four binary inputs, each stored as an INT16 input register. BOOT_LOADER is
            // listed here and in several later blocks, so its grids collect BI, UI, BO, AO and AV
            // channels in turn.
            if (Global.ConfigBuffer[3] == EXP4BI || Global.ConfigBuffer[3] == EXP4BI1VO || Global.ConfigBuffer[3] == EXP4BI1VOC || Global.ConfigBuffer[3] == EXP4BIIP || Global.ConfigBuffer[3] == EXP4BI1VOIP || Global.ConfigBuffer[3] == BOOT_LOADER)
            {
                //DI
                for (int i = 0; i < 4; i++)
                {
                    // Modbus rows hold the row number, the register label, the data type, the
                    // description, the default value and the unit. The register number comes from
                    // length_1, so the first BI in an empty input space is labelled Input Register
                    // - 1.
                    tableModbus.Rows.Add((tableModbus.Rows.Count + 1).ToString(), "Input Register - " + (length_1 + 1).ToString(), "INT16", "Value of BI" + (i + 1).ToString(), "0", "");
                    length_1 = length_1 + 1;

                    // BACnet rows hold the row number, the object label, the description, the
                    // default value and the unit. The object number comes from the loop index
                    // rather than a running counter, so it starts at 1 in each block.
                    TableBacnet.Rows.Add((TableBacnet.Rows.Count + 1).ToString(), "BI - " + (i + 1).ToString(), "Value of BI" + (i + 1).ToString(), "0", "");

                    // Adds one copy of the Config_BI template per input. A 4-row template with
                    // four inputs adds 16 configuration rows, named BI1 - ..., BI2 - ... in input
                    // order.
                    for (int j = 0; j < Global.Config_BI.Length / 4; j++)
                    {//Global.Config_BI
                        string[] row = new string[] { TableConfig.Rows.Count.ToString(), "BI" + (i + 1).ToString() + " - " + Global.Config_BI[j, 1], Global.Config_BI[j, 2], Global.Config_BI[j, 3] };
                        TableConfig.Rows.Add(row);
                        index_1 = index_1 + 1;
                    }
                }
            }
            // EXP8UI8BI gets eight binary inputs here and eight universal inputs from a later
            // block. That puts the BI rows at input registers 1 to 8 and the UI rows at 9, 11,
            // ..., 23.
            if (Global.ConfigBuffer[3] == EXP8UI8BI)
            {
                for (int i = 0; i < 8; i++)
                {
                    tableModbus.Rows.Add((tableModbus.Rows.Count + 1).ToString(), "Input Register - " + (length_1 + 1).ToString(), "INT16", "Value of BI" + (i + 1).ToString(), "0", "");
                    length_1 = length_1 + 1;

                    TableBacnet.Rows.Add((TableBacnet.Rows.Count + 1).ToString(), "BI - " + (i + 1).ToString(), "Value of BI" + (i + 1).ToString(), "0", "");

                    for (int j = 0; j < Global.Config_BI.Length / 4; j++)
                    {//Global.Config_BI
                        string[] row = new string[] { TableConfig.Rows.Count.ToString(), "BI" + (i + 1).ToString() + " - " + Global.Config_BI[j, 1], Global.Config_BI[j, 2], Global.Config_BI[j, 3] };
                        TableConfig.Rows.Add(row);
                        index_1 = index_1 + 1;
                    }
                }
            }


            // Adds four universal inputs stored as FLOAT32. BACnet names them AI while the Modbus
            // description calls them UI.
            if (Global.ConfigBuffer[3] == EXP4UI || Global.ConfigBuffer[3] == EXP4UI1VO || Global.ConfigBuffer[3] == EXP4UIIP || Global.ConfigBuffer[3] == EXP4UI1VOIP || Global.ConfigBuffer[3] == BOOT_LOADER || Global.ConfigBuffer[3] == TM485 || Global.ConfigBuffer[3] == HM485 || Global.ConfigBuffer[3] == EXP4RI || Global.ConfigBuffer[3] == EXP4RIIP)
            {
                
                for (int i = 0; i < 4; i++)
                {
                    tableModbus.Rows.Add((tableModbus.Rows.Count + 1).ToString(), "Input Register - " + (length_1 + 1).ToString(), "FLOAT32", "Value of UI" + (i + 1).ToString(), "0", "");
                    // Adding 2 reserves the second 16-bit register of the float, so the next UI
                    // starts two addresses later.
                    length_1 = length_1 + 2;

                    TableBacnet.Rows.Add((TableBacnet.Rows.Count + 1).ToString(), "AI - " + (i + 1).ToString(), "Value of AI" + (i + 1).ToString(), "0", "");

                    for (int j = 0; j < Global.Config_AI.Length / 4; j++)
                    {
                        string[] row = new string[] { TableConfig.Rows.Count.ToString(), "AI" + (i + 1).ToString() + " - " + Global.Config_AI[j, 1], Global.Config_AI[j, 2], Global.Config_AI[j, 3] };
                        TableConfig.Rows.Add(row);
                        index_1 = index_1 + 1;
                    }
                }
            }
            // Adds eight universal inputs for the 8-UI models. For EXP8UI8BI these follow the
            // eight BI rows, so length_1 already stands at 8 when the block starts.
            if (Global.ConfigBuffer[3] == EXP8UI8BI || Global.ConfigBuffer[3] == EXP8UI8AO || Global.ConfigBuffer[3] == EXP8UI8RO)
            {
                for (int i = 0; i < 8; i++)
                {
                    tableModbus.Rows.Add((tableModbus.Rows.Count + 1).ToString(), "Input Register - " + (length_1 + 1).ToString(), "FLOAT32", "Value of UI" + (i + 1).ToString(), "0", "");
                    length_1 = length_1 + 2;

                    TableBacnet.Rows.Add((TableBacnet.Rows.Count + 1).ToString(), "AI - " + (i + 1).ToString(), "Value of AI" + (i + 1).ToString(), "0", "");

                    for (int j = 0; j < Global.Config_AI.Length / 4; j++)
                    {
                        string[] row = new string[] { TableConfig.Rows.Count.ToString(), "AI" + (i + 1).ToString() + " - " + Global.Config_AI[j, 1], Global.Config_AI[j, 2], Global.Config_AI[j, 3] };
                        TableConfig.Rows.Add(row);
                        index_1 = index_1 + 1;
                    }
                }
            }
            // Adds a single voltage input, mapped as BACnet AI 1, with one copy of the AI
            // template. EXP4RO1VI and EXP4RO1VIC get their relay outputs from the next output
            // block, and ANALOG2FLOATING gets its outputs from the BO and AV blocks further down.
            if (Global.ConfigBuffer[3] == EXP4RO1VI || Global.ConfigBuffer[3] == EXP4RO1VIC || Global.ConfigBuffer[3] == ANALOG2FLOATING)
            {
                tableModbus.Rows.Add((tableModbus.Rows.Count + 1).ToString(), "Input Register - " + (length_1 + 1).ToString(), "FLOAT32", "Value of VI 1" , "0", "");
                length_1 = length_1 + 2;

                TableBacnet.Rows.Add((TableBacnet.Rows.Count + 1).ToString(), "AI - 1", "Value of VI 1", "0", "");

                for (int j = 0; j < Global.Config_AI.Length / 4; j++)
                {
                    string[] row = new string[] { TableConfig.Rows.Count.ToString(), "AI1 - " + Global.Config_AI[j, 1], Global.Config_AI[j, 2], Global.Config_AI[j, 3] };
                    TableConfig.Rows.Add(row);
                    index_1 = index_1 + 1;
                }
            }
            // ANALOG2FLOATINGFB has two voltage inputs, labelled input registers 1 and 3 when no
            // earlier block has added input rows. Its outputs come from the BO, AO and AV blocks
            // below.
            if (Global.ConfigBuffer[3] == ANALOG2FLOATINGFB)
            {
                for (int i = 0; i < 2; i++)
                {
                    tableModbus.Rows.Add((tableModbus.Rows.Count + 1).ToString(), "Input Register - " + (length_1 + 1).ToString(), "FLOAT32", "Value of VI " + (i+1).ToString(), "0", "");
                    length_1 = length_1 + 2;

                    TableBacnet.Rows.Add((TableBacnet.Rows.Count + 1).ToString(), "AI -" + (i + 1).ToString(), "Value of VI " + (i + 1).ToString(), "0", "");

                    for (int j = 0; j < Global.Config_AI.Length / 4; j++)
                    {
                        string[] row = new string[] { TableConfig.Rows.Count.ToString(), "AI" + (i + 1).ToString() + " - " + Global.Config_AI[j, 1], Global.Config_AI[j, 2], Global.Config_AI[j, 3] };
                        TableConfig.Rows.Add(row);
                        index_1 = index_1 + 1;
                    }
                }
            }
            // Binary outputs sit in the holding-register space, counted by length_2. That counter
            // runs independently of the input counter, so the first BO is Holding Register - 1
            // even after several input registers.
            if (Global.ConfigBuffer[3] == EXP4RO || Global.ConfigBuffer[3] == EXP4ROIP || Global.ConfigBuffer[3] == EXP4RO1VI || Global.ConfigBuffer[3] == EXP4RO1VIC || Global.ConfigBuffer[3] == BOOT_LOADER)
            {
                //DO

                for (int i = 0; i < 4; i++)
                {
                    tableModbus.Rows.Add((tableModbus.Rows.Count + 1).ToString(), "Holding Register - " + (length_2 + 1).ToString(), "INT16", "Value of BO" + (i + 1).ToString(), "0", "");
                    length_2 = length_2 + 1;

                    TableBacnet.Rows.Add((TableBacnet.Rows.Count + 1).ToString(), "BO - " + (i + 1).ToString(), "Value of BO" + (i + 1).ToString(), "0", "");

                    for (int j = 0; j < Global.Config_BO.Length / 4; j++)
                    {
                        string[] row = new string[] { TableConfig.Rows.Count.ToString(), "BO" + (i + 1).ToString() + " - " + Global.Config_BO[j, 1], Global.Config_BO[j, 2], Global.Config_BO[j, 3] };
                        TableConfig.Rows.Add(row);
                        index_1 = index_1 + 1;
                    }
                }
            }
            // Adds the eight relay outputs of EXP8UI8RO. Its inputs come from the 8-UI block, so
            // both its input and holding registers start at 1.
            if (Global.ConfigBuffer[3] == EXP8UI8RO )
            {
                for (int i = 0; i < 8; i++)
                {
                    tableModbus.Rows.Add((tableModbus.Rows.Count + 1).ToString(), "Holding Register - " + (length_2 + 1).ToString(), "INT16", "Value of BO" + (i + 1).ToString(), "0", "");
                    length_2 = length_2 + 1;

                    TableBacnet.Rows.Add((TableBacnet.Rows.Count + 1).ToString(), "BO - " + (i + 1).ToString(), "Value of BO" + (i + 1).ToString(), "0", "");

                    for (int j = 0; j < Global.Config_BO.Length / 4; j++)
                    {
                        string[] row = new string[] { TableConfig.Rows.Count.ToString(), "BO" + (i + 1).ToString() + " - " + Global.Config_BO[j, 1], Global.Config_BO[j, 2], Global.Config_BO[j, 3] };
                        TableConfig.Rows.Add(row);
                        index_1 = index_1 + 1;
                    }
                }
            }
            // Adds sixteen binary outputs at holding registers 1 to 16, with sixteen copies of the
            // BO template.
            if (Global.ConfigBuffer[3] == EXP16RO || Global.ConfigBuffer[3] == EXP16ROIP)
            {
                //DO

                for (int i = 0; i < 16; i++)
                {
                    tableModbus.Rows.Add((tableModbus.Rows.Count + 1).ToString(), "Holding Register - " + (length_2 + 1).ToString(), "INT16", "Value of BO" + (i + 1).ToString(), "0", "");
                    length_2 = length_2 + 1;

                    TableBacnet.Rows.Add((TableBacnet.Rows.Count + 1).ToString(), "BO - " + (i + 1).ToString(), "Value of BO" + (i + 1).ToString(), "0", "");

                    for (int j = 0; j < Global.Config_BO.Length / 4; j++)
                    {
                        string[] row = new string[] { TableConfig.Rows.Count.ToString(), "BO" + (i + 1).ToString() + " - " + Global.Config_BO[j, 1], Global.Config_BO[j, 2], Global.Config_BO[j, 3] };
                        TableConfig.Rows.Add(row);
                        index_1 = index_1 + 1;
                    }
                }
            }
            // Adds two binary outputs for both floating codes. ANALOG2FLOATINGFB then gets AO1 at
            // holding register 3 and AV 1 at 5. ANALOG2FLOATING skips the AO block, so its AV 1
            // lands at holding register 3.
            if (Global.ConfigBuffer[3] == ANALOG2FLOATING || Global.ConfigBuffer[3] == ANALOG2FLOATINGFB)
            {
                for (int i = 0; i < 2; i++)
                {
                    tableModbus.Rows.Add((tableModbus.Rows.Count + 1).ToString(), "Holding Register - " + (length_2 + 1).ToString(), "INT16", "Value of BO" + (i + 1).ToString(), "0", "");
                    length_2 = length_2 + 1;

                    TableBacnet.Rows.Add((TableBacnet.Rows.Count + 1).ToString(), "BO - " + (i + 1).ToString(), "Value of BO" + (i + 1).ToString(), "0", "");

                    for (int j = 0; j < Global.Config_BO.Length / 4; j++)
                    {
                        string[] row = new string[] { TableConfig.Rows.Count.ToString(), "BO" + (i + 1).ToString() + " - " + Global.Config_BO[j, 1], Global.Config_BO[j, 2], Global.Config_BO[j, 3] };
                        TableConfig.Rows.Add(row);
                        index_1 = index_1 + 1;
                    }
                }
            }
            // Adds one analog output with unit %, stored as FLOAT32. For the 4-BI and 4-UI
            // variants no holding rows come before it, so AO1 is labelled Holding Register - 1.
            if (Global.ConfigBuffer[3] == EXP4BI1VO || Global.ConfigBuffer[3] == EXP4UI1VO || Global.ConfigBuffer[3] == EXP4BI1VOC || Global.ConfigBuffer[3] == EXP4BI1VOIP
                || Global.ConfigBuffer[3] == EXP4UI1VOIP || Global.ConfigBuffer[3] == ANALOG2FLOATINGFB)
            {

                tableModbus.Rows.Add((tableModbus.Rows.Count + 1).ToString(), "Holding Register - " + (length_2 + 1).ToString(), "FLOAT32", "Value of AO1", "0", "%");
                length_2 = length_2 + 2;

                TableBacnet.Rows.Add((TableBacnet.Rows.Count + 1).ToString(), "AO - 1", "Value of AO1", "0", "%");

                for (int j = 0; j < Global.Config_AO.Length / 4; j++)
                {
                    string[] row = new string[] { TableConfig.Rows.Count.ToString(), "AO1 - " + Global.Config_AO[j, 1], Global.Config_AO[j, 2], Global.Config_AO[j, 3] };
                    TableConfig.Rows.Add(row);
                    index_1 = index_1 + 1;
                }
            }
            // BOOT_LOADER adds four analog outputs after its four BOs. With length_2 at 4 they
            // take holding registers 5, 7, 9 and 11.
            if (Global.ConfigBuffer[3] == BOOT_LOADER)
            {
                for (int i = 0; i < 4; i++)
                {
                    tableModbus.Rows.Add((tableModbus.Rows.Count + 1).ToString(), "Holding Register - " + (length_2 + 1).ToString(), "FLOAT32", "Value of AO" + (i + 1).ToString(), "0", "%");
                    length_2 = length_2 + 2;

                    TableBacnet.Rows.Add((TableBacnet.Rows.Count + 1).ToString(), "AO - " + (i + 1).ToString(), "Value of AO" + (i + 1).ToString(), "0", "%");

                    for (int j = 0; j < Global.Config_AO.Length / 4; j++)
                    {
                        string[] row = new string[] { TableConfig.Rows.Count.ToString(), "AO" + (i + 1).ToString() + " - " + Global.Config_AO[j, 1], Global.Config_AO[j, 2], Global.Config_AO[j, 3] };
                        TableConfig.Rows.Add(row);
                        index_1 = index_1 + 1;
                    }
                }
            }
            // Adds eight analog outputs at holding registers 1, 3, ..., 15. Together with the
            // eight UI inputs in the input space, these make up EXP8UI8AO.
            if (Global.ConfigBuffer[3] == EXP8UI8AO)
            {
                for (int i = 0; i < 8; i++)
                {
                    tableModbus.Rows.Add((tableModbus.Rows.Count + 1).ToString(), "Holding Register - " + (length_2 + 1).ToString(), "FLOAT32", "Value of AO" + (i + 1).ToString(), "0", "%");
                    length_2 = length_2 + 2;

                    TableBacnet.Rows.Add((TableBacnet.Rows.Count + 1).ToString(), "AO - " + (i + 1).ToString(), "Value of AO" + (i + 1).ToString(), "0", "%");

                    for (int j = 0; j < Global.Config_AO.Length / 4; j++)
                    {
                        string[] row = new string[] { TableConfig.Rows.Count.ToString(), "AO" + (i + 1).ToString() + " - " + Global.Config_AO[j, 1], Global.Config_AO[j, 2], Global.Config_AO[j, 3] };
                        TableConfig.Rows.Add(row);
                        index_1 = index_1 + 1;
                    }
                }
            }
            // BOOT_LOADER's four analog values follow its AOs. length_2 is 4 + 8 = 12 at this
            // point, so they take holding registers 13, 15, 17 and 19.
            if (Global.ConfigBuffer[3] == BOOT_LOADER)
            {
                for (int i = 0; i < 4; i++)
                {
                    tableModbus.Rows.Add((tableModbus.Rows.Count + 1).ToString(), "Holding Register - " + (length_2 + 1).ToString(), "FLOAT32", "Value of AV" + (i + 1).ToString(), "0", "%");
                    length_2 = length_2 + 2;

                    TableBacnet.Rows.Add((TableBacnet.Rows.Count + 1).ToString(), "AV - " + (i + 1).ToString(), "Value of AV" + (i + 1).ToString(), "0", "%");

                    for (int j = 0; j < Global.Config_AV.Length / 4; j++)
                    {
                        string[] row = new string[] { TableConfig.Rows.Count.ToString(), "AV" + (i + 1).ToString() + " - " + Global.Config_AV[j, 1], Global.Config_AV[j, 2], Global.Config_AV[j, 3] };
                        TableConfig.Rows.Add(row);
                        index_1 = index_1 + 1;
                    }
                }
            }
            // Adds a single analog value whose unit column reads 0.1S, with one copy of the AV
            // template in the configuration grid.
            if (Global.ConfigBuffer[3] == ANALOG2FLOATING || Global.ConfigBuffer[3] == ANALOG2FLOATINGFB)
            {
                tableModbus.Rows.Add((tableModbus.Rows.Count + 1).ToString(), "Holding Register - " + (length_2 + 1).ToString(), "FLOAT32", "Value of AV 1", "0", "0.1S");
                length_2 = length_2 + 2;

                TableBacnet.Rows.Add((TableBacnet.Rows.Count + 1).ToString(), "AV - 1", "Value of AV 1", "0", "0.1S");

                for (int j = 0; j < Global.Config_AV.Length / 4; j++)
                {
                    string[] row = new string[] { TableConfig.Rows.Count.ToString(), "AV 1 - " + Global.Config_AV[j, 1], Global.Config_AV[j, 2], Global.Config_AV[j, 3] };
                    TableConfig.Rows.Add(row);
                    index_1 = index_1 + 1;
                }
            }
            // RS01 exposes 32 FLOAT32 analog values, using the Config_RSAV template for each
            // instead of Config_AV. With no earlier holding rows they occupy holding registers 1,
            // 3, ..., 63.
            if (Global.ConfigBuffer[3] == RS01)
            {
                for (int i = 0; i < 32; i++)
                {
                    tableModbus.Rows.Add((tableModbus.Rows.Count + 1).ToString(), "Holding Register - " + (length_2 + 1).ToString(), "FLOAT32", "Value of field - AV" + (i + 1).ToString(), "0", "%");
                    length_2 = length_2 + 2;

                    TableBacnet.Rows.Add((TableBacnet.Rows.Count + 1).ToString(), "AV - " + (i + 1).ToString(), "Value of field - AV" + (i + 1).ToString(), "0", "%");

                    for (int j = 0; j < Global.Config_RSAV.Length / 4; j++)
                    {
                        string[] row = new string[] { TableConfig.Rows.Count.ToString(), "AV" + (i + 1).ToString() + " - " + Global.Config_RSAV[j, 1], Global.Config_RSAV[j, 2], Global.Config_RSAV[j, 3] };
                        TableConfig.Rows.Add(row);
                        index_1 = index_1 + 1;
                    }
                }
                // Device-wide screen settings follow the 32 per-field templates. Each hint column
                // states the accepted range or kind, such as 0 to 9999 for the password or 1 to 4
                // for the screen count.
                TableConfig.Rows.Add(new string[4] { TableConfig.Rows.Count.ToString(),"RS01 - Password Set","0","0 <= Number <= 9999 " });
                TableConfig.Rows.Add(new string[4] { TableConfig.Rows.Count.ToString(),"RS01 - Delay Screen","0","0 <= Number <= 9999 " });
                TableConfig.Rows.Add(new string[4] { TableConfig.Rows.Count.ToString(),"RS01 - Screen name 1","Screen 1","String value" });
                TableConfig.Rows.Add(new string[4] { TableConfig.Rows.Count.ToString(),"RS01 - Screen name 2","Screen 2","String value" });
                TableConfig.Rows.Add(new string[4] { TableConfig.Rows.Count.ToString(),"RS01 - Screen name 3","Screen 3","String value" });
                TableConfig.Rows.Add(new string[4] { TableConfig.Rows.Count.ToString(),"RS01 - Screen name 4","Screen 4","String value" });
                TableConfig.Rows.Add(new string[4] { TableConfig.Rows.Count.ToString(), "RS01 - Screen protect 1", "0", "0= Enable | 1= Disable " });
                TableConfig.Rows.Add(new string[4] { TableConfig.Rows.Count.ToString(), "RS01 - Screen protect 2", "0", "0= Enable | 1= Disable " });
                TableConfig.Rows.Add(new string[4] { TableConfig.Rows.Count.ToString(), "RS01 - Screen protect 3", "0", "0= Enable | 1= Disable " });
                TableConfig.Rows.Add(new string[4] { TableConfig.Rows.Count.ToString(), "RS01 - Screen protect 4", "0", "0= Enable | 1= Disable " });
                TableConfig.Rows.Add(new string[4] { TableConfig.Rows.Count.ToString(), "RS01 - Number of Screen", "1", "1 <= Number <= 4 " });
            }
            // RS02 uses the same 32-field layout as RS01. Its trailing settings describe a user
            // screen and an admin screen, each with a field count between 0 and 32 that defaults
            // to 1.
            if (Global.ConfigBuffer[3] == RS02){
                for (int i = 0; i < 32; i++)
                {
                    tableModbus.Rows.Add((tableModbus.Rows.Count + 1).ToString(), "Holding Register - " + (length_2 + 1).ToString(), "FLOAT32", "Value of field - AV" + (i + 1).ToString(), "0", "%");
                    length_2 = length_2 + 2;

                    TableBacnet.Rows.Add((TableBacnet.Rows.Count + 1).ToString(), "AV - " + (i + 1).ToString(), "Value of field - AV" + (i + 1).ToString(), "0", "%");

                    for (int j = 0; j < Global.Config_RSAV.Length / 4; j++)
                    {
                        string[] row = new string[] { TableConfig.Rows.Count.ToString(),"AV" + (i + 1).ToString() + " - " + Global.Config_RSAV[j, 1], Global.Config_RSAV[j, 2], Global.Config_RSAV[j, 3] };
                        TableConfig.Rows.Add(row);
                        index_1 = index_1 + 1;
                    }
                }
                TableConfig.Rows.Add(new string[4] { TableConfig.Rows.Count.ToString(),"RS02 - Password Set","0","0 <= Number <= 9999 " });
                TableConfig.Rows.Add(new string[4] { TableConfig.Rows.Count.ToString(),"RS02 - Delay Screen","0","0 <= Number <= 9999 " });
                TableConfig.Rows.Add(new string[4] { TableConfig.Rows.Count.ToString(),"RS02 - Screen user name","Normal Screen","String value" });
                TableConfig.Rows.Add(new string[4] { TableConfig.Rows.Count.ToString(),"RS02 - Screen admin name","Password Screen","String value" });
                TableConfig.Rows.Add(new string[4] { TableConfig.Rows.Count.ToString(),"RS02 - Number of User Field","1","0 <= Number <= 32 " });
                TableConfig.Rows.Add(new string[4] { TableConfig.Rows.Count.ToString(),"RS02 - Number of Admin Field","1","0 <= Number <= 32 " });
            }
            if (Global.ConfigBuffer[3] == THERMOSTAT)
            {
                // Thermostat rows compute their register as (tableModbus.Rows.Count * 2) + 1
                // instead of using a counter. Both arguments are evaluated before Rows.Add runs,
                // so Count is the number of rows already present. On an empty grid the sixteen
                // FLOAT32 rows become holding registers 1, 3, 5, ..., 31.
                tableModbus.Rows.Add((tableModbus.Rows.Count + 1).ToString(), "Holding Register - " + ((tableModbus.Rows.Count * 2) + 1).ToString(), "FLOAT32", "Control Mode", "0", "Heat/Cool");
                tableModbus.Rows.Add((tableModbus.Rows.Count + 1).ToString(), "Holding Register - " + ((tableModbus.Rows.Count * 2) + 1).ToString(), "FLOAT32", "Power Mode", "0", "On/Off");
                tableModbus.Rows.Add((tableModbus.Rows.Count + 1).ToString(), "Holding Register - " + ((tableModbus.Rows.Count * 2) + 1).ToString(), "FLOAT32", "Input Calibration", "0", "oC");
                tableModbus.Rows.Add((tableModbus.Rows.Count + 1).ToString(), "Holding Register - " + ((tableModbus.Rows.Count * 2) + 1).ToString(), "FLOAT32", "Set point", "0", "oC");
                tableModbus.Rows.Add((tableModbus.Rows.Count + 1).ToString(), "Holding Register - " + ((tableModbus.Rows.Count * 2) + 1).ToString(), "FLOAT32", "Fan Speed", "0", "L/M/H");
                tableModbus.Rows.Add((tableModbus.Rows.Count + 1).ToString(), "Holding Register - " + ((tableModbus.Rows.Count * 2) + 1).ToString(), "FLOAT32", "AO - Output Mode", "0", "V/mA");

                // The PID gains and time use the same formula. On an empty start, rows 6 to 9 give
                // holding registers 13, 15, 17 and 19.
                tableModbus.Rows.Add((tableModbus.Rows.Count + 1).ToString(), "Holding Register - " + ((tableModbus.Rows.Count * 2) + 1).ToString(), "FLOAT32", "AO - PID - KP", "0", "");
                tableModbus.Rows.Add((tableModbus.Rows.Count + 1).ToString(), "Holding Register - " + ((tableModbus.Rows.Count * 2) + 1).ToString(), "FLOAT32", "AO - PID - KI", "0", "");
                tableModbus.Rows.Add((tableModbus.Rows.Count + 1).ToString(), "Holding Register - " + ((tableModbus.Rows.Count * 2) + 1).ToString(), "FLOAT32", "AO - PID - KD", "0", "");
                tableModbus.Rows.Add((tableModbus.Rows.Count + 1).ToString(), "Holding Register - " + ((tableModbus.Rows.Count * 2) + 1).ToString(), "FLOAT32", "AO - PID - KT", "0", "s");


                // Status and command values continue at holding registers 21 to 31 on an empty
                // start. Fan Speed appears twice with different unit text, once among the settings
                // and once here.
                tableModbus.Rows.Add((tableModbus.Rows.Count + 1).ToString(), "Holding Register - " + ((tableModbus.Rows.Count * 2) + 1).ToString(), "FLOAT32", "Room Temperature", "0", "oC");
                tableModbus.Rows.Add((tableModbus.Rows.Count + 1).ToString(), "Holding Register - " + ((tableModbus.Rows.Count * 2) + 1).ToString(), "FLOAT32", "Universal Input Value", "0", "");
                tableModbus.Rows.Add((tableModbus.Rows.Count + 1).ToString(), "Holding Register - " + ((tableModbus.Rows.Count * 2) + 1).ToString(), "FLOAT32", "Analog Output Value", "0", "%");
                tableModbus.Rows.Add((tableModbus.Rows.Count + 1).ToString(), "Holding Register - " + ((tableModbus.Rows.Count * 2) + 1).ToString(), "FLOAT32", "Fan Speed", "0", "Auto/Low/Medium/High");
                tableModbus.Rows.Add((tableModbus.Rows.Count + 1).ToString(), "Holding Register - " + ((tableModbus.Rows.Count * 2) + 1).ToString(), "FLOAT32", "Coil Status", "0", "Off/On");
                tableModbus.Rows.Add((tableModbus.Rows.Count + 1).ToString(), "Holding Register - " + ((tableModbus.Rows.Count * 2) + 1).ToString(), "FLOAT32", "Command", "0", "Off/On");

                // Each of the sixteen Modbus rows gets a BACnet AV whose description and default
                // are read back from cells 3 and 4 of tableModbus.Rows[i]. This matches only while
                // the thermostat rows are rows 0 to 15. Only four values are passed, so the BACnet
                // unit cell is left unset.
                for (int i = 0; i < 16; i++)
                {
                    TableBacnet.Rows.Add((TableBacnet.Rows.Count + 1).ToString(), "AV - " + (i + 1).ToString(), tableModbus.Rows[i].Cells[3].Value.ToString(), tableModbus.Rows[i].Cells[4].Value.ToString());
                    // Each AV gets a copy of the Config_AV template, so an n-row template yields
                    // 16 × n configuration rows before the two thermostat settings.
                    for (int j = 0; j < Global.Config_AV.Length / 4; j++)
                    {
                        TableConfig.Rows.Add(new string[4] { TableConfig.Rows.Count.ToString(), "AV" + (i + 1).ToString() + " - " + Global.Config_AV[j, 1], Global.Config_AV[j, 2], Global.Config_AV[j, 3] });
                        index_1 = index_1 + 1;
                    }
                }
                TableConfig.Rows.Add(new string[4] { TableConfig.Rows.Count.ToString(), "Thermostat - Password Set", "0", "0 <= Number <= 9999 " });
                TableConfig.Rows.Add(new string[4] { TableConfig.Rows.Count.ToString(), "Thermostat - Delay Screen", "0", "0 <= Number <= 9999 " });
            }
            // IP-capable models get their network rows appended after all channel rows, so the
            // index of these rows depends on how many channel rows came before. The MAC address
            // and key cells are filled by calling GenerateMACAddress and GenerateKey each time the
            // defaults load.
            if (Global.ConfigBuffer[3] == EXP4BIIP || Global.ConfigBuffer[3] == EXP4UIIP || Global.ConfigBuffer[3] == EXP4RIIP
               ||Global.ConfigBuffer[3] == EXP4BI1VOIP || Global.ConfigBuffer[3] == EXP4UI1VOIP || Global.ConfigBuffer[3] == EXP4ROIP)
            {
                TableConfig.Rows.Add(new string[4] { TableConfig.Rows.Count.ToString(), "NET - IP Address", "192.168.0.10", "" });
                TableConfig.Rows.Add(new string[4] { TableConfig.Rows.Count.ToString(), "NET - Subnet Mask", "255.255.255.0", "" });
                TableConfig.Rows.Add(new string[4] { TableConfig.Rows.Count.ToString(), "NET - Default Gateway", "192.168.0.1", "" });
                TableConfig.Rows.Add(new string[4] { TableConfig.Rows.Count.ToString(), "NET - MAC Address", GenerateMACAddress(), "" });
                TableConfig.Rows.Add(new string[4] { TableConfig.Rows.Count.ToString(), "NET - Secrect Key", GenerateKey(), "" });
            }
            // HTL uses fixed input-register labels instead of length_1. Eight INT16 status values
            // sit at 1 to 8, then three FLOAT32 readings at 9, 11 and 13, each float skipping one
            // address.
            if (Global.ConfigBuffer[3] == HTL)
            {
                tableModbus.Rows.Add((tableModbus.Rows.Count + 1).ToString(), "Input Register - 1", "INT16", "Temperature High Status", "0", "");
                tableModbus.Rows.Add((tableModbus.Rows.Count + 1).ToString(), "Input Register - 2", "INT16", "Temperature Low Status", "0", "");
                tableModbus.Rows.Add((tableModbus.Rows.Count + 1).ToString(), "Input Register - 3", "INT16", "Humidity High Status", "0", "");
                tableModbus.Rows.Add((tableModbus.Rows.Count + 1).ToString(), "Input Register - 4", "INT16", "Humidity Low Status", "0", "");

                tableModbus.Rows.Add((tableModbus.Rows.Count + 1).ToString(), "Input Register - 5", "INT16", "UI High Status", "0", "");
                tableModbus.Rows.Add((tableModbus.Rows.Count + 1).ToString(), "Input Register - 6", "INT16", "UI Low Status", "0", "");

                tableModbus.Rows.Add((tableModbus.Rows.Count + 1).ToString(), "Input Register - 7", "INT16", "Global Alarm", "0", "");
                tableModbus.Rows.Add((tableModbus.Rows.Count + 1).ToString(), "Input Register - 8", "INT16", "Buzzer Status", "0", "");
                tableModbus.Rows.Add((tableModbus.Rows.Count + 1).ToString(), "Input Register - 9", "FLOAT32", "Temperature", "0", "");
                tableModbus.Rows.Add((tableModbus.Rows.Count + 1).ToString(), "Input Register - 11", "FLOAT32", "Humidity", "0", "");
                tableModbus.Rows.Add((tableModbus.Rows.Count + 1).ToString(), "Input Register - 13", "FLOAT32", "Univeral Input", "0", "");


                // The eight status values become BACnet BI 1 to 8, in the same order as their
                // Modbus rows.
                TableBacnet.Rows.Add((TableBacnet.Rows.Count + 1).ToString(), "BI - 1", "Temperature High Status", "0", "");
                TableBacnet.Rows.Add((TableBacnet.Rows.Count + 1).ToString(), "BI - 2", "Temperature Low Status", "0", "");
                TableBacnet.Rows.Add((TableBacnet.Rows.Count + 1).ToString(), "BI - 3", "Humidity High Status", "0", "");
                TableBacnet.Rows.Add((TableBacnet.Rows.Count + 1).ToString(), "BI - 4", "Humidity Low Status", "0", "");
                TableBacnet.Rows.Add((TableBacnet.Rows.Count + 1).ToString(), "BI - 5", "UI High Status", "0", "");
                TableBacnet.Rows.Add((TableBacnet.Rows.Count + 1).ToString(), "BI - 6", "UI Low Status", "0", "");
                TableBacnet.Rows.Add((TableBacnet.Rows.Count + 1).ToString(), "BI - 7", "Global Alarm", "0", "");
                TableBacnet.Rows.Add((TableBacnet.Rows.Count + 1).ToString(), "BI - 8", "Buzzer Status", "0", "");


                // The three analog BACnet objects take their descriptions from tableModbus rows 8,
                // 9 and 10, which are the Temperature, Humidity and Univeral Input rows. This
                // holds only while HTL's rows start at row 0 of the grid.
                for (int i = 0; i < 3; i++)
                {
                    TableBacnet.Rows.Add((TableBacnet.Rows.Count + 1).ToString(), "AI - " + (i + 1).ToString(), tableModbus.Rows[i + 8].Cells[3].Value.ToString(), "");
                    for (int j = 0; j < Global.Config_AI.Length / 4; j++)
                    {
                        string[] row = new string[] { TableConfig.Rows.Count.ToString(), "AI" + (i + 1).ToString() + " - " + Global.Config_HTLAI[j, 1], Global.Config_HTLAI[j, 2], Global.Config_HTLAI[j, 3] };
                        TableConfig.Rows.Add(row);
                        index_1 = index_1 + 1;
                    }
                }

                // Each of the eight status inputs gets exactly the first four Config_BI rows,
                // written out rather than looped. The fourth row's hint is replaced with 1 =
                // Disable Alarm, and Config_BI needs at least four rows.
                for (int i = 0; i < 8; i++)
                {
                    TableConfig.Rows.Add(new string[4] { TableConfig.Rows.Count.ToString(), "BI" + (i + 1).ToString() + " - " + Global.Config_BI[0, 1], Global.Config_BI[0, 2], Global.Config_BI[0, 3] });
                    TableConfig.Rows.Add(new string[4] { TableConfig.Rows.Count.ToString(), "BI" + (i + 1).ToString() + " - " + Global.Config_BI[1, 1], Global.Config_BI[1, 2], Global.Config_BI[1, 3] });
                    TableConfig.Rows.Add(new string[4] { TableConfig.Rows.Count.ToString(), "BI" + (i + 1).ToString() + " - " + Global.Config_BI[2, 1], Global.Config_BI[2, 2], Global.Config_BI[2, 3] });
                    TableConfig.Rows.Add(new string[4] { TableConfig.Rows.Count.ToString(), "BI" + (i + 1).ToString() + " - " + Global.Config_BI[3, 1], Global.Config_BI[3, 2], "1 = Disable Alarm" });
                    index_1 = index_1 + 4;
                }
                // Adds the universal-input scaling defaults once, after the BI settings: minimum
                // and maximum input of 4 and 20, and minimum and maximum sensor range of 0 and
                // 249.
                TableConfig.Rows.Add(new string[4] { TableConfig.Rows.Count.ToString(), "UI1 - Min Input", "4", "" });
                TableConfig.Rows.Add(new string[4] { TableConfig.Rows.Count.ToString(), "UI1 - Max Input", "20", "" });
                TableConfig.Rows.Add(new string[4] { TableConfig.Rows.Count.ToString(), "UI1 - Min Sensor Range", "0", "" });
                TableConfig.Rows.Add(new string[4] { TableConfig.Rows.Count.ToString(), "UI1 - Max Sensor Range", "249", "" });
            }
            // EXP21P and EXP37P label their registers from the loop index and analog_register
            // rather than from length_1 and length_2. Their addresses therefore start at 1 in both
            // spaces, whatever earlier blocks did.
            if (Global.ConfigBuffer[3] == EXP21P || Global.ConfigBuffer[3] == EXP37P)
            {
                // analog_register is one past the binary register count. Eight binary registers
                // put the analog block at 9, and EXP37P's sixteen put it at 17.
                var output_number = 8;var analog_register =9;
                if (Global.ConfigBuffer[3] == EXP37P) {output_number = 16;analog_register =17;}
                // The three AI templates are added before any BI template. In the configuration
                // grid the analog settings therefore come first, even though the Modbus and BACnet
                // grids list the binary inputs first.
                for (uint it = 0; it < 3; it++)
                {
                    for (int j = 0; j < Global.Config_AI.Length / 4; j++)
                    {
                        TableConfig.Rows.Add(new string[4] { TableConfig.Rows.Count.ToString(), "AI" + (it + 1).ToString()+ " - " + Global.Config_AI[j, 1], Global.Config_AI[j, 2], Global.Config_AI[j, 3] });
                        index_1 = index_1 + 1;
                    }
                }
                for (int i = 0; i < output_number; i++)
                {
                    tableModbus.Rows.Add((tableModbus.Rows.Count + 1).ToString(), "Input Register - " + (i+1).ToString(), "INT16", "Dry Contact Input " + (i+1).ToString(), "0", "");

                    TableBacnet.Rows.Add((TableBacnet.Rows.Count + 1).ToString(), "BI - " + (i+1).ToString(), "Dry Contact Input " + (i+1).ToString(), "0", "");

                    for (int j = 0; j < Global.Config_BI.Length / 4; j++)
                    {
                        TableConfig.Rows.Add(new string[4] { TableConfig.Rows.Count.ToString(), "BI" + (i+1).ToString() + " - " + Global.Config_BI[j, 1], Global.Config_BI[j, 2], Global.Config_BI[j, 3] });//Global.Config_BI
                        index_1 = index_1 + 1;
                    }
                }
                // The three FLOAT32 analog inputs sit two addresses apart: 9, 11 and 13 for
                // EXP21P, or 17, 19 and 21 for EXP37P.
                tableModbus.Rows.Add((tableModbus.Rows.Count + 1).ToString(), "Input Register - " + analog_register.ToString(), "FLOAT32", "Analog - Resistor Input", "0", "");
                tableModbus.Rows.Add((tableModbus.Rows.Count + 1).ToString(), "Input Register - " + (analog_register+2).ToString(), "FLOAT32", "Analog - Current Input", "0", "");
                tableModbus.Rows.Add((tableModbus.Rows.Count + 1).ToString(), "Input Register - " + (analog_register+4).ToString(), "FLOAT32", "Analog - Voltage Input", "0", "");
                TableBacnet.Rows.Add((TableBacnet.Rows.Count + 1).ToString(), "AI - 1", "Resistor Input", "0", "");
                TableBacnet.Rows.Add((TableBacnet.Rows.Count + 1).ToString(), "AI - 2", "Current Input", "0", "");
                TableBacnet.Rows.Add((TableBacnet.Rows.Count + 1).ToString(), "AI - 3", "Voltage Input", "0", "");

                // The two AO configuration templates are likewise added ahead of the BO templates.
                for (int it = 0; it < 2; it++)
                {
                    for (int j = 0; j < Global.Config_AO.Length / 4; j++)
                    {
                        TableConfig.Rows.Add(new string[4] { TableConfig.Rows.Count.ToString(), "AO"+ (it+1).ToString() + " - " + Global.Config_AO[j, 1], Global.Config_AO[j, 2], Global.Config_AO[j, 3] });
                        index_1 = index_1 + 1;
                    }
                }
                // Binary outputs mirror the inputs: holding registers 1 to output_number, each
                // with one BACnet BO and one copy of Config_BO.
                for (int i = 0; i < output_number; i++)
                {
                    tableModbus.Rows.Add((tableModbus.Rows.Count + 1).ToString(), "Holding Register - " + (i+1).ToString(), "INT16", "Binary Output " + (i+1).ToString(), "0", "");

                    TableBacnet.Rows.Add((TableBacnet.Rows.Count + 1).ToString(), "BO - " + (i+1).ToString(), "Binary Output " + (i+1).ToString(), "0", "");

                    for (int j = 0; j < Global.Config_BO.Length / 4; j++)
                    {
                        TableConfig.Rows.Add(new string[4] { TableConfig.Rows.Count.ToString(), "BO" + (i+1).ToString() + " - " + Global.Config_BO[j, 1], Global.Config_BO[j, 2], Global.Config_BO[j, 3] });
                        index_1 = index_1 + 1;
                    }
                }
                // The two FLOAT32 analog outputs reuse analog_register in the holding space,
                // landing at 9 and 11 for EXP21P or 17 and 19 for EXP37P.
                tableModbus.Rows.Add((tableModbus.Rows.Count + 1).ToString(), "Holding Register - " + (analog_register).ToString(), "FLOAT32", "Analog Output 1", "0", "");
                tableModbus.Rows.Add((tableModbus.Rows.Count + 1).ToString(), "Holding Register - " + (analog_register+2).ToString(), "FLOAT32", "Analog Output 2", "0", "");
                TableBacnet.Rows.Add((TableBacnet.Rows.Count + 1).ToString(), "AO - 1", "Analog Output 1", "0", "");
                TableBacnet.Rows.Add((TableBacnet.Rows.Count + 1).ToString(), "AO - 2", "Analog Output 2", "0", "");
            }
        }
    }
}
