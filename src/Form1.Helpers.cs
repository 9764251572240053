/*
 * Helpers for Form1 that move text into and out of fixed-width fields of the shared
 * Global.ConfigBuffer, and that build random values and check input. String2Buffer and
 * Buffer2String are a pair: one writes zero-padded UTF-8 and the other reads it back up to the
 * first zero. GenerateKey draws characters from a cryptographic random source, while
 * GenerateMACAddress uses System.Random and the setBit/unsetBit helpers to fix the top bits of its
 * first octet.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Security.Cryptography;


namespace LantaVo
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Fills exactly len bytes starting at index: extra input bytes are dropped and a short
        /// input is zero-padded, so "ab" with len 4 writes 61 62 00 00 and leaves nothing beyond
        /// the field.
        /// </summary>
        private void String2Buffer(string inputStr, int index, int len)
        {
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(inputStr);

            for (int i = 0; i < len; i++)
            {
                if (i < bytes.Length)
                {
                    Global.ConfigBuffer[index + i] = bytes[i];
                }
                else
                {
                    Global.ConfigBuffer[index + i] = 0;
                }
            }
        }


        private string Buffer2String(int index, int len)
        {
            // The array is one byte longer than the field, so the decoded text always ends in a
            // zero even when the field is full.
            byte[] bytes = new byte[len + 1];

            for (int i = 0; i < len; i++)
            {
                bytes[i] = Global.ConfigBuffer[index + i];
            }

            var strResult = System.Text.Encoding.UTF8.GetString(bytes);
            // Keeps only the text before the first zero, which drops the padding written by
            // String2Buffer.
            return strResult.Split('\0')[0];
        }


        private string GenerateKey()
        {
            string strTmp = "";

            string strChar = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";

            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
            {
                byte[] rnd = new byte[4];

                // Builds a 17-character key, one character per fresh 4-byte random value.
                for (int i = 0; i < 17; i++)
                {
                    rng.GetBytes(rnd);
                    // The 32-bit value is reduced modulo 62; for example 100 % 62 = 38 selects
                    // 'm'.
                    int index = (int)(BitConverter.ToUInt32(rnd, 0) % (uint)strChar.Length);

                    strTmp = strTmp + strChar[index];
                }
            }
        
            return strTmp;
        }

        // BitNumber = (min)0 - (max)7
        private static Byte setBit(Byte b, int BitNumber)
        {
            // Only bit numbers 0 to 7 are accepted; anything else throws instead of shifting
            // outside a byte.
            if (BitNumber < 8 && BitNumber > -1)
            {
                return (Byte)(b | (1 << BitNumber));
            }
            else
            {
                throw new System.InvalidOperationException("BitNumber " + BitNumber.ToString() +
                                   " (BitNumber = (min)0 - (max)7)");
            }
        }
        private static Byte unsetBit(Byte b, int BitNumber)
        {
            if (BitNumber < 8 && BitNumber > -1)
            {
                return (Byte)(b & ~(1 << BitNumber));
            }
            else
            {
                throw new System.InvalidOperationException("BitNumber " + BitNumber.ToString() +
                                   " (BitNumber = (min)0 - (max)7)");
            }
        }

        public static string GenerateMACAddress()
        {
            //Create a new StringBuilder to store our resulting MAC Adress.
            StringBuilder sbMACAdress = new StringBuilder();
            //Create a new random instance for generating random bytes.
            Random random = new Random();


            for (int i = 0; i < 6; i++)
            {
                int p = random.Next(0, 256);
                Byte b = Convert.ToByte(p);
                

                // The first octet gets bit 6 set and bit 7 cleared, which puts it in the range
                // 0x40 to 0x7F.
                if (i == 0)
                {
                    b = setBit(b, 6);
                    b = unsetBit(b, 7);
                }

                // A colon follows every octet except the last, giving the form XX:XX:XX:XX:XX:XX.
                if (i < 5)
                {
                    sbMACAdress.Append(b.ToString("X2") + ":");
                }
                else
                {
                    sbMACAdress.Append(b.ToString("X2"));
                }
            }

             
            return sbMACAdress.ToString().ToUpper();

        }

        public static bool CheckIPValid(string strIP)
        {
            
   
            IPAddress tmpIP = null;
            if (String.IsNullOrEmpty(strIP))
            {
                return false;
       
            }
            else
            {
                // TryParse alone also accepts IPv6 text and shortened forms such as "10.1", so the
                // string must also split into exactly four dot-separated parts.
                return IPAddress.TryParse(strIP, out tmpIP) && strIP.Split('.').Length == 4;
            }
   
        }
    }

}
