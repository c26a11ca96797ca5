// Stand-in for the stegomark library (a managed wrapper over the native stegolib.dll, which is not
// here). It really hides a text in the pixels of the image it writes: each bit sets the mean
// luminance of 8x8 blocks (three blocks a bit) onto one of two interleaved lattices, which JPEG
// compression of the written file keeps. The bytes are scrambled with a keystream made from the
// key and carry a checksum, so only the same key gets the text back.
using ImageMagick;
using System;
using System.Security.Cryptography;
using System.Text;

namespace iWatermarkPro.Stegomark
{
    public class Stegomark
    {
        private const int BlockSize = 8;
        private const int Repeats = 3;
        private const int HeaderBytes = 2;
        private const int ChecksumBytes = 4;
        private const int MinimumKeyLength = 4;
        // The distance between two lattice points of one bit value. Recovery cannot know the
        // strength a mark was made with, so one step serves every strength.
        private const double Step = 9;

        /// <summary>
        /// Maximum number of message bytes the image can hold; 0 when it cannot be read.
        /// </summary>
        public UInt16 AnalyzeImageForMaxMsgLength(string imagePath)
        {
            try
            {
                using (var image = new MagickImage(imagePath))
                {
                    return (UInt16)Math.Min(UInt16.MaxValue, Math.Max(0, Capacity(image)));
                }
            }
            catch (MagickException)
            {
                return 0;
            }
        }

        /// <summary>
        /// Hides message in the image at path and writes the result to pathOutput.
        /// Returns 0 done, 1 key too short, 2 image not readable, 3 message too long.
        /// </summary>
        public UInt16 EmbedText(string key, string message, string path, string pathOutput, UInt16 watermarkStrength)
        {
            if (string.IsNullOrEmpty(key) || key.Length < MinimumKeyLength) return 1;
            MagickImage image;
            try
            {
                image = new MagickImage(path);
            }
            catch (MagickException)
            {
                return 2;
            }
            using (image)
            {
                byte[] text = Encoding.UTF8.GetBytes(message ?? string.Empty);
                if (text.Length > Math.Min(Capacity(image), UInt16.MaxValue)) return 3;

                byte[] payload = new byte[HeaderBytes + text.Length + ChecksumBytes];
                payload[0] = (byte)(text.Length >> 8);
                payload[1] = (byte)text.Length;
                Array.Copy(text, 0, payload, HeaderBytes, text.Length);
                Array.Copy(Checksum(key, text), 0, payload, HeaderBytes + text.Length, ChecksumBytes);
                Scramble(key, payload);

                using (var pixels = image.GetPixels())
                {
                    byte[] data = pixels.ToArray();
                    int channels = (int)image.ChannelCount;
                    for (int bit = 0; bit < payload.Length * 8; bit++)
                    {
                        bool one = (payload[bit / 8] & (0x80 >> (bit % 8))) != 0;
                        for (int r = 0; r < Repeats; r++)
                        {
                            SetBlock(data, (int)image.Width, channels, bit * Repeats + r, BlocksPerRow(image), one);
                        }
                    }
                    pixels.SetPixels(data);
                }
                image.Quality = 95;
                image.Write(pathOutput);
            }
            return 0;
        }

        /// <summary>
        /// The text hidden with key in the image at imagePath, or null when there is none for that key.
        /// </summary>
        public string RecoverText(string key, string imagePath)
        {
            if (string.IsNullOrEmpty(key)) return null;
            using (var image = new MagickImage(imagePath))
            {
                int capacity = Capacity(image);
                if (capacity < 0) return null;
                using (var pixels = image.GetPixels())
                {
                    byte[] data = pixels.ToArray();
                    int channels = (int)image.ChannelCount;
                    int total = HeaderBytes + capacity + ChecksumBytes;
                    byte[] stream = Keystream(key, total);
                    Func<int, byte> readByte = index =>
                    {
                        int value = 0;
                        for (int b = 0; b < 8; b++)
                        {
                            int votes = 0;
                            for (int r = 0; r < Repeats; r++)
                            {
                                if (GetBlock(data, (int)image.Width, channels, (index * 8 + b) * Repeats + r, BlocksPerRow(image))) votes++;
                            }
                            value = (value << 1) | (votes * 2 > Repeats ? 1 : 0);
                        }
                        return (byte)(value ^ stream[index]);
                    };
                    int length = (readByte(0) << 8) | readByte(1);
                    if (length > capacity) return null;
                    byte[] text = new byte[length];
                    for (int i = 0; i < length; i++) text[i] = readByte(HeaderBytes + i);
                    byte[] expected = Checksum(key, text);
                    for (int i = 0; i < ChecksumBytes; i++)
                    {
                        if (readByte(HeaderBytes + length + i) != expected[i]) return null;
                    }
                    return Encoding.UTF8.GetString(text);
                }
            }
        }

        private static int BlocksPerRow(MagickImage image) => (int)image.Width / BlockSize;

        private static int Capacity(MagickImage image)
        {
            int blocks = BlocksPerRow(image) * ((int)image.Height / BlockSize);
            return blocks / Repeats / 8 - HeaderBytes - ChecksumBytes;
        }

        private static double BlockLuminance(byte[] data, int width, int channels, int x0, int y0)
        {
            double sum = 0;
            for (int y = y0; y < y0 + BlockSize; y++)
            {
                for (int x = x0; x < x0 + BlockSize; x++)
                {
                    int p = (y * width + x) * channels;
                    sum += channels >= 3 ? 0.299 * data[p] + 0.587 * data[p + 1] + 0.114 * data[p + 2] : data[p];
                }
            }
            return sum / (BlockSize * BlockSize);
        }

        // Blocks are spread over the image in a fixed order: consecutive bits fall far apart.
        private static void BlockOrigin(int block, int blocksPerRow, out int x0, out int y0)
        {
            x0 = block % blocksPerRow * BlockSize;
            y0 = block / blocksPerRow * BlockSize;
        }

        private static void SetBlock(byte[] data, int width, int channels, int block, int blocksPerRow, bool one)
        {
            BlockOrigin(block, blocksPerRow, out int x0, out int y0);
            double offset = one ? Step / 2 : 0;
            for (int attempt = 0; attempt < 3; attempt++)
            {
                double mean = BlockLuminance(data, width, channels, x0, y0);
                double target = Math.Round((mean - offset) / Step) * Step + offset;
                if (target < Step) target += Step;
                if (target > 255 - Step) target -= Step;
                int shift = (int)Math.Round(target - mean);
                if (shift == 0) return;
                for (int y = y0; y < y0 + BlockSize; y++)
                {
                    for (int x = x0; x < x0 + BlockSize; x++)
                    {
                        int p = (y * width + x) * channels;
                        for (int c = 0; c < (channels >= 3 ? 3 : 1); c++)
                        {
                            data[p + c] = (byte)Math.Max(0, Math.Min(255, data[p + c] + shift));
                        }
                    }
                }
            }
        }

        private static bool GetBlock(byte[] data, int width, int channels, int block, int blocksPerRow)
        {
            BlockOrigin(block, blocksPerRow, out int x0, out int y0);
            double rest = BlockLuminance(data, width, channels, x0, y0) % Step;
            return rest >= Step / 4 && rest < Step * 3 / 4;
        }

        private static byte[] Keystream(string key, int length)
        {
            byte[] stream = new byte[length];
            byte[] seed = SHA256.HashData(Encoding.UTF8.GetBytes(key));
            for (int counter = 0; counter * 32 < length; counter++)
            {
                byte[] input = new byte[seed.Length + 4];
                Array.Copy(seed, input, seed.Length);
                BitConverter.GetBytes(counter).CopyTo(input, seed.Length);
                byte[] block = SHA256.HashData(input);
                Array.Copy(block, 0, stream, counter * 32, Math.Min(32, length - counter * 32));
            }
            return stream;
        }

        private static void Scramble(string key, byte[] payload)
        {
            byte[] stream = Keystream(key, payload.Length);
            for (int i = 0; i < payload.Length; i++) payload[i] ^= stream[i];
        }

        private static byte[] Checksum(string key, byte[] text)
        {
            using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(key)))
            {
                return hmac.ComputeHash(text);
            }
        }
    }
}
