/*
 * The tag of a music file: title, artist, album and the front picture from an ID3v2.3/2.4 tag at
 * the start of the file, else title, artist and album from an ID3v1 tag in its last 128 bytes.
 * Files without a tag give nulls.
 */
namespace Torrora.Media.Music
{
    using System;
    using System.IO;
    using System.Text;

    internal class Id3Tag
    {
        private const int Id3v1Length = 128;

        public string Title { get; private set; }

        public string Artist { get; private set; }

        public string Album { get; private set; }

        /// <summary>
        /// The bytes of the attached picture (APIC), null when there is none.
        /// </summary>
        public byte[] Picture { get; private set; }

        public static Id3Tag Read(string path)
        {
            Id3Tag tag = new Id3Tag();
            using (FileStream stream = File.OpenRead(path))
            {
                byte[] header = new byte[10];
                if (stream.Read(header, 0, 10) == 10 && header[0] == 'I' && header[1] == 'D' && header[2] == '3' && (header[3] == 3 || header[3] == 4))
                {
                    byte[] body = new byte[SyncSafe(header, 6)];
                    int read = stream.Read(body, 0, body.Length);
                    tag.ReadFrames(body, read, header[3]);
                }
                if (tag.Title == null && stream.Length >= Id3v1Length)
                {
                    byte[] v1 = new byte[Id3v1Length];
                    stream.Seek(-Id3v1Length, SeekOrigin.End);
                    if (stream.Read(v1, 0, Id3v1Length) == Id3v1Length && v1[0] == 'T' && v1[1] == 'A' && v1[2] == 'G')
                    {
                        tag.Title = Latin1(v1, 3, 30);
                        tag.Artist = Latin1(v1, 33, 30);
                        tag.Album = Latin1(v1, 63, 30);
                    }
                }
            }
            return tag;
        }

        private void ReadFrames(byte[] body, int length, int version)
        {
            int position = 0;
            while (position + 10 <= length && body[position] != 0)
            {
                string id = Encoding.ASCII.GetString(body, position, 4);
                int size = version == 4 ? SyncSafe(body, position + 4) : (body[position + 4] << 24) | (body[position + 5] << 16) | (body[position + 6] << 8) | body[position + 7];
                int start = position + 10;
                if (size <= 0 || start + size > length)
                {
                    return;
                }
                switch (id)
                {
                    case "TIT2":
                        Title = Text(body, start, size);
                        break;
                    case "TPE1":
                        Artist = Text(body, start, size);
                        break;
                    case "TALB":
                        Album = Text(body, start, size);
                        break;
                    case "APIC":
                        if (Picture == null)
                        {
                            Picture = PictureData(body, start, size);
                        }
                        break;
                }
                position = start + size;
            }
        }

        /// <summary>
        /// APIC: encoding, MIME type (ends with 0), picture type, description (ends with a 0 of
        /// the encoding), then the picture.
        /// </summary>
        private static byte[] PictureData(byte[] body, int start, int size)
        {
            int end = start + size;
            int mimeEnd = Array.IndexOf(body, (byte) 0, start + 1, size - 1);
            if (mimeEnd < 0)
            {
                return null;
            }
            bool wide = body[start] == 1 || body[start] == 2;
            int step = wide ? 2 : 1;
            int position = mimeEnd + 2;
            while (position + step <= end && !(body[position] == 0 && (!wide || body[position + 1] == 0)))
            {
                position += step;
            }
            position += step;
            if (position >= end)
            {
                return null;
            }
            byte[] picture = new byte[end - position];
            Array.Copy(body, position, picture, 0, picture.Length);
            return picture;
        }

        private static string Text(byte[] body, int start, int size)
        {
            Encoding encoding;
            switch (body[start])
            {
                case 1:
                    encoding = Encoding.Unicode;
                    break;
                case 2:
                    encoding = Encoding.BigEndianUnicode;
                    break;
                case 3:
                    encoding = Encoding.UTF8;
                    break;
                default:
                    return Latin1(body, start + 1, size - 1);
            }
            int offset = start + 1;
            int count = size - 1;
            if (body[start] == 1 && count >= 2 && body[offset] == 0xFE && body[offset + 1] == 0xFF)
            {
                encoding = Encoding.BigEndianUnicode;
            }
            return Clean(encoding.GetString(body, offset, count));
        }

        private static string Latin1(byte[] bytes, int start, int count)
        {
            return Clean(Encoding.GetEncoding(28591).GetString(bytes, start, count));
        }

        private static string Clean(string text)
        {
            string value = text.Trim('\0', '\uFEFF', '\uFFFE', ' ');
            return value.Length == 0 ? null : value;
        }

        private static int SyncSafe(byte[] bytes, int start)
        {
            return (bytes[start] << 21) | (bytes[start + 1] << 14) | (bytes[start + 2] << 7) | bytes[start + 3];
        }
    }
}
