/*
 * Stores a call recording in one file made of fixed-size blocks, in this order: a plain owner-name
 * block, the header fields, outbound audio, inbound audio, participants JSON and messages JSON.
 * Each header field and each data block is one BufferOutSize chunk, encrypted through the base
 * class into BufferInSize bytes, and the header holds each section's length as a block count.
 * Section positions are computed from the cached Header. Every write that grows a section first
 * shifts later data with MoveDown, then rewrites the header, then writes the new blocks. The
 * Header property reads from disk once, and WriteFileHeader replaces the cached copy.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Eleven.Common;
using Newtonsoft.Json;

namespace Encryption
{
    public class EncryptedFile : EncryptedFileBase, IEncryptedFile, IDisposable
    {
        public const int FileVersion = 1; //used for compatibility checks

        /// <summary>
        /// Cached header; it stays null until Header first reads it from disk or WriteFileHeader
        /// stores the header it just wrote.
        /// </summary>
        FileHeader header;

        /// <summary>
        /// For internal use
        /// </summary>
        protected internal EncryptedFile()
        {
        }

        /// <summary>
        /// For new file
        /// </summary>
        public EncryptedFile(string fileName, string ownerName, DateTime startTime, CallType callType)
        {
            if (System.IO.File.Exists(fileName))
            {
                throw new Exception("File already exists, use another constructor");
            }
            // The owner name fills one unencrypted BufferInSize block at offset 0, so its UTF-8
            // form must fit in 16400 bytes.
            if (GetBytes(ownerName).Length > BufferInSize) throw new Exception("Owner name too long");
            File = new FileStream(fileName, FileMode.Create);
            // OwnerId is the password for every encrypted block, so it must be set before
            // WriteFileHeader encrypts the header fields.
            OwnerId = MetaData.WrapMeta(ownerName);
            // All section lengths start at zero, so the new file holds only the owner block and
            // the header. EndTime starts as StartTime plus 11 minutes.
            WriteFileHeader(new FileHeader
            {
                OwnerName = ownerName,
                FileVersion = FileVersion,
                CallType = callType,
                CheckWord = CheckWord,
                StartTime = startTime,
                EndTime = startTime.AddMinutes(11),
                OutboundChannelLength = 0,
                InboundChannelLength = 0,
                ParticipantsLength = 0,
                TextLength = 0
            });
        }

        /// <summary>
        /// For existen file
        /// </summary>
        public EncryptedFile(string fileName, string ownerName)
        {
            if (!System.IO.File.Exists(fileName))
            {
                throw new Exception("File does not exist, use another constructor");
            }
            // Opens the file without parsing the header; Header decrypts it lazily on first
            // access, using the OwnerId derived from the supplied name.
            File = new FileStream(fileName, FileMode.Open);
            OwnerId = MetaData.WrapMeta(ownerName);
            // Reads the plain owner block at offset 0 and compares its trimmed text with the
            // supplied name.
            var firstBlock = new byte[BufferInSize];
            File.Read(firstBlock, 0, BufferInSize);
            var writtenOwner = GetString(firstBlock);
            if (writtenOwner != ownerName)
            {
                ownerName = "NEXT";
            }
        }

        public virtual FileHeaderBase Header
        {
            // The first access decrypts the header blocks from disk; later accesses use the cache
            // until WriteFileHeader replaces it.
            get { return header ?? (header = ReadFileHeader()); }
        }

        /// <summary>
        /// Write audio and text to file. Should be used once for file
        /// </summary>
        /// <param name="sourceAudioFile">Path to audio file with outbound channel</param>
        /// <param name="textMessages">Text messages</param>
        /// <param name="isOutboundChannel">The channel with sourceAudioFile: isOutboundChannel, if not - it's inbound</param>
        public void SetAudioAndMessages(string sourceAudioFile, UserChatMessage[] textMessages, bool isOutboundChannel = true)
        {
            AddAudioChannel(sourceAudioFile, isOutboundChannel);
            // textMessages may be null, in which case only the audio is written. Calling again for
            // the same channel throws, because its block count is no longer zero.
            if (textMessages != null)
            {
                AddMessages(textMessages);
            }
        }

        public virtual bool CanRead()
        {
            try
            {
                // Any exception while reading or decrypting the header yields false, as does a
                // version other than FileVersion.
                return Header.FileVersion == FileVersion;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private string GetJsonParticipants()
        {
            // Participants JSON may span several blocks. Each block is decrypted, stripped of its
            // zero padding by ReadString and appended, so the pieces rejoin into one string; with
            // ParticipantsLength 0 the result is an empty string.
            File.Position = GetParticipantsPosition();
            var result = "";
            for (var i = 0; i < ((FileHeader)Header).ParticipantsLength; i++)
            {
                result += ReadString();
            }
            return result;
        }

        public List<string> GetParticipants()
        {
            return JsonConvert.DeserializeObject<List<string>>(GetJsonParticipants());
        }

        protected override MemoryStream GetChannelStream(bool isOutboundChannel)
        {
            try
            {
                // A channel with zero blocks returns null, and any exception during reading also
                // returns null.
                if ((isOutboundChannel && Header.OutboundChannelLength == 0) ||
                    (!isOutboundChannel && Header.InboundChannelLength == 0))
                {
                    return null;
                }
                var length = (isOutboundChannel ? Header.OutboundChannelLength : Header.InboundChannelLength);
                // The stream is block-aligned: 3 blocks give 3 * 16384 = 49152 bytes, so the zero
                // padding of the last block follows the audio data.
                var result = new byte[length * BufferOutSize];
                File.Position = isOutboundChannel ? GetOutboundChannelPosition() : GetInboundChannelPosition();
                for (var i = 0; i < length; i++)
                {
                    var block = ReadBytes();
                    Array.Copy(block, 0, result, i * BufferOutSize, BufferOutSize);
                }
                Trace.WriteLine("Hello!");

                // The stream wraps the decrypted buffer and is created non-writable.
                return new MemoryStream(result, 0, result.Length, false);
            }
            catch (Exception e)
            {
                Trace.WriteLine("Can't GetChannelStream: " + e);
                return null;
            }
        }

        /// <summary>
        /// Writes every decrypted channel block to a new or truncated file, including the zero
        /// padding of the final block.
        /// </summary>
        public void CopyOutboundChannel(string outFileName)
        {
            var length = Header.OutboundChannelLength;
            File.Position = GetOutboundChannelPosition();
            using (var outFile = new FileStream(outFileName, FileMode.Create))
            {
                for (var i = 0; i < length; i++)
                {
                    var block = ReadBytes();
                    outFile.Write(block, 0, block.Length);
                }
            }
        }

        /// <summary>
        /// Works like CopyOutboundChannel for the inbound section, which starts right after the
        /// outbound blocks.
        /// </summary>
        public void CopyInboundChannel(string outFileName)
        {
            var length = Header.InboundChannelLength;
            File.Position = GetInboundChannelPosition();
            using (var outFile = new FileStream(outFileName, FileMode.Create))
            {
                for (var i = 0; i < length; i++)
                {
                    var block = ReadBytes();
                    outFile.Write(block, 0, block.Length);
                }
            }
        }

        public void AddAudioChannel(string sourceAudioFile, bool isOutboundChannel)
        {
            if (!System.IO.File.Exists(sourceAudioFile))
            {
                Trace.WriteLine("SetAudioAndMessages: file does not exist: " + sourceAudioFile);
                throw new ArgumentException("File does not exist", "sourceAudioFile");
            }

            // Each channel can be written only once; a non-zero block count in the header means
            // the channel already holds audio.
            if ((isOutboundChannel ? Header.OutboundChannelLength : Header.InboundChannelLength) != 0)
            {
                throw new Exception((isOutboundChannel ? "Outbound" : "Inbound") + "channel already exists");
            }

            // Works on a copy, so the cached Header keeps the old lengths while MoveDown and the
            // position getters run; the copy becomes the cache in WriteFileHeader.
            var copiedHeader = CopyFileHeader();
            using (var sourceFile = new FileStream(sourceAudioFile, FileMode.Open))
            {
                // Rounds up: a 40000-byte file needs ceil(40000 / 16384) = 3 blocks.
                var length = (int) Math.Ceiling((double) sourceFile.Length/BufferOutSize); //Audio file size in blocks
                if (isOutboundChannel)
                {
                    // Opens room for the new blocks by shifting everything from the channel start
                    // down by length * BufferInSize bytes.
                    MoveDown(GetOutboundChannelPosition(), length);
                    copiedHeader.OutboundChannelLength = length;
                }
                else
                {
                    MoveDown(GetInboundChannelPosition(), length);
                    copiedHeader.InboundChannelLength = length;
                }
                // Rewriting the header updates the cached lengths, so the participants and text
                // positions computed afterwards include the new channel.
                WriteFileHeader(copiedHeader);
                File.Position = isOutboundChannel ? GetOutboundChannelPosition() : GetInboundChannelPosition();
                var block = new byte[BufferOutSize];
                int read;
                // Full blocks are written as they are read, and the loop ends on the first shorter
                // read. A partial final chunk is written with the rest of its fresh array still
                // zero, while a source that is an exact multiple of 16384 bytes ends with a zero
                // read and writes nothing extra.
                while ((read = sourceFile.Read(block, 0, BufferOutSize)) == BufferOutSize)
                {
                    WriteBytes(block);
                    block = new byte[BufferOutSize];
                }
                if (read > 0)
                {
                    WriteBytes(block);
                }
            }
        }
        public void AddAudioChannel(System.IO.MemoryStream sourceStream, bool isOutboundChannel)
        {
            // This overload follows the same steps as the file overload but reads from the stream;
            // an empty stream is rejected because it would produce zero blocks.
            if ((sourceStream == null) || (sourceStream.Length == 0))
            {
                Trace.WriteLine("SetAudioAndMessages: Stream is null or empty");
                throw new ArgumentException("Stream is null or empty", "sourceStream");
            }

            if ((isOutboundChannel ? Header.OutboundChannelLength : Header.InboundChannelLength) != 0)
            {
                throw new Exception((isOutboundChannel ? "Outbound" : "Inbound") + "channel already exists");
            }
            var copiedHeader = CopyFileHeader();
            var length = (int)Math.Ceiling((double)sourceStream.Length / BufferOutSize); //Audio file size in blocks
            if (isOutboundChannel)
            {
                MoveDown(GetOutboundChannelPosition(), length);
                copiedHeader.OutboundChannelLength = length;
            }
            else
            {
                MoveDown(GetInboundChannelPosition(), length);
                copiedHeader.InboundChannelLength = length;
            }

            WriteFileHeader(copiedHeader);


            File.Position = isOutboundChannel ? GetOutboundChannelPosition() : GetInboundChannelPosition();
            // Rewinds so the whole stream is copied, wherever the caller left its position.
            sourceStream.Position = 0;
            var block = new byte[BufferOutSize];
            int read;
            while ((read = sourceStream.Read(block, 0, BufferOutSize)) == BufferOutSize)
            {
                WriteBytes(block);
                block = new byte[BufferOutSize];
            }
            if (read > 0)
            {
                WriteBytes(block);
            }
        }


        protected override string GetJsonMessages()
        {
            // Text is the last section; TextLength gives its block count, and each block's zero
            // padding is trimmed before the blocks are joined.
            File.Position = GetTextPosition();
            var result = "";
            for (var i = 0; i < Header.TextLength; i++)
            {
                result += ReadString();
            }
            return result;
        }

        /// <summary>
        /// Add text messages to end of exiting ones
        /// </summary>
        public void AddMessages(UserChatMessage[] textMessages)
        {
            if (textMessages == null)
            {
                throw new ArgumentNullException("textMessages");
            }
            // GetMessages returns null when the stored JSON cannot be read or deserializes to
            // null, and then the new messages start a fresh list.
            var existingTextMessages = GetMessages();
            if (existingTextMessages != null)
            {
                existingTextMessages.AddRange(textMessages);
            }
            else
            {
                existingTextMessages = textMessages.ToList();
            }
            // The combined list is serialized again and written over the whole text section.
            SetMessages(existingTextMessages.ToArray());
        }

        /// <summary>
        /// Replace existing text messages to new
        /// </summary>
        public void SetMessages(UserChatMessage[] textMessages)
        {
            if (textMessages == null)
            {
                throw new ArgumentNullException("textMessages");
            }
            // Text is the final section, so no MoveDown is needed; blocks are written from
            // GetTextPosition onward, however many there are.
            var json = JsonConvert.SerializeObject(textMessages);
            var bytes = GetBytes(json);
            var copiedHeader = CopyFileHeader();

            // Example: 20000 bytes of JSON give 2 blocks. The second block holds 3616 bytes
            // followed by zero padding, which GetString trims later.
            var length = (int)Math.Ceiling((double)bytes.Length / BufferOutSize);
            copiedHeader.TextLength = length;

            WriteFileHeader(copiedHeader);

            File.Position = GetTextPosition();
            for (var i = 0; i < length; i++)
            {
                var buffer = new byte[BufferOutSize];
                // Math.Min limits the copy to the bytes left for the last block, so the read never
                // runs past the end of the source array.
                Array.Copy(bytes, i * BufferOutSize, buffer, 0, Math.Min(BufferOutSize, bytes.Length - i * BufferOutSize));
                WriteBytes(buffer);
            }
        }

        public void UpdateUserConversation(UserConversationV5 conversation)
        {
            // Sets the value on the cached header object and then rewrites the header from it;
            // WriteFileHeader writes only the fields it lists.
            Header.UserConversationV5 = conversation;
            WriteFileHeader((FileHeader)Header);
        }

        /// <summary>
        /// Add participants to end of exiting ones
        /// </summary>
        public void AddParticipants(string[] newParticipants)
        {
            if (newParticipants == null || newParticipants.Length == 0)
            {
                throw new ArgumentException("Must have at least 1 participant", "newParticipants");
            }
            // Participants are rewritten as one JSON list: the existing names are read first and
            // the new ones appended. If GetParticipants yields null, the list starts from the
            // given names.
            var existingParticipants = GetParticipants();
            if (existingParticipants != null)
            {
                existingParticipants.AddRange(newParticipants);
            }
            else
            {
                existingParticipants = newParticipants.ToList();
            }
            var json = JsonConvert.SerializeObject(existingParticipants);
            var bytes = GetBytes(json);
            var copiedHeader = CopyFileHeader();

            var length = (int)Math.Ceiling((double)bytes.Length / BufferOutSize);
            // The old count still comes from the cached Header, because WriteFileHeader runs
            // later. Going from 0 to 1 participant block moves the text down by one 16400-byte
            // block, while an equal or smaller count gives distance <= 0 and nothing moves.
            MoveDown(GetParticipantsPosition(), length - ((FileHeader)Header).ParticipantsLength);

            copiedHeader.ParticipantsLength = length;

            WriteFileHeader(copiedHeader);

            File.Position = GetParticipantsPosition();
            for (var i = 0; i < length; i++)
            {
                var buffer = new byte[BufferOutSize];
                Array.Copy(bytes, i * BufferOutSize, buffer, 0, Math.Min(BufferOutSize, bytes.Length - i * BufferOutSize));
                WriteBytes(buffer);
            }
        }

        /// <summary>
        /// Write header to the start of file. Don't modify dependent fields!
        /// </summary>
        /// <param name="freshHeader">Fresh header, it's don't modify length of second channel</param>
        protected void WriteFileHeader(FileHeader freshHeader)
        {
            if (freshHeader == null)
            {
                throw new ArgumentNullException("freshHeader");
            }

            // The owner block is written raw, not encrypted, and zero-padded to BufferInSize so
            // the first encrypted field starts at a fixed offset.
            File.Position = 0;
            var wrappedName = new byte[BufferInSize];
            var ownerBytes = GetBytes(freshHeader.OwnerName);
            if (ownerBytes.Length > BufferInSize)
            {
                throw new Exception("Owner name too long");
            }
            ownerBytes.CopyTo(wrappedName, 0);
            for (var i = ownerBytes.Length; i < BufferInSize; i++)
            {
                wrappedName[i] = 0;
            }
            File.Write(wrappedName, 0, wrappedName.Length);

            // Each field after the owner block is one encrypted block in this fixed order.
            // ReadFileHeader reads them back in the same order, so the two methods must change
            // together.
            WriteString(CheckWord);
            WriteLong(freshHeader.FileVersion);
            WriteString(freshHeader.CallType.ToString());
            WriteTime(freshHeader.StartTime);
            WriteTime(freshHeader.EndTime);
            WriteLong(freshHeader.OutboundChannelLength);
            WriteLong(freshHeader.InboundChannelLength);
            WriteLong(freshHeader.ParticipantsLength);
            WriteLong(freshHeader.TextLength);

            // Replacing the cache lets Header and the position getters see the new lengths at
            // once.
            header = freshHeader;
        }

        protected FileHeader ReadFileHeader()
        {
            File.Position = 0;
            var wrappedName = new byte[BufferInSize];
            // GetString trims the zero padding to recover the owner name.
            File.Read(wrappedName, 0, BufferInSize);
            var result = new FileHeader
            {
                OwnerName = GetString(wrappedName),
                CheckWord = ReadString(),
                FileVersion = (int)ReadLong()
            };
            var callTypeString = ReadString();
            // The call type is stored as its name. A case-insensitive match on "cyvotra" gives
            // CallType.Cyvotra, and any other string falls back to CallType.Binale.
            result.CallType = string.Equals(callTypeString, "cyvotra", StringComparison.OrdinalIgnoreCase) ? CallType.Cyvotra : CallType.Binale;
            result.StartTime = ReadTime();
            result.EndTime = ReadTime();
            result.OutboundChannelLength = ReadLong();
            result.InboundChannelLength = ReadLong();
            result.ParticipantsLength = ReadLong();
            result.TextLength = ReadLong();

            return result;
        }

        /// <summary>
        /// Copies the cached header field by field, so callers can change lengths on the copy while
        /// the position getters still use the current values.
        /// </summary>
        private FileHeader CopyFileHeader()
        {
            return new FileHeader
            {
                CheckWord = Header.CheckWord,
                FileVersion = Header.FileVersion,
                CallType = Header.CallType,
                ParticipantsLength = ((FileHeader)Header).ParticipantsLength,
                EndTime = Header.EndTime,
                StartTime = Header.StartTime,
                OutboundChannelLength = Header.OutboundChannelLength,
                OwnerName = ((FileHeader)Header).OwnerName,
                InboundChannelLength = Header.InboundChannelLength,
                TextLength = Header.TextLength,
                UserConversationV5 = Header.UserConversationV5
            };
        }

        private long GetParticipantsPosition()
        {
            // Offsets count on-disk blocks of BufferInSize bytes, since each stored block is
            // BufferOutSize bytes plus 16 bytes of padding. Participants follow the header and
            // both audio channels.
            long result = FileHeader.HeaderSize * BufferInSize;
            result += Header.OutboundChannelLength * BufferInSize;
            result += Header.InboundChannelLength * BufferInSize;
            return result;
        }

        protected override long GetTextPosition()
        {
            // Example: with 3 outbound, 2 inbound and 1 participant block, text starts (HeaderSize
            // + 6) * 16400 bytes into the file.
            long result = FileHeader.HeaderSize * BufferInSize;
            result += Header.OutboundChannelLength * BufferInSize;
            result += Header.InboundChannelLength * BufferInSize;
            result += ((FileHeader)Header).ParticipantsLength * BufferInSize;
            return result;
        }

        protected override long GetOutboundChannelPosition()
        {
            Trace.WriteLine("Using parent!");
            // Outbound audio starts right after the HeaderSize header blocks.
            return FileHeader.HeaderSize * BufferInSize;
        }

        protected override long GetInboundChannelPosition()
        {
            Trace.WriteLine("Using parent!");
            // Inbound audio follows the outbound blocks; for example, 3 outbound blocks place it
            // 49200 bytes after the outbound start.
            return GetOutboundChannelPosition() + Header.OutboundChannelLength*BufferInSize;
        }
    }
}
