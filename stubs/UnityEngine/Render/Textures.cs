// Stand-in for UnityEngine.Texture, RenderTexture, Texture2D and Cubemap (Unity is not available here): RGBA8 pixel buffers, nothing drawn.
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, Default = 7 }

	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture : Object
	{
		[SerializeField] private int m_Width;
		[SerializeField] private int m_Height;
		internal byte[] pixels;

		public int width { get { return m_Width; } }
		public int height { get { return m_Height; } }

		protected void Allocate(int w, int h)
		{
			m_Width = w;
			m_Height = h;
			pixels = new byte[w * h * 4];
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }
		public int depth { get; set; }
		public RenderTextureFormat format { get; private set; }
		public int antiAliasing { get; set; } = 1;

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			Allocate(width, height);
			this.depth = depth;
			this.format = format;
		}
	}

	public class Texture2D : Texture
	{
		public TextureFormat format { get; private set; }

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			Allocate(width, height);
			format = textureFormat;
		}

		// Rows are stored bottom-up like Unity; the source rect is in the active render texture's pixels.
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
		{
			// With no active render texture this returns with nothing copied, while Unity reads
			// from the screen instead; recalculateMipMaps is ignored.
			RenderTexture src = RenderTexture.active;
			if (src == null || src.pixels == null) return;
			int sx = (int)source.x, sy = (int)source.y, w = (int)source.width, h = (int)source.height;
			for (int row = 0; row < h; row++)
			{
				int fy = sy + row, ty = destY + row;
				if (fy < 0 || fy >= src.height || ty < 0 || ty >= height) continue;
				for (int col = 0; col < w; col++)
				{
					int fx = sx + col, tx = destX + col;
					if (fx < 0 || fx >= src.width || tx < 0 || tx >= width) continue;
					System.Buffer.BlockCopy(src.pixels, (fy * src.width + fx) * 4, pixels, (ty * width + tx) * 4, 4);
				}
			}
		}

		/// <summary>
		/// Does nothing: Unity uploads the changed pixels to the GPU here, but this stub has no GPU
		/// copy to update.
		/// </summary>
		public void Apply() { }

		public byte[] EncodeToPNG()
		{
			var idat = new MemoryStream();
			using (var z = new ZLibStream(idat, CompressionLevel.Fastest, true))
			{
				for (int y = height - 1; y >= 0; y--)
				{
					z.WriteByte(0);
					z.Write(pixels, y * width * 4, width * 4);
				}
			}
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			var ihdr = new byte[13];
			WriteBE(ihdr, 0, (uint)width);
			WriteBE(ihdr, 4, (uint)height);
			ihdr[8] = 8;
			ihdr[9] = 6;
			WriteChunk(png, "IHDR", ihdr);
			WriteChunk(png, "IDAT", idat.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void WriteBE(byte[] b, int at, uint v)
		{
			b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
		}

		static uint[] crcTable;

		static void WriteChunk(Stream s, string type, byte[] data)
		{
			if (crcTable == null)
			{
				crcTable = new uint[256];
				for (uint n = 0; n < 256; n++)
				{
					uint c = n;
					for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					crcTable[n] = c;
				}
			}
			var head = new byte[8];
			WriteBE(head, 0, (uint)data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			uint crc = 0xFFFFFFFFu;
			for (int i = 4; i < 8; i++) crc = crcTable[(crc ^ head[i]) & 0xFF] ^ (crc >> 8);
			foreach (byte b in data) crc = crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
			var tail = new byte[4];
			WriteBE(tail, 0, crc ^ 0xFFFFFFFFu);
			s.Write(head);
			s.Write(data);
			s.Write(tail);
		}
	}

	public class Cubemap : Texture
	{
	}
}
