/*
 * Provides the block storage shared by encrypted recording files. Every value is turned into UTF-8
 * bytes, zero-padded to BufferOutSize, encrypted with OwnerId as the password and written as one
 * BufferInSize block at the current File position. Reads reverse this: they decrypt one block,
 * trim the zero padding and parse numbers and ticks from the text. Derived classes supply section
 * positions and the JSON text, which GetMessages and the channel-stream getters build on, and
 * MoveDown lets them open space inside the file.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using Eleven.Common;
using Newtonsoft.Json;

namespace Encryption
{
    public abstract class EncryptedFileBase
    {
        /// <summary>
        /// 16384 plain bytes encrypt to 16400, so every stored block takes BufferInSize bytes.
        /// </summary>
        protected static readonly int BufferInSize = BufferOutSize + CryptoProvider.Overflow;
        protected const int BufferOutSize = 16*1024;
        protected const string CheckWord = "Eleven11";
        protected FileStream File;
        protected string OwnerId;

        public string Name
        {
            // Returns the part of the path after the last slash or backslash, or an empty string
            // once Dispose has cleared File.
            get { return File != null ? File.Name.Substring(File.Name.LastIndexOfAny(new[] { '\\', '/' }) + 1) : string.Empty; }
        }

        #region Abstract part
        protected abstract string GetJsonMessages();
        protected abstract MemoryStream GetChannelStream(bool isOutboundChannel);
        protected abstract long GetInboundChannelPosition();
        protected abstract long GetOutboundChannelPosition();
        protected abstract long GetTextPosition();
        #endregion
        public void Dispose()
        {
            if (File == null) return;
            File.Dispose();
            // Clearing File makes a second Dispose do nothing.
            File = null;
        }

        public List<UserChatMessage> GetMessages()
        {
            try
            {
                // Any failure while reading or deserializing the text section yields null instead
                // of an exception.
                return JsonConvert.DeserializeObject<List<UserChatMessage>>(GetJsonMessages());
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Can not GetMessages: " + ex);
                return null;
            }
        }

        /// <summary>
        /// Shifts every byte from startIndex to the end of the file down by distance blocks and
        /// leaves zeroed blocks in the gap for the caller to overwrite. Example: a 100000-byte file
        /// with startIndex 65600 and distance 2 keeps a 34400-byte suffix, writes 32800 zero bytes
        /// at 65600 and puts the suffix at 98400, so the file becomes 132800 bytes. The whole
        /// suffix is held in memory.
        /// </summary>
        protected void MoveDown(long startIndex, long distance)
        {
            // A zero or negative distance leaves the file unchanged, which AddParticipants relies
            // on when the list does not grow.
            if (distance <= 0) return;
            File.Position = startIndex;
            var suffix = new byte[File.Length - startIndex];
            var read = File.Read(suffix, 0, suffix.Length);
            Trace.WriteLine("MoveDown read: " + read);

            var empty = new byte[BufferInSize];
            if ((read = File.Read(empty, 0, empty.Length)) > 0)
            {
                Trace.WriteLine("Something wrong in moveDown, not read data: " + read);
            }
            File.Position = startIndex;
            var buffer = new byte[distance * BufferInSize];
            File.Write(buffer, 0, buffer.Length);
            File.Write(suffix, 0, suffix.Length);
        }

        protected static byte[] GetBytes(string message)
        {
            return Encoding.UTF8.GetBytes(message);
        }

        protected static byte[] GetBytes(char[] message)
        {
            var stringMessage = new string(message);
            return GetBytes(stringMessage);
        }

        protected static byte[] GetBytes(DateTime time)
        {
            // A DateTime is stored as its Ticks in decimal text; the Kind is not kept, so GetTime
            // returns an Unspecified value.
            return GetBytes(time.Ticks);
        }

        protected static byte[] GetBytes(long number)
        {
            // Numbers are stored as invariant-culture decimal text; for example, 3 becomes the
            // single byte '3', which WriteBytes then zero-pads.
            return GetBytes(number.ToString(CultureInfo.InvariantCulture));
        }

        protected static string GetString(byte[] bytes)
        {
            // Trim removes the zero padding from both ends.
            return Encoding.UTF8.GetString(bytes).Trim('\0');
        }

        protected static DateTime GetTime(byte[] bytes)
        {
            var number = GetLong(bytes);

            return new DateTime(number);
        }

        protected static long GetLong(byte[] bytes)
        {
            return Convert.ToInt64(GetString(bytes));
        }

        protected byte[] ReadBytes()
        {
            var cryptoBuffer = new byte[BufferInSize];
            // Each read takes exactly one BufferInSize block from the current position, and the
            // block must decrypt to exactly BufferOutSize bytes; any other size throws.
            File.Read(cryptoBuffer, 0, BufferInSize);
            var buffer = CryptoProvider.DecryptData(cryptoBuffer, OwnerId);
            if (buffer.Length != BufferOutSize)
            {
                Trace.WriteLine("Wrong buffer sizes!");
                throw new Exception("Decryption not working properly");
            }

            return buffer;
        }

        protected string ReadString()
        {
            return GetString(ReadBytes());
        }

        protected long ReadLong()
        {
            return GetLong(ReadBytes());
        }

        protected DateTime ReadTime()
        {
            return GetTime(ReadBytes());
        }

        protected void WriteBytes(byte[] data)
        {
            if (data.Length > BufferOutSize)
            {
                throw new Exception("Data too long - must be not greater than " + BufferOutSize);
            }
            // Short data is zero-padded to a full block, so every encrypted block is 16400 bytes
            // and positions stay block-aligned.
            var fixedParameter = new byte[BufferOutSize]; //Force byte-size of encrypted array to a multiple of 16
            data.CopyTo(fixedParameter, 0);
            for (var i = data.Length; i < BufferOutSize; i++)
            {
                fixedParameter[i] = 0; //ensures that no memory junk was encrypted
            }
            var encryptedParameter = CryptoProvider.EncryptData(fixedParameter, OwnerId);
            if ((encryptedParameter.Length - BufferInSize) != 0) Trace.WriteLine("Write: " + (encryptedParameter.Length - BufferInSize));
            File.Write(encryptedParameter, 0, encryptedParameter.Length);
        }

        protected void WriteString(string data)
        {
            WriteBytes(GetBytes(data));
        }

        protected void WriteTime(DateTime time)
        {
            WriteBytes(GetBytes(time));
        }

        protected void WriteLong(long number)
        {
            WriteBytes(GetBytes(number));
        }

        public MemoryStream GetOutboundChannelStream()
        {
            return GetChannelStream(true);
        }

        public MemoryStream GetInboundChannelStream()
        {
            return GetChannelStream(false);
        }

    }
}
