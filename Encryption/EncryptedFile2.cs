/*
 * Stores one call in a single file with a fixed layout: a 1024-byte zero-padded owner name, then a
 * JSON header in one BufferInSize slot, then the outbound audio blocks, then the inbound audio
 * blocks, then chat messages as JSON blocks. Every region offset is derived from the block counts
 * held in the header. Because of that, each writer copies the header, sets new counts, calls
 * MoveDown or writes data, and rewrites the header before positioning the stream. The header is
 * read from disk lazily and cached, and each header write replaces the cache. Readers turn the
 * block counts back into streams, files or message JSON.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Eleven.DAL.Kinvey;
using Eleven.Common;
using Newtonsoft.Json;

namespace Encryption
{
  /// <summary>
  /// Keeps the cached header in step with the file, because every offset method reads its lengths
  /// from that cache.
  /// </summary>
  public class EncryptedFile2 : EncryptedFileBase, IEncryptedFile
  {
    /// <summary>
    /// Written into every new header; CanRead accepts only files whose header carries this value.
    /// </summary>
    public const int FileVersion = 2;

    /// <summary>
    /// Creates a new file holding the owner region and a header with all region lengths zero, so
    /// audio and messages must be added afterwards. The owner name is measured in encoded bytes and
    /// must fit the 1024-byte region.
    /// </summary>
    public EncryptedFile2(string fileName, string ownerName, DateTime startTime, CallType callType,
      UserConversationV5 userConversationV5)
    {
      if (System.IO.File.Exists(fileName)) throw new Exception("File already exists, use another constructor");
      if (GetBytes(ownerName).Length > SmallBufferSize) throw new Exception("Owner name too long");

      File = new FileStream(fileName, FileMode.Create);

      OwnerId = MetaData.WrapMeta(ownerName);
      var fileHeader = new FileHeader2
      {
        FileVersion = FileVersion,
        CallType = callType,
        CheckWord = CheckWord,
        UserConversationV5 = userConversationV5,
        StartTime = startTime,
        EndTime = startTime.AddMinutes(11), // Set to max expected time to handle power faileurs
        OutboundChannelLength = 0,
        InboundChannelLength = 0,
        TextLength = 0
      };
      WriteFileHeader(fileHeader, ownerName);
    }

    /// <summary>
    /// Opens an existing file and reads the 1024-byte owner region, which leaves the stream at the
    /// header offset. The header itself is parsed only on first access to Header.
    /// </summary>
    public EncryptedFile2(string fileName, string ownerName)
    {
      if (!System.IO.File.Exists(fileName)) throw new Exception("File does not exist, use another constructor");

      File = new FileStream(fileName, FileMode.Open);

      OwnerId = MetaData.WrapMeta(ownerName);

      var source = new byte[SmallBufferSize];
      File.Read(source, 0, SmallBufferSize);
      var owner = GetString(source);
      if (owner != ownerName)
        ownerName = "NEXT";
    }

    /// <summary>
    /// Size of the owner-name region at the start of the file; the header begins right after it.
    /// </summary>
    private const int SmallBufferSize = 1024;
    /// <summary>
    /// Cached header: null until the first read or write, then replaced by each WriteFileHeader
    /// call.
    /// </summary>
    FileHeader2 header;

    /// <summary>
    /// Reads and caches the header on first use; in-place edits to the cached object reach disk
    /// only through WriteFileHeader.
    /// </summary>
    public FileHeaderBase Header
    {
      get { return header ?? (header = ReadFileHeader()); }
    }

    /// <summary>
    /// Audio is added first, so a missing file or an already filled channel throws before any
    /// messages are appended; null messages are skipped.
    /// </summary>
    public void SetAudioAndMessages(string sourceAudioFile, UserChatMessage[] textMessages, bool isOutboundChannel = true)
    {
      AddAudioChannel(sourceAudioFile, isOutboundChannel);

      if (textMessages != null)
      {
        AddMessages(textMessages);
      }
    }

    /// <summary>
    /// Returns false both for another version and for any exception thrown while reading or parsing
    /// the header.
    /// </summary>
    public bool CanRead()
    {
      try
      {
        var canRead = Header.FileVersion == FileVersion;
        if (!canRead)
          Trace.WriteLine("Can not read!");
        return canRead;
      }
      catch (Exception)
      {
      }
      return false;
    }

    private FileHeader2 ReadFileHeader()
    {
      File.Position = SmallBufferSize;
      return JsonConvert.DeserializeObject<FileHeader2>(ReadString());
    }

    /// <summary>
    /// With an owner name, the region at offset 0 is rewritten zero-padded first. The header JSON
    /// always goes at offset 1024, where the layout leaves one BufferInSize slot before the
    /// outbound channel.
    /// </summary>
    void WriteFileHeader(FileHeader2 fileHeader, string ownerName = null)
    {
      if (fileHeader == null) throw new ArgumentNullException("fileHeader");

      if (ownerName != null)
      {
        File.Position = 0;
        var source = new byte[SmallBufferSize];
        var bytes = GetBytes(ownerName);

        if (bytes.Length > SmallBufferSize) throw new Exception("Owner name too long");

        bytes.CopyTo(source, 0);

        for (int i = bytes.Length; i < SmallBufferSize; i++)
          source[i] = 0;

        File.Write(source, 0, source.Length);
      }

      File.Position = SmallBufferSize; // put in it's place
      var json = JsonConvert.SerializeObject(fileHeader);
      WriteString(json);

      // Caching the passed object makes every later offset calculation use the new lengths.
      header = fileHeader;
    }

    /// <summary>
    /// A separate copy lets callers set new lengths while Header, which the offset methods read,
    /// still holds the old ones.
    /// </summary>
    private FileHeader2 CopyFileHeader()
    {
      return new FileHeader2
      {
        CheckWord = Header.CheckWord,
        FileVersion = Header.FileVersion,
        CallType = Header.CallType,
        EndTime = Header.EndTime,
        StartTime = Header.StartTime,
        OutboundChannelLength = Header.OutboundChannelLength,
        InboundChannelLength = Header.InboundChannelLength,
        TextLength = Header.TextLength,
        UserConversationV5 = Header.UserConversationV5
      };
    }

    /// <summary>
    /// Each channel can be filled only once: a non-zero length already recorded for it throws.
    /// </summary>
    public void AddAudioChannel(string sourceAudioFile, bool isOutboundChannel)
    {
      if (!System.IO.File.Exists(sourceAudioFile))
      {
        Trace.WriteLine("SetAudioAndMessages: file does not exist: " + sourceAudioFile);
        throw new ArgumentException("File does not exist", "sourceAudioFile");
      }

      if ((isOutboundChannel ? Header.OutboundChannelLength : Header.InboundChannelLength) != 0)
        throw new Exception((isOutboundChannel ? "Outbound" : "Inbound") + "channel already exists");

      var fileHeader = CopyFileHeader();

      // Set Audio
      using (var audioSource = new FileStream(sourceAudioFile, FileMode.Open))
      {
        var length = (int)Math.Ceiling((double)audioSource.Length / BufferOutSize); // ceil because we save 16384 bytes blocks, and we must save the last one as a full block as well
        // For example, a 40000-byte source with 16384-byte blocks gives ceil(2.44) = 3 blocks.
        if (isOutboundChannel)
        {
          // MoveDown gets the start offset and block count while the header still has the old
          // lengths; the header with the new length is written only afterwards.
          MoveDown(GetOutboundChannelPosition(), length);
          fileHeader.OutboundChannelLength = length;
        }
        else
        {
          MoveDown(GetInboundChannelPosition(), length);
          fileHeader.InboundChannelLength = length;
        }
        WriteFileHeader(fileHeader);

        // Neither start offset depends on the length just changed, so reading them after the
        // header update still gives this channel's start.
        File.Position = isOutboundChannel ? GetOutboundChannelPosition() : GetInboundChannelPosition();
        var buffer = new byte[BufferOutSize];
        int read;
        // Full blocks are written as read, and the loop ends on the first short read. The final
        // partial block goes out in a freshly zeroed buffer, so its tail is zero padding.
        while ((read = audioSource.Read(buffer, 0, BufferOutSize)) == BufferOutSize)
        {
          WriteBytes(buffer);
          buffer = new byte[BufferOutSize];
        }
        if (read > 0)
          WriteBytes(buffer);
      }
    }

    /// <summary>
    /// Same steps as the file overload, but it rewinds the stream and reads from its start; a null
    /// or empty stream throws.
    /// </summary>
    public void AddAudioChannel(MemoryStream sourceStream, bool isOutboundChannel)
    {
      if (sourceStream == null || sourceStream.Length == 0)
      {
        Trace.WriteLine("SetAudioAndMessages: Stream is null or empty");
        throw new ArgumentException("Stream is null or empty", "sourceStream");
      }

      if ((isOutboundChannel ? Header.OutboundChannelLength : Header.InboundChannelLength) != 0)
        throw new Exception((isOutboundChannel ? "Outbound" : "Inbound") + "channel already exists");

      var fileHeader = CopyFileHeader();

      // Set Audio
      var length = (int)Math.Ceiling((double)sourceStream.Length / BufferOutSize); // ceil because we save 16384 bytes blocks, and we must save the last one as a full block as well
      if (isOutboundChannel)
      {
        MoveDown(GetOutboundChannelPosition(), length);
        fileHeader.OutboundChannelLength = length;
      }
      else
      {
        MoveDown(GetInboundChannelPosition(), length);
        fileHeader.InboundChannelLength = length;
      }
      WriteFileHeader(fileHeader);

      File.Position = isOutboundChannel ? GetOutboundChannelPosition() : GetInboundChannelPosition();
      sourceStream.Position = 0;
      var buffer = new byte[BufferOutSize];
      int read;
      while ((read = sourceStream.Read(buffer, 0, BufferOutSize)) == BufferOutSize)
      {
        WriteBytes(buffer);
        buffer = new byte[BufferOutSize];
      }
      if (read > 0)
        WriteBytes(buffer);
    }

    /// <summary>
    /// Writes each block exactly as ReadBytes returns it, so any padding stored in the last block
    /// is copied too; an empty channel throws.
    /// </summary>
    public void CopyOutboundChannel(string outFileName)
    {
      var blocks = Header.OutboundChannelLength;
      if (blocks <= 0)
        throw new Exception("Can not copy outbound channel, because it's length is 0.");

      File.Position = GetOutboundChannelPosition();
      using (var outFile = new FileStream(outFileName, FileMode.Create))
      {
        for (var i = 0; i < blocks; i++)
        {
          var bytes = ReadBytes();
          outFile.Write(bytes, 0, bytes.Length);
        }
      }
    }

    /// <summary>
    /// Same as CopyOutboundChannel, for the region that starts after the outbound blocks.
    /// </summary>
    public void CopyInboundChannel(string outFileName)
    {
      var blocks = Header.InboundChannelLength;
      if (blocks <= 0)
        throw new Exception("Can not copy inbound channel, because it's length is 0.");

      File.Position = GetInboundChannelPosition();
      using (var outFile = new FileStream(outFileName, FileMode.Create))
      {
        for (var i = 0; i < blocks; i++)
        {
          var bytes = ReadBytes();
          outFile.Write(bytes, 0, bytes.Length);
        }
      }
    }

    /// <summary>
    /// Returns null when the channel is empty or any read fails. Otherwise it returns a read-only
    /// stream of blocks × BufferOutSize bytes, padding included.
    /// </summary>
    protected override MemoryStream GetChannelStream(bool isOutboundChannel)
    {
      try
      {
        if ((isOutboundChannel && Header.OutboundChannelLength == 0) || (!isOutboundChannel && Header.InboundChannelLength == 0))
          return null;

        var blocks = isOutboundChannel ? Header.OutboundChannelLength : Header.InboundChannelLength;
        // The block count is a long, so a large count cannot overflow int here.
        var completeBytes = new byte[blocks * BufferOutSize];

        File.Position = isOutboundChannel ? GetOutboundChannelPosition() : GetInboundChannelPosition();

        for (var i = 0; i < blocks; ++i)
        {
          var bytes = ReadBytes();
          // Each block read must supply at least BufferOutSize bytes, which are placed at offset i
          // × BufferOutSize.
          Array.Copy(bytes, 0, completeBytes, i * BufferOutSize, BufferOutSize);
        }
        return new MemoryStream(completeBytes, 0, completeBytes.Length, false);
      }
      catch (Exception exception)
      {
        Trace.WriteLine("Can't GetChannelStream: " + exception);
        return null;
      }
    }

    /// <summary>
    /// Edits the cached header in place and rewrites it only when something was added; a null
    /// conversation throws ElevenKinveyDalException.
    /// </summary>
    public void AddParticipants(string[] participants)
    {
      if (Header.UserConversationV5 == null)
        throw new ElevenKinveyDalException("User conversation is null");
      if (Header.UserConversationV5.Participants == null)
        Header.UserConversationV5.Participants = new List<string>();

      // Only names absent from the current list are kept. A name repeated within participants is
      // kept each time, since the list changes only at AddRange.
      var newParticipants = participants.Where(s => !Header.UserConversationV5.Participants.Contains(s)).ToList();
      if (newParticipants.Count == 0)
      {
        Trace.WriteLine("No new participants to add!");
        return;
      }
      Header.UserConversationV5.Participants.AddRange(newParticipants);
      WriteFileHeader((FileHeader2)Header);
    }

    /// <summary>
    /// Replaces the conversation in the cached header and writes the header at once; region lengths
    /// stay unchanged.
    /// </summary>
    public void UpdateUserConversation(UserConversationV5 conversation)
    {
      Header.UserConversationV5 = conversation;
      WriteFileHeader((FileHeader2)Header);
    }

    /// <summary>
    /// Returns the cached list itself, so changes to it persist only after a header write; a null
    /// conversation raises NullReferenceException.
    /// </summary>
    public List<string> GetParticipants()
    {
      return Header.UserConversationV5.Participants;
    }

    /// <summary>
    /// Rewrites the whole text region with old and new messages together; a null result from
    /// GetMessages counts as no earlier messages.
    /// </summary>
    public void AddMessages(UserChatMessage[] textMessages)
    {
      if (textMessages == null)
        throw new ArgumentNullException("textMessages");

      var messages = GetMessages();
      if (messages != null)
        messages.AddRange(textMessages);
      else
        messages = textMessages.ToList();

      // This is not the most efficient, but allows to loose any data which was written before.
      SetMessages(messages.ToArray());
    }

    /// <summary>
    /// Joins one ReadString result per text block, starting after both audio channels.
    /// </summary>
    protected override string GetJsonMessages()
    {
      File.Position = GetTextPosition();
      var jsonMessages = "";
      for (var i = 0; i < Header.TextLength; ++i)
        jsonMessages += ReadString();
      return jsonMessages;
    }

    // WARNING - Assume there was an AddParticipant to the header if we have new participants.
    public void SetMessages(UserChatMessage[] textMessages)
    {
      if (textMessages == null)
        throw new ArgumentNullException("textMessages");

      // The header gets the new text block count before the blocks are written; GetTextPosition
      // depends only on the audio lengths, so it is unaffected.
      var jsonMessages = JsonConvert.SerializeObject(textMessages);
      var bytes = GetBytes(jsonMessages);
      var fileHeader = CopyFileHeader();

      // For example, 20000 bytes of JSON give 2 blocks: the second copies 20000 − 16384 = 3616
      // bytes and leaves the rest zero. An empty array serializes to [] and still takes one block.
      var blocks = (int)Math.Ceiling((double)bytes.Length / BufferOutSize);
      fileHeader.TextLength = blocks;
      WriteFileHeader(fileHeader);

      File.Position = GetTextPosition();
      for (var b = 0; b < blocks; b++)
      {
        var source = new byte[BufferOutSize];
        Array.Copy(bytes, BufferOutSize * b, source, 0, Math.Min(BufferOutSize, bytes.Length - BufferOutSize * b));
        WriteBytes(source);
      }
    }

    /// <summary>
    /// Counts the owner region, the header slot, then both channels in BufferInSize units; for
    /// example, 3 outbound and 2 inbound blocks put the text at 1024 + 6 × BufferInSize.
    /// </summary>
    protected override long GetTextPosition()
    {
      var position = (long)SmallBufferSize + BufferInSize; // ownerId + fileHeader

      position += Header.OutboundChannelLength * BufferInSize; // move past the outbound channel
      position += Header.InboundChannelLength * BufferInSize; // move past the inbound channel

      return position;
    }

    /// <summary>
    /// Does not read the header, so the outbound channel always starts right after the header slot.
    /// </summary>
    protected override long GetOutboundChannelPosition()
    {
      long position = SmallBufferSize // ownerId
        + BufferInSize; //fileHeader
      return position;
    }

    /// <summary>
    /// The inbound channel follows the outbound blocks, so it moves whenever the outbound length
    /// changes.
    /// </summary>
    protected override long GetInboundChannelPosition()
    {
      var position = GetOutboundChannelPosition();
      position += Header.OutboundChannelLength * BufferInSize;
      return position;
    }
  }

  /// <summary>
  /// Serialized to JSON by WriteFileHeader; in EncryptedFile2 the three length fields count blocks,
  /// not bytes.
  /// </summary>
  public class FileHeaderBase
  {
    public const int HeaderSize = 1;

    public int FileVersion;
    public string CheckWord;
    public CallType CallType;
    public long OutboundChannelLength;
    public long InboundChannelLength;
    public long TextLength;
    public DateTime StartTime;
    public DateTime EndTime;
    public UserConversationV5 UserConversationV5;

  }

  /// <summary>
  /// Adds an owner name and a participants length to the base fields; new hides the base HeaderSize
  /// constant.
  /// </summary>
  public class FileHeader : FileHeaderBase
  {
    public new const int HeaderSize = 10;

    public string OwnerName;
    public long ParticipantsLength;
  }

  /// <summary>
  /// Adds no members; it is the type EncryptedFile2 serializes and deserializes.
  /// </summary>
  public class FileHeader2 : FileHeaderBase { }

  /// <summary>
  /// Operations on a call file; as an IDisposable, an implementer is also responsible for releasing
  /// the file.
  /// </summary>
  public interface IEncryptedFile : IDisposable
  {
    string Name { get; }
    FileHeaderBase Header { get; }
    MemoryStream GetOutboundChannelStream();
    MemoryStream GetInboundChannelStream();
    void SetAudioAndMessages(string sourceAudioFile, UserChatMessage[] textMessages, bool isOutboundChannel = true);
    bool CanRead();
    List<string> GetParticipants();
    List<UserChatMessage> GetMessages();
    void CopyOutboundChannel(string outFileName);
    void CopyInboundChannel(string outFileName);
    void UpdateUserConversation(UserConversationV5 conversation);
    void AddAudioChannel(string sourceAudioFile, bool isOutboundChannel);
    void AddAudioChannel(MemoryStream sourceStream, bool isOutboundChannel);
    void AddMessages(UserChatMessage[] textMessages);
    void SetMessages(UserChatMessage[] textMessages);
    void AddParticipants(string[] newParticipants);
  }
}
