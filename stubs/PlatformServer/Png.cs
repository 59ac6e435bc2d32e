// Stands in for the trading platform's server (which can't be had here): the small PNG images it serves
// (captcha, asset logos, language flags), drawn with a 5x7 font and written as plain RGB PNG.
using System.IO.Compression;
using System.Text;

namespace PlatformServer;

public class Png
{
	readonly int mW, mH; readonly byte[] mPix;
	public Png(int w, int h, (byte, byte, byte) bg) { mW = w; mH = h; mPix = new byte[w * h * 3]; Fill(0, 0, w, h, bg); }

	public void Fill(int x, int y, int w, int h, (byte R, byte G, byte B) c)
	{
		for (int j = Math.Max(0, y); j < Math.Min(mH, y + h); j++)
			for (int i = Math.Max(0, x); i < Math.Min(mW, x + w); i++) { int p = (j * mW + i) * 3; mPix[p] = c.R; mPix[p + 1] = c.G; mPix[p + 2] = c.B; }
	}

	// Glyphs: seven rows of five bits each.
	static readonly Dictionary<char, int[]> sFont = new()
	{
		['0'] = new[] { 14, 17, 19, 21, 25, 17, 14 }, ['1'] = new[] { 4, 12, 4, 4, 4, 4, 14 }, ['2'] = new[] { 14, 17, 1, 2, 4, 8, 31 },
		['3'] = new[] { 31, 2, 4, 2, 1, 17, 14 }, ['4'] = new[] { 2, 6, 10, 18, 31, 2, 2 }, ['5'] = new[] { 31, 16, 30, 1, 1, 17, 14 },
		['6'] = new[] { 6, 8, 16, 30, 17, 17, 14 }, ['7'] = new[] { 31, 1, 2, 4, 8, 8, 8 }, ['8'] = new[] { 14, 17, 17, 14, 17, 17, 14 },
		['9'] = new[] { 14, 17, 17, 15, 1, 2, 12 }, ['A'] = new[] { 14, 17, 17, 31, 17, 17, 17 }, ['B'] = new[] { 30, 17, 17, 30, 17, 17, 30 },
		['C'] = new[] { 14, 17, 16, 16, 16, 17, 14 }, ['D'] = new[] { 30, 17, 17, 17, 17, 17, 30 }, ['E'] = new[] { 31, 16, 16, 30, 16, 16, 31 },
		['F'] = new[] { 31, 16, 16, 30, 16, 16, 16 }, ['G'] = new[] { 14, 17, 16, 23, 17, 17, 15 }, ['H'] = new[] { 17, 17, 17, 31, 17, 17, 17 },
		['I'] = new[] { 14, 4, 4, 4, 4, 4, 14 }, ['J'] = new[] { 7, 2, 2, 2, 2, 18, 12 }, ['K'] = new[] { 17, 18, 20, 24, 20, 18, 17 },
		['L'] = new[] { 16, 16, 16, 16, 16, 16, 31 }, ['M'] = new[] { 17, 27, 21, 21, 17, 17, 17 }, ['N'] = new[] { 17, 17, 25, 21, 19, 17, 17 },
		['O'] = new[] { 14, 17, 17, 17, 17, 17, 14 }, ['P'] = new[] { 30, 17, 17, 30, 16, 16, 16 }, ['Q'] = new[] { 14, 17, 17, 17, 21, 18, 13 },
		['R'] = new[] { 30, 17, 17, 30, 20, 18, 17 }, ['S'] = new[] { 15, 16, 16, 14, 1, 1, 30 }, ['T'] = new[] { 31, 4, 4, 4, 4, 4, 4 },
		['U'] = new[] { 17, 17, 17, 17, 17, 17, 14 }, ['V'] = new[] { 17, 17, 17, 17, 17, 10, 4 }, ['W'] = new[] { 17, 17, 17, 21, 21, 21, 10 },
		['X'] = new[] { 17, 17, 10, 4, 10, 17, 17 }, ['Y'] = new[] { 17, 17, 10, 4, 4, 4, 4 }, ['Z'] = new[] { 31, 1, 2, 4, 8, 16, 31 },
	};

	public void Text(string s, int x, int y, int scale, (byte, byte, byte) c, Random jitter = null)
	{
		foreach (char ch in s.ToUpperInvariant())
		{
			int dy = jitter == null ? 0 : jitter.Next(-scale, scale + 1);
			if (sFont.TryGetValue(ch, out var rows))
				for (int r = 0; r < 7; r++)
					for (int b = 0; b < 5; b++)
						if ((rows[r] >> (4 - b) & 1) != 0) Fill(x + b * scale, y + dy + r * scale, scale, scale, c);
			x += 6 * scale;
		}
	}

	public byte[] Encode()
	{
		var raw = new MemoryStream();
		for (int y = 0; y < mH; y++) { raw.WriteByte(0); raw.Write(mPix, y * mW * 3, mW * 3); }
		var z = new MemoryStream();
		using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
		var png = new MemoryStream();
		png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
		var ihdr = new byte[13];
		Be(ihdr, 0, mW); Be(ihdr, 4, mH); ihdr[8] = 8; ihdr[9] = 2;
		Chunk(png, "IHDR", ihdr); Chunk(png, "IDAT", z.ToArray()); Chunk(png, "IEND", Array.Empty<byte>());
		return png.ToArray();
	}

	static void Be(byte[] b, int o, int v) { b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v; }

	static void Chunk(Stream s, string type, byte[] data)
	{
		var head = new byte[8]; Be(head, 0, data.Length); Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
		s.Write(head); s.Write(data);
		uint crc = 0xFFFFFFFF;
		foreach (byte b in head.Skip(4).Concat(data))
		{
			crc ^= b;
			for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
		}
		var c = new byte[4]; Be(c, 0, (int)~crc); s.Write(c);
	}
}
