/*
 * Reads an archive laid out in a byte array: a 16-byte header holding hash, version, format
 * version and file count, then one fixed 136-byte entry per packed file giving its offset, length
 * and relative path. Create checks the bounds, the file count and the hash before wrapping the
 * buffer, and the accessors then read header fields relative to the stored offset. GetFileInfo
 * decodes one table entry by its index.
 */
using UnityEngine;
using System.Text;
using System;

// Each archive begins with a 16 byte header.
// Header
// Bytes
// 0-3 - Hash
// 4-7 - Version
// 8-11 - Format version
// 12-15 - File count
// 
// Each file in the archive has its own 136 byte header.
// File Header
// Bytes
// 0-3 - File Offset
// 4-7 - File Length
// 8-135 - Relative Path and Name

public class Archive
{
	public const		int						kFileCountOffset			= 12;
	public const		int						kRelativePathLength			= 128;
	public const		int						kFileInfoSize				= 136;

	const				int						_kVersionOffset				= 4;
	const				int						_kFormatVersionOffset		= 8;
	/// <summary>
	/// The entry table starts at 0x10, that is byte 16, directly after the header.
	/// </summary>
	const				int						_kFileInfoOffset			= 0x10;
	
	public enum ErrorCode
	{
		Success			= 0,
		HashMismatch 	= 1,
		InvalidHeader	= 2,
		LogicError		= 3,
	}
	
	public int Version { get { return BitConverter.ToInt32(Buffer, _offset + _kVersionOffset); } }
	public int FormatVersion { get { return BitConverter.ToInt32(Buffer, _offset + _kFormatVersionOffset); } }
	public int FileCount { get { return GetFileCount(Buffer, _offset); } }
	
	public byte[] Buffer { get; private set; }
	public int Length { get; private set; }

	int _offset;

	Archive(byte[] buffer, int offset, int length)
	{
		Buffer = buffer;
		_offset = offset;
		Length = length;
	}

	// Archives can include other archives in the data section.
	// This only validates the header, so nested archives will be ignored.
	public static ErrorCode Create(byte[] buffer, int offset, int length, out Archive archive)
	{
		archive = null;

		if( buffer.Length < (offset + length) )
		{
			return ErrorCode.LogicError;
		}

		if( buffer.Length < GetHeaderSize(0) )
		{
			return ErrorCode.InvalidHeader;
		}

		// The unsigned casts make a negative count look huge, so it fails this check too; for
		// example a 288-byte buffer allows at most (288 - 16) / 136 = 2 entries.
		if( (uint)GetFileCount(buffer, offset) > (uint)(buffer.Length - GetHeaderSize(0)) / kFileInfoSize )
		{
			return ErrorCode.InvalidHeader;
		}
			
		int hash = BitConverter.ToInt32(buffer, offset);

		int metaDataEnd = kFileCountOffset + GetFileCount(buffer, offset) * kFileInfoSize;
		// The hash is computed from offset + 4 onwards, just past the stored hash, and must equal
		// the value held in the first four bytes.
		int computedHash = GameFramework.Hash.Jenkins96.ComputeHash(buffer, offset + 4, metaDataEnd);

		//Hash
		if (hash != computedHash)
		{
			archive = null;
			return ErrorCode.HashMismatch;
		}
		
		archive = new Archive(buffer, offset, length);

		return ErrorCode.Success; 
	}

	public static int GetHeaderSize(int fileCount)
	{
		// For example three entries give 16 + 136 * 3 = 424 bytes.
		return _kFileInfoOffset + kFileInfoSize * fileCount;
	}

	public FileInfo GetFileInfo(int index)
	{
		int offset = _offset + _kFileInfoOffset + index * kFileInfoSize;
		int fileOffset = BitConverter.ToInt32(Buffer, offset); offset += 4;
		int fileLength = BitConverter.ToInt32(Buffer, offset); offset += 4;
		// The 128-byte path field is NUL-padded, so NULs are trimmed from both ends.
		string path = Encoding.ASCII.GetString(Buffer, offset, kRelativePathLength).Trim('\0');

		return new FileInfo(path, fileOffset, fileLength);
	}

	static int GetFileCount(byte[] buffer, int offset)
	{
		return BitConverter.ToInt32(buffer, offset + kFileCountOffset);
	}

	public class FileInfo
	{
		public FileInfo(string relativePath, int offset, int length)
		{
			RelativePath = relativePath;
			Offset = offset;
			Length = length;
		}

		public string RelativePath { get; private set; }
		public int Offset { get; private set; }
		public int Length { get; private set; }
	}
}
