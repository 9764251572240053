/*
 * Lets a WinForms window drive a device over a serial port. A background worker handles at most
 * one job per pass, picking the first Need2 flag that is set in this order: firmware upgrade,
 * config download, config upload, register read. The transfers send a command string carrying the
 * device address, wait for a handshake, then exchange XMODEM-style blocks; the register read sends
 * one 8-byte request. Button and timer handlers set a Need2 flag and call open_connection. The
 * worker clears that flag and sets a Complete flag, and timer1_Tick later reacts to it on the UI
 * thread. Status text and progress pass through Global.GlobalStatus and Global.Progress, which
 * timer500ms copies onto the form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO.Ports;
using System.IO;
using System.Threading;


namespace LantaVo
{
    public partial class Form1 : Form
    {
        #region form_load_close
        /************************** Event Handles **********************/
        private void timer1_Tick(object sender, EventArgs e)
        {
            // The port list is refreshed only while the port is closed, so the combo box does not
            // change under an open connection.
            if (!serialPort1.IsOpen)
            {
                ports = SerialPort.GetPortNames();
                // The list is rebuilt only when the count differs. For example, with 2 items
                // listed and 3 names found, it is cleared and all 3 are added again. A port
                // swapped for another keeps the same count and is not picked up.
                if ((CbComport.Items.Count) != (ports.Count() ) )
                {
                    CbComport.Items.Clear();

                    foreach (string port in ports)
                    {
                        CbComport.Items.Add(port);
                    }
                }
            }

            // The worker sets this flag off the UI thread; it is consumed here, where
            // parse_config_to_data may update controls. Clearing it matters because DoWork returns
            // early while any Complete flag is set.
            if (Global.UploadConfigComplete)
            {
                parse_config_to_data();
                Global.UploadConfigComplete = false;
                close_connection();
                Global.Progress = 0;
                BtUpload.Text = "Upload from device";
                LbStatus.Text = CbModel.SelectedItem.ToString() + " - Upload from device is complete.";
            }


            // A successful download has already cleared Need2DownloadConfig in the worker. This
            // step only closes the port, resets progress and restores the button text.
            if (Global.DownloadConfigComplete)
            {
                Global.DownloadConfigComplete = false;
                close_connection();
                Global.Progress = 0;
                BtDownload.Text = "Download to device";
                LbStatus.Text = CbModel.SelectedItem.ToString() + " - Download to device is complete.";
            }

            // Same completion step as above for the firmware branch. Without it, the worker stays
            // idle, because a set Complete flag makes DoWork return at once.
            if (Global.UpgradeFirmwareComplete)
            {
                Global.UpgradeFirmwareComplete = false;
                close_connection();
                Global.Progress = 0;
                BtUpdate.Text = "Upgrade";
                LbStatus.Text = CbModel.SelectedItem.ToString() + " - Firmware upgrade is complete.";
            }

            // =========>> Auto read ==================
            if (!Global.Need2DownloadConfig && !Global.Need2UpgradeFirmware && !Global.Need2UploadConfig && !Global.Need2WriteModbus)
            {
                // Auto-read is considered only when no other job is pending and the first or
                // second tab is showing.
                if (SystemTap.SelectedIndex == 0 || SystemTap.SelectedIndex == 1)
                {
                    // While ReadModbusComplete is still true, the last result has not been copied
                    // to the table yet, so no new read is queued.
                    if (CheckAutoRead.CheckState == CheckState.Checked && !Global.ReadModbusComplete)
                    {
                        // Reads row 2 and row 3 of the value column, so these cells must hold
                        // values and the row order must stay fixed. When row 3 shows "N/A", a
                        // config upload is queued instead of a register read.
                        if (TableConfig.Rows[2].Cells[2].Value.ToString() == "Modbus")
                        {
                            if (TableConfig.Rows[3].Cells[2].Value.ToString() == "N/A")
                            {
                                Global.Need2UploadConfig = true;
                            }
                            else
                            {
                                Global.Need2ReadModbus = true;
                            }
                            // open_connection is called on every tick that queues a job. The
                            // worker picks up the flag on a later pass.
                            open_connection();
                        }
                    }
                }
            }



            // Copies the read result into the table on the UI thread, then clears the flag so the
            // next auto-read can be queued.
            if (Global.ReadModbusComplete)
            {
                update_point_read_to_table();
                Global.ReadModbusComplete = false;
            }

            // The worker is restarted on every tick once it is idle. DoWork returns at once when
            // the port is closed, so this acts as a poll.
            if (!backgroundWorker1.IsBusy)
            {
                backgroundWorker1.RunWorkerAsync();
            }
            // =========<< End of Auto read
        }

        /// <summary>
        /// The worker only appends to GlobalStatus; this tick moves the pending text into the text
        /// box and empties it. Progress is always computed as block_index*100/max_block, which
        /// stays within 0–100 for the progress bar.
        /// </summary>
        private void timer500ms_Tick(object sender, EventArgs e)//update progress bar and GUI status
        {
            if (Global.GlobalStatus != "")
            {
                TbStatus.AppendText(Global.GlobalStatus);
                Global.GlobalStatus = "";
            }
            progressBar1.Value = Global.Progress;
        }

        /// <summary>
        /// Runs one job per pass; the job is chosen by the first Need2 flag that is set. Each
        /// failure path writes a status line, calls close_connection and returns. Success clears
        /// the Need2 flag and sets the matching Complete flag for timer1_Tick to finish on the UI
        /// thread. Exceptions not caught inside a branch reach the outer catch.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)//send data to device
        {
            // Clearing both buffers each pass stops bytes from an earlier reply from being taken
            // as part of this reply.
            Array.Clear(Global.WriteBuffer, 0, Global.WriteBuffer.Length);
            Array.Clear(Global.ReadBuffer, 0, Global.ReadBuffer.Length);

            try
            {
                if (!serialPort1.IsOpen)
                {
                    return;
                }
                // Waits until timer1_Tick has consumed a completion, so no new exchange starts on
                // a port that is about to be closed.
                if ((Global.DownloadConfigComplete) || (Global.UploadConfigComplete) || (Global.UpgradeFirmwareComplete))
                {
                    return;
                }
                // Dropping leftover bytes means later ReadExisting calls see only the device's
                // reply to this pass.
                serialPort1.DiscardInBuffer();
                serialPort1.DiscardOutBuffer();
                Global.GlobalStatus = "";

                //update fw
                // ======================= Update Firmware ==============
                if ((Global.Need2UpgradeFirmware == true) && (serialPort1.IsOpen == true))
                {
                    try
                    {
                        byte[] HexFileBuffer = File.ReadAllBytes(TbSourceFile.Text);
                        // Pads the image to a whole number of blocks. For example, if BUFFER_SIZE
                        // were 128 and the file 300 bytes, 300 % 128 = 44, so the buffer grows to
                        // 300 + 84 = 384 bytes.
                        if ((HexFileBuffer.Length % BUFFER_SIZE) > 0)
                        {
                            Array.Resize<byte>(ref save_buffer, HexFileBuffer.Length + (BUFFER_SIZE - (HexFileBuffer.Length % BUFFER_SIZE)));
                        }
                        else
                        {
                            Array.Resize<byte>(ref save_buffer, HexFileBuffer.Length);
                        }
                        // Copies the file bytes and fills the padding with 0xFF.
                        for (int SaveIndex = 0; SaveIndex < save_buffer.Length; SaveIndex++)
                        {
                            if (SaveIndex < HexFileBuffer.Length)
                            {
                                save_buffer[SaveIndex] = HexFileBuffer[SaveIndex];
                            }
                            else
                            {
                                save_buffer[SaveIndex] = 0xFF;
                            }
                        }

                        DateTime lw = File.GetLastWriteTime(TbSourceFile.Text);
                        Global.GlobalStatus += "Open file " + TbSourceFile.Text + "\r\n";
                        Global.GlobalStatus += "File length: " + save_buffer.Length + " Date: " + lw.ToString("MMMM dd, yyyy") + " Time:" + lw.ToShortTimeString() + "\r\n";
                        // With the 384-byte example, 384 / 128 gives 3 blocks.
                        if ((save_buffer.Length % BUFFER_SIZE) == 0)
                        {
                            max_block = save_buffer.Length / BUFFER_SIZE;
                        }
                        else
                        {
                            max_block = (save_buffer.Length / BUFFER_SIZE) + 1;
                        }

                        string cmd = "";
                        string ack = "";
                        int i_check = 0;

                        //send request
                        Global.GlobalStatus += "Request boot.\r\n";
                        // The boot request is a fixed command string plus one character whose code
                        // is the address typed in TbAddress; for example, address 5 appends char
                        // 5. Non-numeric text makes int.Parse throw, and the outer catch reports a
                        // connection failure.
                        cmd = "be4e4734d2";
                        cmd += (char)int.Parse(this.TbAddress.Text);
                        serialPort1.Write(cmd);
                        // Whatever the device answers to the request within one second is read and
                        // discarded.
                        Thread.Sleep(1000);
                        serialPort1.ReadExisting();
                        Global.Progress = 0;

                        //send handshake
                        Global.GlobalStatus += "Connecting to device... \r\n";
                        // Only the last character received within one second is checked. In
                        // XMODEM-CRC, a receiver sends 'C' to ask for CRC-mode blocks.
                        serialPort1.Write("EVLALIO");
                        Thread.Sleep(1000);
                        ack = serialPort1.ReadExisting();

                        // There are three outcomes. A final 'C' sets i_check and continues. Any
                        // other final character fails at once. An empty reply leaves i_check at 0
                        // and ends with the timeout message below.
                        if (ack.Length > 0)
                        {
                            if (ack[ack.Length - 1] == 'C')
                            {
                                Global.GlobalStatus += "Connect success \r\n";
                                i_check = 1;
                            }
                            else
                            {
                                Global.GlobalStatus += "Fail to connect device " + ack[ack.Length - 1] + "\r\n";
                                close_connection();
                                return;
                            }
                        }

                        if (i_check != 1)
                        {
                            Global.GlobalStatus += "Connetion time out \r\n";
                            close_connection();
                            return;
                        }

                        // start send file 
                        Global.GlobalStatus += "Begin send hex file \r\n";
                        // block_index, max_block and package_number are fields shared with the
                        // other branches, so each branch resets them. package_number is a byte, so
                        // after 255 it wraps to 0.
                        block_index = 0;
                        int retry = 0;
                        int time_out = 0;
                        package_number = 1;

                        while (block_index < max_block)
                        {
                            List<byte> send_buffer = new List<byte>();
                            // Frame layout: SOH, the block number, 255 minus the number,
                            // BUFFER_SIZE data bytes, then the CRC high byte first and low byte
                            // second. Block 1, for example, is sent as 0x01, 0xFE.
                            send_buffer.Add(XMODEM_SOH);// bootsignature

                            //package number
                            send_buffer.Add(package_number);
                            send_buffer.Add((byte)(255 - package_number));

                            // data block
                            List<byte> checksum_buffer = new List<byte>();

                            for (int i = 0; i < BUFFER_SIZE; i++)
                            {
                                // Data for block n starts at n*BUFFER_SIZE in the padded buffer,
                                // so the padding keeps the last block in range.
                                send_buffer.Add(save_buffer[block_index * BUFFER_SIZE + i]);
                                checksum_buffer.Add(save_buffer[block_index * BUFFER_SIZE + i]);
                            }

                            send_buffer.Add(Convert.ToByte((XMODEM_CRC(checksum_buffer.ToArray(), BUFFER_SIZE) & 0xFF00) >> 8));
                            send_buffer.Add(Convert.ToByte(XMODEM_CRC(checksum_buffer.ToArray(), BUFFER_SIZE) & 0xFF));
                            serialPort1.Write(send_buffer.ToArray(), 0, send_buffer.Count);

                            // Waits up to ten 100 ms polls and judges the last character received.
                            // ACK advances to the next block and resets retry. NAK leaves
                            // block_index unchanged, so the same block is resent, up to 10 times.
                            // Any other character aborts the upgrade.
                            time_out = 0;
                            for (int i = 0; i < 10; i++)
                            {
                                Thread.Sleep(100);
                                time_out++;
                                ack = serialPort1.ReadExisting();
                                if (ack.Length > 0)
                                {
                                    if ((byte)ack[ack.Length - 1] == XMODEM_ACK)
                                    {
                                        Global.GlobalStatus += ".";
                                        package_number++;
                                        block_index++;
                                        retry = 0;
                                        break;
                                    }
                                    else
                                        if ((byte)ack[ack.Length - 1] == XMODEM_NAK)
                                        {

                                            Global.GlobalStatus += package_number.ToString() + " N";
                                            retry++;
                                            if (retry <= 10)
                                            {
                                                break;
                                            }
                                            else
                                            {
                                                Global.GlobalStatus += "Retry too much! Fail to send.\r\n";
                                                Global.Need2UpgradeFirmware = false;
                                                close_connection();
                                                return;
                                            }
                                        }
                                        else
                                        {
                                            Global.GlobalStatus += "\r\n Error" + ack[ack.Length - 1] + "\r\n";
                                            Global.Need2UpgradeFirmware = false;
                                            close_connection();
                                            return;
                                        }
                                }

                            }
                            // A wait that reached the ninth or tenth poll adds to retry. Once
                            // retry exceeds 10, the upgrade stops and the connection is closed.
                            if (time_out >= 9)
                            {
                                retry++;
                                Global.GlobalStatus += "Time oout " + retry + "\r\n";
                                if (retry > 10)
                                {
                                    Global.GlobalStatus += "Retry too much! Fail to send.\r\n";
                                    Global.Need2UpgradeFirmware = false;
                                    close_connection();
                                    return;
                                }
                            }
                            // For example, 2 of 3 blocks acknowledged gives 200 / 3 = 66 percent.
                            Global.Progress = (block_index * 100) / max_block;
                        }
                        // EOT ends the transfer. The last character received within 500 ms decides
                        // success.
                        WriteByte(XMODEM_EOT);
                        Thread.Sleep(500);
                        ack = serialPort1.ReadExisting();

                        if (ack.Length > 0)
                        {
                            if ((byte)ack[ack.Length - 1] == XMODEM_ACK)
                            {
                                Global.GlobalStatus += "\r\n Send file completed!";
                            }
                            else
                                if ((byte)ack[ack.Length - 1] == XMODEM_NAK)
                                {
                                    Global.GlobalStatus += " Please recheck Firmware - Wrong complete byte receive!";
                                }
                                else
                                {
                                    Global.GlobalStatus += "\r\n Time out EOT" + ack[ack.Length - 1] + "\r\n";
                                    close_connection();
                                }
                        }
                        // Need2UpgradeFirmware is cleared on every path that reaches here. The
                        // upgrade counts as complete only when the EOT reply ends in ACK; any
                        // other result closes the port here instead of in timer1_Tick.
                        Global.Need2UpgradeFirmware = false;
                        Global.UpgradeFirmwareComplete = (ack.Length > 0) && ((byte)ack[ack.Length - 1] == XMODEM_ACK);
                        if (!Global.UpgradeFirmwareComplete)
                        {
                            close_connection();
                        }

                    }
                    catch (IOException exp)
                    {
                        close_connection();
                        MessageBox.Show(exp.ToString());
                    }
                }
                else if ((Global.Need2DownloadConfig == true) && (serialPort1.IsOpen == true))
                {
                    // Sends the settings in Global.ConfigBuffer with the same request, handshake
                    // and block framing, but with its own command string and 5 retries.
                    string cmd = "";
                    string ack = "";
                    int i_check = 0;
                    // ======================= Download config setting==============
                    //send request
                    Global.GlobalStatus += "Request update config for device \r\n";
                    cmd = "2df86b44bd" + (char)int.Parse(this.TbAddress.Text);
                    serialPort1.Write(cmd);
                    Thread.Sleep(1000);
                    serialPort1.ReadExisting();
                    Global.Progress = 0;

                    //send handshake
                    Global.GlobalStatus += "Connecting to device... \r\n";
                    serialPort1.Write("EVLALIO");
                    Thread.Sleep(1000);
                    ack = serialPort1.ReadExisting();
                    if (ack.Length > 0)
                    {
                        if (ack[ack.Length - 1] == 'C')
                        {
                            Global.GlobalStatus += "Connect success \r\n";
                            i_check = 1;
                        }
                        else
                        {
                            Global.GlobalStatus += "Fail to connect device " + ((byte)ack[ack.Length - 1]) + "\r\n";
                            close_connection();
                            return;
                        }
                    }

                    if (i_check != 1)
                    {
                        Global.GlobalStatus += "Connetion time out \r\n";
                        close_connection();
                        return;
                    }

                    // start send file 
                    Global.GlobalStatus += "Begin send config file \r\n";
                    block_index = 0;
                    // The config is always sent as exactly 4 blocks, so ConfigBuffer must hold at
                    // least 4*BUFFER_SIZE bytes. A shorter buffer, for example one loaded from a
                    // small file, throws, and the outer catch handles it.
                    max_block = 4;
                    int retry = 0;
                    package_number = 1;
                    while (block_index < max_block)
                    {
                        List<byte> send_buffer = new List<byte>();
                        send_buffer.Add(XMODEM_SOH);// bootsignature

                        //package number
                        send_buffer.Add(package_number);
                        send_buffer.Add((byte)(255 - package_number));

                        // data block
                        List<byte> checksum_buffer = new List<byte>();

                        for (int i = 0; i < BUFFER_SIZE; i++)
                        {
                            send_buffer.Add(Global.ConfigBuffer[block_index * BUFFER_SIZE + i]);
                            checksum_buffer.Add(Global.ConfigBuffer[block_index * BUFFER_SIZE + i]);
                        }

                        send_buffer.Add(Convert.ToByte((XMODEM_CRC(checksum_buffer.ToArray(), BUFFER_SIZE) & 0xFF00) >> 8));
                        send_buffer.Add(Convert.ToByte(XMODEM_CRC(checksum_buffer.ToArray(), BUFFER_SIZE) & 0xFF));
                        serialPort1.Write(send_buffer.ToArray(), 0, send_buffer.Count);

                        // Each block gets up to ten 100 ms polls. ACK moves on and resets retry,
                        // NAK resends the same block, and any other character aborts.
                        for (int i = 0; i < 10; i++)
                        {
                            Thread.Sleep(100);
                            ack = serialPort1.ReadExisting();
                            if (ack.Length > 0)
                            {
                                if (ack[ack.Length - 1] == XMODEM_ACK)
                                {
                                    Global.GlobalStatus += ".";
                                    package_number++;
                                    block_index++;
                                    retry = 0;
                                    break;
                                }
                                else
                                    if (ack[ack.Length - 1] == XMODEM_NAK)
                                    {

                                        Global.GlobalStatus += package_number + " N";
                                        retry++;
                                        if (retry <= 5)
                                        {
                                            break;
                                        }
                                        else
                                        {
                                            Global.GlobalStatus += "Retry too much! Fail to send.\r\n";
                                            close_connection();
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        Global.GlobalStatus += "Error" + ((byte)ack[ack.Length - 1]) + "\r\n";
                                        close_connection();
                                        return;
                                    }
                            }
                            // Reaching the tenth poll without a decisive reply adds one retry. The
                            // limit check runs on every poll, and more than 5 retries end the
                            // download.
                            if (i == 9)
                            {
                                retry++;
                            }
                            if (retry > 5)
                            {
                                Global.GlobalStatus += "No reponse from device! \r\n";
                                close_connection();
                                return;
                            }
                        }
                        Global.Progress = (block_index * 100) / max_block;
                    }
                    WriteByte(XMODEM_EOT);
                    Thread.Sleep(500);
                    ack = serialPort1.ReadExisting();

                    if (ack.Length > 0)
                    {
                        // Unlike the firmware branch, this checks the first character of the EOT
                        // reply.
                        if (ack[0] == XMODEM_ACK)
                        {
                            Global.GlobalStatus += "Send file completed! \r\n";
                        }
                        else
                        {
                            Global.GlobalStatus += " Please recheck Firmware - Wrong complete byte receive! \r\n ";
                        }
                    }
                    Global.Need2DownloadConfig = false;
                    // Complete only when the EOT reply starts with ACK; otherwise the port is
                    // closed here.
                    Global.DownloadConfigComplete = (ack.Length > 0) && (ack[0] == XMODEM_ACK);
                    if (!Global.DownloadConfigComplete)
                    {
                        close_connection();
                    }

                }
                else
                    if ((Global.Need2UploadConfig == true) && (serialPort1.IsOpen == true))
                    {
                        // Reads the device's settings into Global.ConfigBuffer. The tool asks for
                        // each block by number and the device answers with a full frame.
                        string cmd = "";
                        string ack = "";
                        int i_check = 0;

                        //send request

                        Global.GlobalStatus += "Request load config for device. Device ID = " + this.TbAddress.Text + "\r\n";

                        cmd = "d51bc5452a";

                        cmd += (char)int.Parse(this.TbAddress.Text);

                        serialPort1.Write(cmd);
                        Thread.Sleep(1000);
                        serialPort1.ReadExisting();
                        Global.Progress = 0;

                        //send handshake
                        Global.GlobalStatus += "Connecting to device... \r\n";
                        serialPort1.Write("EVLALIO");
                        Thread.Sleep(1000);
                        ack = serialPort1.ReadExisting();
                        if (ack.Length > 0)
                        {
                            if (ack[ack.Length - 1] == 'C')
                            {
                                Global.GlobalStatus += "Connect success \r\n";
                                i_check = 1;
                            }
                            else
                            {
                                Global.GlobalStatus += "Fail to connect device " + ack[ack.Length - 1] + "\r\n";
                                close_connection();
                                return;
                            }
                        }
                        if (i_check != 1)
                        {
                            Global.GlobalStatus += "Connetion time out \r\n";
                            close_connection();
                            return;
                        }

                        // start send file 
                        Global.GlobalStatus += "Begin get config file \r\n";
                        block_index = 0;
                        max_block = 4;
                        package_number = 1;
                        int time_out = 0;
                        int got_block = 0;
                        // Runs while package_number is 1 to 4. Setting it to 255 on failure is
                        // what ends the loop early.
                        while (package_number < (max_block + 1))
                        {
                            List<byte> send_buffer = new List<byte>();
                            send_buffer.Add(XMODEM_SOH);// bootsignature

                            //package number
                            send_buffer.Add(package_number);
                            send_buffer.Add((byte)(255 - package_number));
                            // Only the 3-byte header is sent: SOH, the number and its complement,
                            // which asks for that block.
                            serialPort1.Write(send_buffer.ToArray(), 0, 3);

                            got_block = 0;

                            // Polls every 200 ms up to ten times until more than BUFFER_SIZE+2
                            // bytes are waiting, that is, the 3-byte header plus the data. Setting
                            // l to 10 ends the wait after this pass.
                            for (int l = 0; l < 10; l++)
                            {
                                Thread.Sleep(200);
                                if (serialPort1.BytesToRead > BUFFER_SIZE + 2)
                                {
                                    l = 10;
                                    Global.GlobalStatus += ".";
                                    // The header bytes are read in order, and && stops at the
                                    // first mismatch. Data for block n lands at (n-1)*BUFFER_SIZE;
                                    // block 2, for example, starts at offset BUFFER_SIZE.
                                    if ((serialPort1.ReadByte() == XMODEM_SOH) && (serialPort1.ReadByte() == package_number) && (serialPort1.ReadByte() == ((byte)(255 - package_number))))
                                    {
                                        got_block = 1;
                                        for (int i = 0; i < BUFFER_SIZE; i++)
                                        {
                                            Global.ConfigBuffer[(package_number - 1) * BUFFER_SIZE + i] = (byte)serialPort1.ReadByte();
                                        }
                                        // Drains whatever follows the data so the next request
                                        // starts with an empty input buffer.
                                        ack = serialPort1.ReadExisting();
                                        package_number++;
                                        block_index++;
                                    }
                                }

                            }
                            // time_out is not reset between blocks, so more than 3 missed blocks
                            // across the whole read ends it.
                            if (got_block == 0)
                            {
                                time_out++;
                                Global.GlobalStatus += "O";
                                if (time_out > 3)
                                {
                                    Global.GlobalStatus += "\r\nFail to read data";
                                    package_number = 255;
                                }
                            }

                            Global.Progress = (block_index * 100) / max_block;
                        }
                        Global.GlobalStatus += "\r\n";

                        WriteByte(XMODEM_EOT);
                        Thread.Sleep(500);
                        ack = serialPort1.ReadExisting();

                        if (ack.Length > 0)
                        {
                            if ((byte)ack[0] == XMODEM_ACK)
                            {
                                Global.GlobalStatus += "\r\n Read completed! \r\n";
                            }
                            else
                            {
                                Global.GlobalStatus += " Please recheck Config - Wrong complete byte receive!";
                            }
                        }
                        else
                        {
                            Global.GlobalStatus += "No Response! \r\n";
                        }

                        Global.Need2UploadConfig = false;
                        // Success needs all 4 blocks received and an EOT reply that starts with
                        // ACK.
                        Global.UploadConfigComplete = (block_index == max_block) && (ack.Length > 0) && ((byte)ack[0] == XMODEM_ACK);
                        if (!Global.UploadConfigComplete)
                        {
                            close_connection();
                        }
                    }
                    else
                        if ((Global.Need2ReadModbus == true) && (serialPort1.IsOpen == true))
                        {
                            //---Send command:
                            Global.WriteBuffer[0] = (byte)int.Parse(this.TbAddress.Text);
                            // Request frame: the address byte above, function code 20, start
                            // register as high then low byte, count 0/100, then the CRC of the
                            // first 6 bytes, low byte first then high byte, as Modbus RTU orders
                            // it.
                            Global.WriteBuffer[1] = 20;
                            int REG = 0;
                            // REG is 0, so both register bytes are 0. The same value offsets the
                            // copy into PointDataRead below.
                            Global.WriteBuffer[2] = (byte)(REG / 256);
                            Global.WriteBuffer[3] = (byte)(REG % 256);
                            Global.WriteBuffer[4] = 0;
                            Global.WriteBuffer[5] = 100;
                            Global.WriteBuffer[6] = Convert.ToByte(ModRTU_CRC(Global.WriteBuffer, 6) & 0xFF);
                            Global.WriteBuffer[7] = Convert.ToByte((ModRTU_CRC(Global.WriteBuffer, 6) & 0xFF00) >> 8);

                            try
                            {
                                serialPort1.DiscardInBuffer();
                                serialPort1.DiscardOutBuffer();
                                serialPort1.Write(Global.WriteBuffer, 0, 8);
                            }
                            catch
                            {//timeout
                                Global.GlobalStatus += "Send Modbus Command Time out \r\n";
                                Global.DisplayStatusOverview = "Read data time out";
                            }
                            // After 100 ms at least 5 bytes must be waiting. Otherwise the read is
                            // treated as a timeout and the port is closed.
                            Thread.Sleep(100);
                            if (serialPort1.BytesToRead >= 5)
                            {
                                try
                                {
                                    // Reads everything waiting in one call, so ReadBuffer must be
                                    // large enough for the whole reply.
                                    serialPort1.Read(Global.ReadBuffer, 0, serialPort1.BytesToRead);
                                }
                                catch
                                {//timeout
                                    Global.GlobalStatus += "Read Modbus Data Time out \r\n ";
                                    Global.DisplayStatusOverview = "Read data time out";
                                    close_connection();
                                    return;
                                }
                            }
                            else
                            {//timeout
                                Global.GlobalStatus += "Read Modbus Data Time out \r\n ";
                                Global.DisplayStatusOverview = "Read data time out";
                                close_connection();
                                return;
                            }

                            // ReadBuffer[2] is the reply's byte count. The CRC covers bytes 0 to
                            // count+2 and must match the low byte at count+3 and the high byte at
                            // count+4. With a count of 200, for example, the CRC runs over 203
                            // bytes and sits at indices 203 and 204.
                            if (Global.ReadBuffer[2] > 0)
                            {
                                if (Convert.ToByte(ModRTU_CRC(Global.ReadBuffer, Global.ReadBuffer[2] + 3) & 0xFF) == Global.ReadBuffer[Global.ReadBuffer[2] + 3] &&
                                        Convert.ToByte((ModRTU_CRC(Global.ReadBuffer, Global.ReadBuffer[2] + 3) & 0xFF00) >> 8) == Global.ReadBuffer[Global.ReadBuffer[2] + 4])
                                {
                                    for (int i = 0; i < Global.ReadBuffer[2]; i++)
                                    {
                                        Global.PointDataRead[i + REG] = Global.ReadBuffer[3 + i];
                                    }
                                    Global.ReadModbusComplete = true;
                                }
                                // With a non-zero count, the flag is cleared whether or not the
                                // CRC matched. With a count of 0, it stays set, so the read
                                // repeats on the next pass.
                                Global.Need2ReadModbus = false;
                            }
                        }
            }
            catch
            {//no device is connected to the system
                // Any exception not handled inside a branch, such as a bad address or an I/O error
                // during a config transfer, ends up here and closes the connection.
                Global.GlobalStatus += "\r\n Connection Fail. - Please Retry.....";
                close_connection();
            }

        }
        #endregion

        #region general

        private void saveFileDialog1_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {

        }

        private void openFileDialog1_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {

        }

        //GUI form loading, initial value
        private void Form1_Load(object sender, EventArgs e)
        {
            //find the available +port
            ports = SerialPort.GetPortNames();
            // Fills the shared ports field and the combo box once. timer1_Tick keeps the list
            // current later on.
            foreach (string port in ports)
            {
                CbComport.Items.Add(port);
            }
            //default value 
            if (CbComport.Items.Count > 0)
                CbComport.SelectedIndex = 0;
            CbBaudrate.SelectedIndex = 5;

            // Unsortable Table Columns
            foreach (DataGridViewColumn dgvc in TableConfig.Columns)
            {
                // Other handlers address rows by fixed index, such as rows 2 and 3 in timer1_Tick,
                // so sorting would point them at the wrong settings.
                dgvc.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            // Initial model list
            for (int i = 0; i < Model_Type.Length; i++)
            {
                CbModel.Items.Add(Model_Type[i]);
            }
            // Moving from no selection to index 0 raises CbModel_SelectedIndexChanged, which loads
            // the default data unless need_load_model is 1.
            CbModel.SelectedIndex = 0;
            // end for-loop

        }

        private void BtBrowseFile_Click(object sender, EventArgs e)
        {
            //Open file location
            openFileDialog1.Filter = "Firmware files (*.bin)|*.bin|Firmware files (*.signed)|*.signed";
            // FilterIndex is 1-based, so the *.signed filter is preselected.
            openFileDialog1.FilterIndex = 2;
            openFileDialog1.Multiselect = true;
            openFileDialog1.RestoreDirectory = true;

            if (openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Multiselect is on, but only FileName, the first selected file, is used.
                TbSourceFile.Text = openFileDialog1.FileName;
                System.IO.FileInfo FileObj = new System.IO.FileInfo(openFileDialog1.FileName);
                DateTime lw = File.GetLastWriteTime(openFileDialog1.FileName);
                // The "n0" format adds group separators; 12345 bytes, for example, shows as 12,345
                // in an English culture.
                LbFirmware.Text = "File length: " + FileObj.Length.ToString("n0") + " byte    Date: " + lw.ToString("MMMM dd, yyyy") + "    Time:" + lw.ToShortTimeString();

            }
        }


        private void BtUpdate_Click(object sender, EventArgs e)
        {
            // Nothing happens when the path does not point to an existing file. The worker reads
            // the file again when it runs.
            if (File.Exists(TbSourceFile.Text))
            {
                BtUpdate.Text = "Downloading...";
                LbStatus.Text = CbModel.SelectedItem.ToString() + " - Downloading ...";
                Global.Need2UpgradeFirmware = true;
                open_connection();
            }
        }

        private void BtUpload_Click(object sender, EventArgs e)
        {
            BtUpload.Text = "Uploading ...";
            LbStatus.Text = CbModel.SelectedItem.ToString() + " - Uploading ...";
            // The worker fills ConfigBuffer, and timer1_Tick then shows it through
            // parse_config_to_data.
            Global.Need2UploadConfig = true;
            open_connection();
        }

        private void BtDownload_Click(object sender, EventArgs e)
        {
            BtDownload.Text = "Downloading ...";
            LbStatus.Text = CbModel.SelectedItem.ToString() + " - Downloading ...";
            // The table is converted into ConfigBuffer before the flag is set, so the worker sends
            // the values shown on screen.
            parse_data_to_config();
            Global.Need2DownloadConfig = true;
            open_connection();
        }

        #endregion


        #region GUI_Menu_Items

        private void CbComport_Enter(object sender, EventArgs e)
        {

        }

        #endregion

        #region Model_setting

        private void CbModel_SelectedIndexChanged(object sender, EventArgs e)
        {
            // need_load_model set to 1 suppresses exactly one selection change, then the flag is
            // reset.
            if (need_load_model == 1)
            {
                need_load_model = 0;

                return;
            }

            // Byte 3 of the config holds the ID of the chosen model, mapped from the combo index
            // through ModelID_list.
            Global.ConfigBuffer[3] = (byte)index2ID(CbModel.SelectedIndex, ModelID_list);

            load_default_data();
        }

        #endregion

        #region Manage_Setting

        //save config to file
        private void BtSaveConfig_Click(object sender, EventArgs e)
        {
            // The table is converted first, so the saved file matches the screen. An existing path
            // is overwritten without a prompt.
            parse_data_to_config();
            if (!File.Exists(TbConfigFile.Text))
            {
                saveFileDialog1.FileName = "Config.eco";
                saveFileDialog1.Filter = "Config files (*.eco)|*.eco";

                DialogResult result = saveFileDialog1.ShowDialog();
                if (result == DialogResult.OK)
                {
                    TbConfigFile.Text = saveFileDialog1.FileName;
                    File.WriteAllBytes(saveFileDialog1.FileName, Global.ConfigBuffer);
                }
            }
            else
            {
                File.WriteAllBytes(TbConfigFile.Text, Global.ConfigBuffer);
            }
        }

        //load config from file
        private void BtLoadConfig_Click(object sender, EventArgs e)
        {
            // An existing path loads directly without a dialog. The buffer takes the file's
            // length, and the download branch later needs 4 full blocks from it.
            if (File.Exists(TbConfigFile.Text))
            {
                Global.ConfigBuffer = File.ReadAllBytes(TbConfigFile.Text);
            }
            else
            {
                openFileDialog1.Filter = "Config files (*.eco)|*.eco";
                openFileDialog1.Multiselect = false;
                openFileDialog1.RestoreDirectory = true;

                if (openFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    TbConfigFile.Text = openFileDialog1.FileName;
                    Global.ConfigBuffer = File.ReadAllBytes(openFileDialog1.FileName);
                }
            }
            // Runs even when the dialog is cancelled, which shows the current buffer again.
            parse_config_to_data();
        }

        private void btBrowseConfig_Click(object sender, EventArgs e)
        {
            openFileDialog1.Filter = "Config files (*.eco)|*.eco";
            openFileDialog1.Multiselect = false;
            openFileDialog1.RestoreDirectory = true;

            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                TbConfigFile.Text = openFileDialog1.FileName;
                // Loads the buffer but does not update the table; the table changes only through
                // parse_config_to_data.
                Global.ConfigBuffer = File.ReadAllBytes(openFileDialog1.FileName);
            }
        }
        #endregion

        #region Constructor_Datagridview_setting
        void TableConfig_ItemClicked(object sender, System.Windows.Forms.ToolStripItemClickedEventArgs e)
        {
            // Writes the chosen item's Name into the cell remembered by TableConfig_CellClick. The
            // row and column of -1 then mean no cell is pending.
            TableConfig.Rows[pointClickCell[0]].Cells[pointClickCell[1]].Value = e.ClickedItem.Name;
            pointClickCell[0] = -1; // reset to no point
            pointClickCell[1] = -1; // reset to no point
        }

        private void TableConfig_CellClick(System.Object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            // A new menu is built on each click. Disposal goes through BeginInvoke so it happens
            // after the Closed event has finished.
            ContextMenuStrip myMenuStrip = new ContextMenuStrip();
            //if we double click datagridview we need to redo EventHandler
            myMenuStrip.ItemClicked += new ToolStripItemClickedEventHandler(TableConfig_ItemClicked);
            myMenuStrip.Closed += (s, a) => BeginInvoke(new MethodInvoker(myMenuStrip.Dispose));
            myMenuStrip.Items.Clear();
            System.Drawing.Rectangle r;
            r = TableConfig.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, true);

            // Only the value column (2) opens a menu. The label in column 1 must contain a '-',
            // since parts[1] is read; the text after it, with its leading space, picks the list.
            if ((e.RowIndex >= 0) && (e.ColumnIndex == 2))
            {
                TableConfig.Rows[e.RowIndex].Cells[1].ReadOnly = true;
                string cell_value = TableConfig.Rows[e.RowIndex].Cells[1].Value.ToString();
                string[] parts = cell_value.Split('-');
                // A label whose suffix matches no case gives an empty menu, which is still shown.
                switch (parts[1])
                {
                    case " Protocol":
                        for (int i = 0; i < Protocol_Type.Length; i++)
                        {
                            myMenuStrip.Items.Add(Protocol_Type[i]).Name = Protocol_Type[i];
                        }
                        break;
                    case " Baud K":
                        for (int i = 0; i < BaudRate_Type.Length; i++)
                        {
                            myMenuStrip.Items.Add(BaudRate_Type[i]).Name = BaudRate_Type[i];
                        }
                        break;
                    case " Model":
                        for (int i = 0; i < Model_Type.Length; i++)
                        {
                            myMenuStrip.Items.Add(Model_Type[i]).Name = Model_Type[i];
                        }
                        break;
                    case " Input Type":
                        for (int i = 0; i < Input_Type.Length; i++)
                        {
                            myMenuStrip.Items.Add(Input_Type[i]).Name = Input_Type[i];
                        }
                        break;
                    case " Output Type":
                        for (int i = 0; i < Output_Type.Length; i++)
                        {
                            myMenuStrip.Items.Add(Output_Type[i]).Name = Output_Type[i];
                        }
                        break;
                    case " RS Unit":
                        for (int i = 0; i < RsUnit_Type.Length; i++)
                        {
                            myMenuStrip.Items.Add(RsUnit_Type[i]).Name = RsUnit_Type[i];
                        }
                        break;
                }
                pointClickCell[0] = e.RowIndex;
                pointClickCell[1] = e.ColumnIndex;

                // The menu opens offset 48 and 18 pixels from the clicked cell's top-left corner.
                myMenuStrip.Show(TableConfig, r.X + 48, r.Y + 18);
            }

        }

        #endregion

        #region test modbus
        private void tableModbus_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
        }

        private void tableModbus_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
        }
        #endregion

    }
}
