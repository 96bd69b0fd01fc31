/*
 * Compresses and decompresses byte arrays with an LZSS scheme in which each token is a flag bit
 * followed by either an 8-bit literal or an 8-bit window position plus a 4-bit length. Compress
 * and Decompress each build a fresh instance, because the fields hold the bit buffer, window,
 * counters and streams. Both sides prefill the window with byte 32 and start writing at N - F, so
 * a position the encoder emits names the same byte in the decoder's window.
 */
using System.IO;
using System;

namespace Galtarel.Gui {
	public class Compression {

		const int EI = 8;
		const int EJ = 4;
		const int P = 1;
		/// <summary>
		/// N = 256 is the window size and F = 17 the longest match, since the 4-bit length field
		/// holds 0..15 and stores length minus 2.
		/// </summary>
		const int N = 1 << EI;
		const int F = ((1 << EJ) + 1);
		const int EOF = -1;
		int bit_buffer, bit_mask = 128;
		uint codecount, textcount;
		/// <summary>
		/// The encoder uses this as a linear 2N buffer that slides by N, while the decoder uses
		/// only its first N bytes as a ring.
		/// </summary>
		byte[] buffer = new byte[N * 2];
		Stream infile, outfile;

		int fputc(int c, Stream stream) {
			try {
				stream.WriteByte((byte)c);
				return c;
			} catch {
				return -1;
			}
		}

		int fgetc(Stream stream) {
			try {
				return stream.ReadByte();
			} catch {
				return -1;
			}
		}

		void error() {
			Console.WriteLine("Output error\n");
		}

		void putbit1() {
			bit_buffer |= bit_mask;
			putbit0();
		}

		void putbit0() {
			// The mask is shifted before the test, so putbit1 has already ORed in the current bit;
			// after the eighth bit the byte goes out MSB-first and is counted.
			if((bit_mask >>= 1) == 0) {
				if(fputc(bit_buffer, outfile) == -1) {
					error();
				}
				bit_buffer = 0; bit_mask = 128; codecount++;
			}
		}

		void flush_bit_buffer() {
			// A partial byte goes out with its unused low bits zero, and decode stops on them
			// because a zero flag then asks for more bits than remain.
			if(bit_mask != 128) {
				if(fputc(bit_buffer, outfile) == -1) {
					error();
				}
				codecount++;
			}
		}

		void output1(int c) {
			int mask;
			putbit1();
			mask = N;
			while((mask >>= 1) != 0) {
				if((c & mask) != 0)
					putbit1();
				else putbit0();
			}
		}

		void output2(int x, int y) {
			int mask;
			putbit0();
			mask = N;
			while((mask >>= 1) != 0) {
				if((x & mask) != 0)
					putbit1();
				else putbit0();
			}
			mask = (1 << EJ);
			while((mask >>= 1) != 0) {
				if((y & mask) != 0)
					putbit1();
				else putbit0();
			}
		}

		void encode() {
			int i, j, f1, x, y, r, s, bufferend, c;
			for(i = 0; i < N - F; i++)
				buffer[i] = 32;
			for(i = N - F; i < N * 2; i++) {
				if((c = fgetc(infile)) == -1) break;
				buffer[i] = (byte)c; textcount++;
			}
			bufferend = i; r = N - F; s = 0;
			while(r < bufferend) {
				// f1 caps the match so comparisons never run past the bytes loaded.
				f1 = (F <= bufferend - r) ? F : bufferend - r;
				x = 0; y = 1; c = buffer[r];
				// Scans back to s and keeps the longest match; on a tie the nearest match stays
				// because j must exceed y.
				for(i = r - 1; i >= s; i--)
					if(buffer[i] == c) {
						for(j = 1; j < f1; j++)
							if(buffer[i + j] != buffer[r + j]) break;
						if(j > y) {
							x = i; y = j;
						}
					}
				// A literal costs 9 bits and a match costs 13, so only matches of 2 or more are
				// coded, e.g. y = 2 is stored as length 0.
				if(y <= P) output1(c);
				else output2(x & (N - 1), y - 2);
				r += y; s += y;
				// Once r reaches 2N - F = 495, the upper half slides down by N and is refilled,
				// and positions stay equal modulo N, which is why x is masked.
				if(r >= N * 2 - F) {
					for(i = 0; i < N; i++) buffer[i] = buffer[i + N];
					bufferend -= N; r -= N; s -= N;
					while(bufferend < N * 2) {
						if((c = fgetc(infile)) == -1) break;
						buffer[bufferend++] = (byte)c; textcount++;
					}
				}
			}
			flush_bit_buffer();
			Console.WriteLine("text:  {0} bytes\n", textcount);
			// For example, 200 input bytes coded into 150 prints 75%; the zero check covers empty
			// input.
			Console.WriteLine("code:  {0} bytes ({1}%)\n", codecount, textcount == 0 ? 0 : codecount * 100 / textcount);
		}

		int getbit(int n) { /* get n bits */
			int i, x;
			x = 0;
			for(i = 0; i < n; i++) {
				if(mask == 0) {
					// Returns -1 at end of input, dropping any bits already gathered in this call.
					if((buf = fgetc(infile)) == -1) return -1;
					mask = 128;
				}
				x <<= 1;
				if((buf & mask) != 0) x++;
				mask >>= 1;
			}
			return x;
		}
		int buf, mask;

		void decode() { /* Just the reverse of Encode(). */
			int i, j, k, r, c;
			for(i = 0; i < N - F; i++) buffer[i] = 32;
			r = N - F;
			while((c = getbit(1)) != -1) {
				if(c != 0) {
					if((c = getbit(8)) == -1) break;
					fputc(c, outfile);
					buffer[r++] = (byte)c; r &= (N - 1);
				} else {
					if((i = getbit(EI)) == -1) break;
					if((j = getbit(EJ)) == -1) break;
					// Copies j + 2 bytes, the inverse of y - 2; reading the ring while writing it
					// lets a match overlap its own output.
					for(k = 0; k <= j + 1; k++) {
						c = buffer[(i + k) & (N - 1)];
						fputc(c, outfile);
						buffer[r++] = (byte)c; r &= (N - 1);
					}
				}
			}
		}

		public static byte[] Compress(byte[] data) {
			return new Compression().DoCompression(data, true);
		}
		public static byte[] Decompress(byte[] data) {
			return new Compression().DoCompression(data, false);
		}

		private byte[] DoCompression(byte[] data, bool compress) {
			using(Stream inStream = new MemoryStream(data), outStream = new MemoryStream()) {
				infile = inStream;
				outfile = outStream;
				if(compress)
					encode();
				else
					decode();
				byte[]output = new byte[outfile.Length];
				// Seeks back to the start because writing left the position at the end.
				outfile.Seek(0, SeekOrigin.Begin);
				outfile.Read(output, 0, output.Length);
				return output;
			}
		}
	}
}
