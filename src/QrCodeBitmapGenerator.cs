/*
 * Turns a text string into a QR code image: the text is UTF-8 encoded, the smallest fitting symbol
 * is chosen from a fixed medium-error-correction table for versions 1 to 10, and the bytes are
 * framed as byte-mode data codewords, padded, extended with Reed-Solomon error correction per
 * block and interleaved. Two same-sized grids are shared by the drawing steps: modules holds dark
 * or light values, and functionModules marks cells that fixed patterns own. Fixed patterns must be
 * drawn before the codewords, because codeword placement and masking skip every marked cell. Each
 * of the eight masks is tried on a copy and scored, and the lowest-penalty grid is rendered to a
 * Bitmap.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;

namespace DorraBex
{
    /// <summary>
    /// All grids in this class are indexed [x, y], with x the column and y the row, and every
    /// helper takes both grids so that it can read or set the reserved-cell marks.
    /// </summary>
    internal static class QrCodeBitmapGenerator
    {
        /// <summary>
        /// Throws ArgumentException for null, empty or whitespace text, and for text whose UTF-8
        /// form is too long for version 10; the returned Bitmap is not disposed here, so the caller
        /// owns it.
        /// </summary>
        public static Bitmap CreateBitmap(string text, int requestedSize)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                throw new ArgumentException("QR text is required.", "text");
            }

            // The length limit is counted in UTF-8 bytes rather than characters, so non-ASCII text
            // fits fewer characters.
            byte[] dataBytes = Encoding.UTF8.GetBytes(text);
            VersionInfo versionInfo = SelectVersion(dataBytes.Length);
            byte[] codewords = AddErrorCorrectionAndInterleave(CreateDataCodewords(dataBytes, versionInfo), versionInfo);
            bool[,] functionModules = new bool[versionInfo.Size, versionInfo.Size];
            bool[,] modules = new bool[versionInfo.Size, versionInfo.Size];

            // Reserves the fixed patterns first so that DrawCodewords and ApplyMask leave those
            // cells untouched.
            DrawFunctionPatterns(modules, functionModules, versionInfo);
            DrawCodewords(modules, functionModules, codewords);

            int bestMask = 0;
            int bestPenalty = int.MaxValue;
            bool[,] bestModules = null;
            // Every mask works on its own clone of the unmasked grid, and the strict less-than
            // keeps the lowest-numbered mask when two penalties tie.
            for (int mask = 0; mask < 8; mask++)
            {
                bool[,] candidate = CloneModules(modules);
                ApplyMask(candidate, functionModules, mask);
                // Format bits are rewritten for each candidate because they encode the mask number
                // and also change the penalty score; the cells were already reserved earlier, so
                // this call does not mark them again.
                DrawFormatBits(candidate, functionModules, mask, false);
                int penalty = CalculatePenalty(candidate);
                if (penalty < bestPenalty)
                {
                    bestPenalty = penalty;
                    bestMask = mask;
                    bestModules = candidate;
                }
            }

            // Falls back to masking the original grid with mask 0 if no candidate scored below
            // int.MaxValue.
            if (bestModules == null)
            {
                bestModules = modules;
                ApplyMask(bestModules, functionModules, bestMask);
                DrawFormatBits(bestModules, functionModules, bestMask, false);
            }

            return RenderBitmap(bestModules, requestedSize);
        }

        /// <summary>
        /// Returns the first table entry whose data capacity holds a 4-bit mode indicator, the
        /// character count and 8 bits per byte. For a 50-byte string that is 4 + 8 + 400 = 412
        /// bits: version 3 offers 44 × 8 = 352 bits and is skipped, and version 4 offers 64 × 8 =
        /// 512 bits and is chosen.
        /// </summary>
        private static VersionInfo SelectVersion(int byteCount)
        {
            foreach (VersionInfo versionInfo in MediumErrorCorrectionVersions)
            {
                // The count field is 8 bits below version 10 and 16 bits at version 10; this must
                // agree with the width that CreateDataCodewords writes.
                int countBits = versionInfo.Version < 10 ? 8 : 16;
                int neededBits = 4 + countBits + byteCount * 8;
                if (neededBits <= versionInfo.DataCodewords * 8)
                {
                    return versionInfo;
                }
            }

            throw new ArgumentException("The online request URL is too long for the built-in QR code generator.");
        }

        /// <summary>
        /// Builds exactly versionInfo.DataCodewords bytes: mode, length, data, up to four
        /// terminator zeros, zero bits up to a byte boundary, then alternating pad bytes. With
        /// version 1 and 10 bytes, 92 bits plus a 4-bit terminator give 12 bytes, and four pad
        /// bytes bring the total to 16.
        /// </summary>
        private static byte[] CreateDataCodewords(byte[] data, VersionInfo versionInfo)
        {
            BitBuffer bits = new BitBuffer();
            // The 4-bit value 0x4 marks the data as byte mode.
            bits.AppendBits(0x4, 4);
            bits.AppendBits(data.Length, versionInfo.Version < 10 ? 8 : 16);
            foreach (byte token in data)
            {
                bits.AppendBits(token, 8);
            }

            int capacityBits = versionInfo.DataCodewords * 8;
            // The terminator is cut short when fewer than four bits of capacity remain, and
            // SelectVersion guarantees that the difference is never negative.
            bits.AppendBits(0, Math.Min(4, capacityBits - bits.Length));
            // Capacity is a whole number of bytes, so padding to a byte boundary can never go past
            // it.
            while (bits.Length % 8 != 0)
            {
                bits.AppendBits(0, 1);
            }

            List<byte> bytes = new List<byte>(bits.ToByteArray());
            // Pad bytes alternate 0xEC, 0x11, 0xEC and so on, starting again with 0xEC on every
            // call.
            byte padByte = 0xEC;
            while (bytes.Count < versionInfo.DataCodewords)
            {
                bytes.Add(padByte);
                padByte = padByte == 0xEC ? (byte)0x11 : (byte)0xEC;
            }
            return bytes.ToArray();
        }

        /// <summary>
        /// Splits the data codewords into blocks of the sizes listed in the table, appends an
        /// equal-length error-correction block to each, and then interleaves the results. Data
        /// bytes are taken column by column across the blocks, and the error-correction bytes
        /// follow in the same way.
        /// </summary>
        private static byte[] AddErrorCorrectionAndInterleave(byte[] dataCodewords, VersionInfo versionInfo)
        {
            List<byte[]> dataBlocks = new List<byte[]>();
            List<byte[]> ecBlocks = new List<byte[]>();
            int offset = 0;
            // Blocks are cut in table order from consecutive ranges of dataCodewords, so the block
            // sizes must add up to the data codeword count.
            foreach (int dataCount in versionInfo.DataCodewordsByBlock)
            {
                byte[] dataBlock = new byte[dataCount];
                Array.Copy(dataCodewords, offset, dataBlock, 0, dataCount);
                offset += dataCount;
                dataBlocks.Add(dataBlock);
                ecBlocks.Add(ComputeReedSolomonRemainder(dataBlock, versionInfo.EcCodewordsPerBlock));
            }

            List<byte> interleaved = new List<byte>(versionInfo.TotalCodewords);
            int maxDataCount = 0;
            foreach (byte[] dataBlock in dataBlocks)
            {
                maxDataCount = Math.Max(maxDataCount, dataBlock.Length);
            }
            // Blocks can differ in length by one; for version 8 (38, 38, 39, 39), index 38 takes
            // bytes only from the last two blocks.
            for (int index = 0; index < maxDataCount; index++)
            {
                foreach (byte[] dataBlock in dataBlocks)
                {
                    if (index < dataBlock.Length)
                    {
                        interleaved.Add(dataBlock[index]);
                    }
                }
            }
            // All error-correction blocks have the same length, so no length check is needed here.
            for (int index = 0; index < versionInfo.EcCodewordsPerBlock; index++)
            {
                foreach (byte[] ecBlock in ecBlocks)
                {
                    interleaved.Add(ecBlock[index]);
                }
            }
            return interleaved.ToArray();
        }

        /// <summary>
        /// Computes the remainder of the data polynomial, shifted up by degree, divided by the
        /// generator over GF(256), using a shift register of degree bytes. Each input byte is XORed
        /// with the leading remainder byte to form the factor, the register shifts left, and the
        /// generator's non-leading coefficients scaled by that factor are XORed in.
        /// </summary>
        private static byte[] ComputeReedSolomonRemainder(byte[] data, int degree)
        {
            byte[] generator = ComputeReedSolomonGenerator(degree);
            byte[] result = new byte[degree];
            foreach (byte token in data)
            {
                // The generator's leading coefficient is always 1, so index 0 is skipped and
                // generator[index + 1] is used below.
                int factor = token ^ result[0];
                Array.Copy(result, 1, result, 0, degree - 1);
                result[degree - 1] = 0;
                for (int index = 0; index < degree; index++)
                {
                    result[index] ^= GaloisMultiply(generator[index + 1], factor);
                }
            }
            return result;
        }

        /// <summary>
        /// Multiplies out (x + 2^0)(x + 2^1)...(x + 2^(degree-1)) over GF(256), where addition is
        /// XOR, and stores the degree + 1 coefficients highest power first, starting with 1.
        /// </summary>
        private static byte[] ComputeReedSolomonGenerator(int degree)
        {
            byte[] result = new byte[] { 1 };
            for (int term = 0; term < degree; term++)
            {
                byte[] next = new byte[result.Length + 1];
                byte root = GaloisPower(2, term);
                for (int index = 0; index < result.Length; index++)
                {
                    next[index] ^= result[index];
                    // Each factor adds one coefficient: a term keeps its place from the x part and
                    // moves one place down when multiplied by root.
                    next[index + 1] ^= GaloisMultiply(result[index], root);
                }
                result = next;
            }
            return result;
        }

        /// <summary>
        /// Square-and-multiply in GF(256); for exponent 5 (binary 101) the result is value ×
        /// value^4.
        /// </summary>
        private static byte GaloisPower(int value, int exponent)
        {
            byte result = 1;
            byte squared = (byte)value;
            while (exponent > 0)
            {
                if ((exponent & 1) != 0)
                {
                    result = GaloisMultiply(result, squared);
                }
                squared = GaloisMultiply(squared, squared);
                exponent >>= 1;
            }
            return result;
        }

        /// <summary>
        /// Carry-less multiplication of two field bytes: for each set bit of y the current x is
        /// XORed in, and x is doubled after each bit, with eight iterations covering all bits of a
        /// byte.
        /// </summary>
        private static byte GaloisMultiply(int x, int y)
        {
            int z = 0;
            for (int bit = 7; bit >= 0; bit--)
            {
                if ((y & 1) != 0)
                {
                    z ^= x;
                }
                // When doubling pushes out the top bit, XORing 0x1D reduces the result back into
                // the field, so x always stays one byte.
                bool carry = (x & 0x80) != 0;
                x = (x << 1) & 0xFF;
                if (carry)
                {
                    x ^= 0x1D;
                }
                y >>= 1;
            }
            return (byte)z;
        }

        /// <summary>
        /// Draws and marks the finder patterns, timing lines, alignment patterns and version area,
        /// and reserves the format cells using mask 0 as a placeholder.
        /// </summary>
        private static void DrawFunctionPatterns(bool[,] modules, bool[,] functionModules, VersionInfo versionInfo)
        {
            int size = versionInfo.Size;
            DrawFinderPattern(modules, functionModules, 3, 3);
            DrawFinderPattern(modules, functionModules, size - 4, 3);
            DrawFinderPattern(modules, functionModules, 3, size - 4);

            // Timing lines run along row 6 and column 6 between the finders, dark at even indices,
            // and the same cells are written for both lines.
            for (int index = 8; index < size - 8; index++)
            {
                bool dark = (index % 2 == 0);
                SetFunctionModule(modules, functionModules, index, 6, dark);
                SetFunctionModule(modules, functionModules, 6, index, dark);
            }

            // The table is indexed by version minus 1, and every listed coordinate is used both as
            // x and as y, so version 1 has no alignment patterns.
            int[] positions = AlignmentPatternPositions[versionInfo.Version - 1];
            for (int iy = 0; iy < positions.Length; iy++)
            {
                for (int ix = 0; ix < positions.Length; ix++)
                {
                    int cx = positions[ix];
                    int cy = positions[iy];
                    // These three combinations fall on the finder corners and are skipped, so the
                    // alignment patterns never overwrite a finder.
                    if (cx == 6 && cy == 6)
                    {
                        continue;
                    }
                    if (cx == 6 && cy == size - 7)
                    {
                        continue;
                    }
                    if (cx == size - 7 && cy == 6)
                    {
                        continue;
                    }
                    DrawAlignmentPattern(modules, functionModules, cx, cy);
                }
            }

            // The format cells have to be marked now so that codewords avoid them; the real mask
            // value is written later in the mask loop.
            DrawFormatBits(modules, functionModules, 0, true);
            DrawVersionBits(modules, functionModules, versionInfo.Version);
        }

        /// <summary>
        /// Paints a 9×9 area around the centre, clipped to the grid: the centre 3×3 and the ring at
        /// distance 3 are dark, and the rings at distances 2 and 4 are light. The outer light ring
        /// separates the finder from the data.
        /// </summary>
        private static void DrawFinderPattern(bool[,] modules, bool[,] functionModules, int centerX, int centerY)
        {
            for (int dy = -4; dy <= 4; dy++)
            {
                for (int dx = -4; dx <= 4; dx++)
                {
                    int x = centerX + dx;
                    int y = centerY + dy;
                    int distance = Math.Max(Math.Abs(dx), Math.Abs(dy));
                    // Distances 0, 1 and 3 come out dark, giving the dark-light-dark-light banding
                    // of the finder and its separator.
                    bool dark = distance != 2 && distance != 4;
                    if (0 <= x && x < modules.GetLength(0) && 0 <= y && y < modules.GetLength(1))
                    {
                        SetFunctionModule(modules, functionModules, x, y, dark);
                    }
                }
            }
        }

        /// <summary>
        /// Paints a 5×5 pattern with no bounds check: the centre and the outer ring are dark and
        /// the ring at distance 1 is light.
        /// </summary>
        private static void DrawAlignmentPattern(bool[,] modules, bool[,] functionModules, int centerX, int centerY)
        {
            for (int dy = -2; dy <= 2; dy++)
            {
                for (int dx = -2; dx <= 2; dx++)
                {
                    int distance = Math.Max(Math.Abs(dx), Math.Abs(dy));
                    SetFunctionModule(modules, functionModules, centerX + dx, centerY + dy, distance != 1);
                }
            }
        }

        /// <summary>
        /// Encodes the mask as 15 format bits and writes two copies, one around the top-left finder
        /// and one split between the top-right and bottom-left edges. markFunction is true only for
        /// the reservation pass.
        /// </summary>
        private static void DrawFormatBits(bool[,] modules, bool[,] functionModules, int mask, bool markFunction)
        {
            int size = modules.GetLength(0);
            int data = mask;
            // Computes a 10-bit BCH remainder by long division over GF(2), clearing bits 14 down
            // to 10 with the shifted generator.
            int rem = data << 10;
            for (int bit = 14; bit >= 10; bit--)
            {
                if (((rem >> bit) & 1) != 0)
                {
                    rem ^= 0x537 << (bit - 10);
                }
            }
            // The 5 data bits and 10 check bits are XORed with a fixed mask; for mask 0 the data
            // and remainder are both 0, so bits is just 0x5412.
            int bits = ((data << 10) | rem) ^ 0x5412;

            for (int index = 0; index <= 5; index++)
            {
                SetFormatModule(modules, functionModules, 8, index, ((bits >> index) & 1) != 0, markFunction);
            }
            // Row 6 is skipped here, and column 6 is skipped in the loop below, because those
            // cells belong to the timing lines.
            SetFormatModule(modules, functionModules, 8, 7, ((bits >> 6) & 1) != 0, markFunction);
            SetFormatModule(modules, functionModules, 8, 8, ((bits >> 7) & 1) != 0, markFunction);
            SetFormatModule(modules, functionModules, 7, 8, ((bits >> 8) & 1) != 0, markFunction);
            // Bits 9 to 14 go to columns 5 down to 0 on row 8.
            for (int index = 9; index < 15; index++)
            {
                SetFormatModule(modules, functionModules, 14 - index, 8, ((bits >> index) & 1) != 0, markFunction);
            }

            // The second copy puts bits 0 to 7 along row 8 leftward from the right edge, and bits
            // 8 to 14 down column 8 at rows size-7 to size-1.
            for (int index = 0; index < 8; index++)
            {
                SetFormatModule(modules, functionModules, size - 1 - index, 8, ((bits >> index) & 1) != 0, markFunction);
            }
            for (int index = 8; index < 15; index++)
            {
                SetFormatModule(modules, functionModules, 8, size - 15 + index, ((bits >> index) & 1) != 0, markFunction);
            }
            // This cell next to the bottom-left finder is always dark, whatever the mask.
            SetFormatModule(modules, functionModules, 8, size - 8, true, markFunction);
        }

        /// <summary>
        /// Versions below 7 carry no version information. Otherwise 6 version bits plus a 12-bit
        /// BCH remainder form 18 bits, which are written as a 3-wide, 6-tall block near the
        /// top-right and its transpose near the bottom-left.
        /// </summary>
        private static void DrawVersionBits(bool[,] modules, bool[,] functionModules, int version)
        {
            if (version < 7)
            {
                return;
            }

            int rem = version << 12;
            for (int bit = 17; bit >= 12; bit--)
            {
                if (((rem >> bit) & 1) != 0)
                {
                    rem ^= 0x1F25 << (bit - 12);
                }
            }
            int bits = (version << 12) | rem;
            int size = modules.GetLength(0);
            for (int index = 0; index < 18; index++)
            {
                bool dark = ((bits >> index) & 1) != 0;
                // Bit index maps to column size-11 + index % 3 and row index / 3, so bits 0, 1, 2
                // fill the first row of the block.
                int x = size - 11 + (index % 3);
                int y = index / 3;
                SetFunctionModule(modules, functionModules, x, y, dark);
                SetFunctionModule(modules, functionModules, y, x, dark);
            }
        }

        /// <summary>
        /// Places codeword bits most significant first in two-column strips from the right edge
        /// leftward, alternating upward and downward, and within a row the right column comes
        /// before the left. Cells that are already marked are skipped, and any free cells left
        /// after the last bit stay light.
        /// </summary>
        private static void DrawCodewords(bool[,] modules, bool[,] functionModules, byte[] codewords)
        {
            int size = modules.GetLength(0);
            int bitIndex = 0;
            bool upward = true;
            for (int right = size - 1; right >= 1; right -= 2)
            {
                // Column 6 is the vertical timing line, so once the strip reaches it the strip
                // shifts left to cover columns 5 and 4, and the following strips cover 3-2 and
                // 1-0.
                if (right == 6)
                {
                    right--;
                }
                for (int vertical = 0; vertical < size; vertical++)
                {
                    int y = upward ? size - 1 - vertical : vertical;
                    for (int horizontal = 0; horizontal < 2; horizontal++)
                    {
                        int x = right - horizontal;
                        if (functionModules[x, y])
                        {
                            continue;
                        }

                        bool dark = false;
                        // Leftover cells receive light remainder bits instead of reading past the
                        // end of the codewords.
                        if (bitIndex < codewords.Length * 8)
                        {
                            int value = codewords[bitIndex >> 3];
                            dark = ((value >> (7 - (bitIndex & 7))) & 1) != 0;
                            bitIndex++;
                        }
                        modules[x, y] = dark;
                    }
                }
                upward = !upward;
            }
        }

        /// <summary>
        /// Inverts every unmarked cell where the mask formula is true; running it twice with the
        /// same mask restores the grid.
        /// </summary>
        private static void ApplyMask(bool[,] modules, bool[,] functionModules, int mask)
        {
            int size = modules.GetLength(0);
            for (int y = 0; y < size; y++)
            {
                for (int x = 0; x < size; x++)
                {
                    if (functionModules[x, y])
                    {
                        continue;
                    }
                    if (GetMaskBit(mask, x, y))
                    {
                        modules[x, y] = !modules[x, y];
                    }
                }
            }
        }

        /// <summary>
        /// Evaluates mask pattern 0 to 7 at column x and row y; any other number throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static bool GetMaskBit(int mask, int x, int y)
        {
            switch (mask)
            {
                case 0:
                    return ((x + y) % 2) == 0;
                case 1:
                    return (y % 2) == 0;
                case 2:
                    return (x % 3) == 0;
                case 3:
                    return ((x + y) % 3) == 0;
                case 4:
                    return (((x / 3) + (y / 2)) % 2) == 0;
                case 5:
                    return ((x * y % 2) + (x * y % 3)) == 0;
                case 6:
                    return (((x * y % 2) + (x * y % 3)) % 2) == 0;
                case 7:
                    return (((x + y) % 2) + (x * y % 3)) % 2 == 0;
                default:
                    throw new ArgumentOutOfRangeException("mask");
            }
        }

        /// <summary>
        /// Scores a candidate grid, lower being better, as the sum of four terms: long same-colour
        /// runs, 2×2 same-colour blocks, finder-like sequences and the imbalance between dark and
        /// light.
        /// </summary>
        private static int CalculatePenalty(bool[,] modules)
        {
            int size = modules.GetLength(0);
            int penalty = 0;

            for (int y = 0; y < size; y++)
            {
                bool prev = modules[0, y];
                int runLength = 1;
                for (int x = 1; x < size; x++)
                {
                    if (modules[x, y] == prev)
                    {
                        runLength++;
                    }
                    else
                    {
                        // A run of length n ≥ 5 adds n − 2, so a run of 5 costs 3 and a run of 7
                        // costs 5; the check after the loop counts a run that reaches the row's
                        // end.
                        if (runLength >= 5)
                        {
                            penalty += runLength - 2;
                        }
                        prev = modules[x, y];
                        runLength = 1;
                    }
                }
                if (runLength >= 5)
                {
                    penalty += runLength - 2;
                }
            }

            for (int x = 0; x < size; x++)
            {
                bool prev = modules[x, 0];
                int runLength = 1;
                for (int y = 1; y < size; y++)
                {
                    if (modules[x, y] == prev)
                    {
                        runLength++;
                    }
                    else
                    {
                        if (runLength >= 5)
                        {
                            penalty += runLength - 2;
                        }
                        prev = modules[x, y];
                        runLength = 1;
                    }
                }
                if (runLength >= 5)
                {
                    penalty += runLength - 2;
                }
            }

            // Each 2×2 square of one colour adds 3, and overlapping squares are counted
            // separately, so a 3×3 solid area adds 12.
            for (int y = 0; y < size - 1; y++)
            {
                for (int x = 0; x < size - 1; x++)
                {
                    bool value = modules[x, y];
                    if (value == modules[x + 1, y] && value == modules[x, y + 1] && value == modules[x + 1, y + 1])
                    {
                        penalty += 3;
                    }
                }
            }

            // The window start stops at size − 11 so that the 11-module pattern check stays inside
            // the grid; each match in either direction adds 40.
            for (int y = 0; y < size; y++)
            {
                for (int x = 0; x <= size - 11; x++)
                {
                    if (HasFinderLikePattern(modules, x, y, true))
                    {
                        penalty += 40;
                    }
                }
            }
            for (int x = 0; x < size; x++)
            {
                for (int y = 0; y <= size - 11; y++)
                {
                    if (HasFinderLikePattern(modules, x, y, false))
                    {
                        penalty += 40;
                    }
                }
            }

            int darkCount = 0;
            foreach (bool value in modules)
            {
                if (value)
                {
                    darkCount++;
                }
            }
            int totalCount = size * size;
            // Integer division rounds the imbalance down to 10-point steps: for 441 modules with
            // 250 dark, |5000 − 4410| = 590, 590 / 441 = 1, giving 10.
            penalty += Math.Abs(darkCount * 20 - totalCount * 10) / totalCount * 10;

            return penalty;
        }

        /// <summary>
        /// Checks whether the 11 modules starting at (x, y), along a row or down a column, match
        /// dark-light-dark-dark-dark-light-dark followed by four light modules, or that sequence
        /// reversed.
        /// </summary>
        private static bool HasFinderLikePattern(bool[,] modules, int x, int y, bool horizontal)
        {
            bool[] pattern = new bool[] { true, false, true, true, true, false, true, false, false, false, false };
            bool forward = true;
            bool reverse = true;
            for (int index = 0; index < pattern.Length; index++)
            {
                bool moduleValue = horizontal ? modules[x + index, y] : modules[x, y + index];
                forward &= moduleValue == pattern[index];
                reverse &= moduleValue == pattern[pattern.Length - 1 - index];
            }
            return forward || reverse;
        }

        /// <summary>
        /// Draws each dark module as a scale×scale black square inside a white quiet zone 4 modules
        /// wide; the result is sized to whole modules, so it can be smaller than requestedSize, or
        /// larger when requestedSize is very small.
        /// </summary>
        private static Bitmap RenderBitmap(bool[,] modules, int requestedSize)
        {
            int size = modules.GetLength(0);
            int quietZone = 4;
            // The scale is at least 2 pixels per module; for a 33-module grid and a requested 300
            // pixels, 300 / 41 = 7, giving a 287×287 bitmap.
            int scale = Math.Max(2, requestedSize / (size + quietZone * 2));
            int bitmapSize = (size + quietZone * 2) * scale;
            Bitmap bitmap = new Bitmap(bitmapSize, bitmapSize);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            using (Brush light = new SolidBrush(Color.White))
            using (Brush dark = new SolidBrush(Color.Black))
            {
                graphics.Clear(Color.White);
                graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;
                for (int y = 0; y < size; y++)
                {
                    for (int x = 0; x < size; x++)
                    {
                        if (modules[x, y])
                        {
                            graphics.FillRectangle(dark, (x + quietZone) * scale, (y + quietZone) * scale, scale, scale);
                        }
                    }
                }
            }
            return bitmap;
        }

        private static bool[,] CloneModules(bool[,] source)
        {
            int width = source.GetLength(0);
            int height = source.GetLength(1);
            bool[,] copy = new bool[width, height];
            // Array.Copy handles multidimensional arrays of the same shape by copying all elements
            // in row-major order.
            Array.Copy(source, copy, source.Length);
            return copy;
        }

        private static void SetFunctionModule(bool[,] modules, bool[,] functionModules, int x, int y, bool dark)
        {
            modules[x, y] = dark;
            functionModules[x, y] = true;
        }

        /// <summary>
        /// Unlike SetFunctionModule, this only marks the cell when asked, so the mask loop can
        /// rewrite format cells without touching the reserved set.
        /// </summary>
        private static void SetFormatModule(bool[,] modules, bool[,] functionModules, int x, int y, bool dark, bool markFunction)
        {
            modules[x, y] = dark;
            if (markFunction)
            {
                functionModules[x, y] = true;
            }
        }

        /// <summary>
        /// Holds the per-version layout for one error-correction level: total codewords,
        /// error-correction codewords per block, and one data length per block.
        /// </summary>
        private sealed class VersionInfo
        {
            public VersionInfo(int version, int totalCodewords, int ecCodewordsPerBlock, params int[] dataCodewordsByBlock)
            {
                Version = version;
                TotalCodewords = totalCodewords;
                EcCodewordsPerBlock = ecCodewordsPerBlock;
                DataCodewordsByBlock = dataCodewordsByBlock;
            }

            public int Version { get; private set; }
            public int TotalCodewords { get; private set; }
            public int EcCodewordsPerBlock { get; private set; }
            public int[] DataCodewordsByBlock { get; private set; }
            /// <summary>
            /// Side length in modules grows by 4 per version, so version 1 is 21 and version 10 is
            /// 57.
            /// </summary>
            public int Size { get { return 17 + Version * 4; } }
            /// <summary>
            /// Total minus the error-correction bytes of all blocks; for version 4 that is 100 − 18
            /// × 2 = 64.
            /// </summary>
            public int DataCodewords
            {
                get
                {
                    return TotalCodewords - EcCodewordsPerBlock * DataCodewordsByBlock.Length;
                }
            }
        }

        /// <summary>
        /// Ordered by version, because SelectVersion returns the first entry that fits; the largest
        /// input accepted is 213 bytes, since version 10 holds 216 × 8 bits and 4 + 16 + 8 × 213 =
        /// 1724 ≤ 1728.
        /// </summary>
        private static readonly VersionInfo[] MediumErrorCorrectionVersions = new VersionInfo[]
        {
            new VersionInfo(1, 26, 10, 16),
            new VersionInfo(2, 44, 16, 28),
            new VersionInfo(3, 70, 26, 44),
            new VersionInfo(4, 100, 18, 32, 32),
            new VersionInfo(5, 134, 24, 43, 43),
            new VersionInfo(6, 172, 16, 27, 27, 27, 27),
            new VersionInfo(7, 196, 18, 31, 31, 31, 31),
            new VersionInfo(8, 242, 22, 38, 38, 39, 39),
            new VersionInfo(9, 292, 22, 36, 36, 36, 37, 37),
            new VersionInfo(10, 346, 26, 43, 43, 43, 43, 44)
        };

        /// <summary>
        /// One row per version in the same order as the version table; the first row is empty
        /// because version 1 has no alignment patterns.
        /// </summary>
        private static readonly int[][] AlignmentPatternPositions = new int[][]
        {
            new int[0],
            new int[] { 6, 18 },
            new int[] { 6, 22 },
            new int[] { 6, 26 },
            new int[] { 6, 30 },
            new int[] { 6, 34 },
            new int[] { 6, 22, 38 },
            new int[] { 6, 24, 42 },
            new int[] { 6, 26, 46 },
            new int[] { 6, 28, 50 }
        };

        /// <summary>
        /// Collects bits most significant first, one list entry per bit, until they are packed into
        /// bytes.
        /// </summary>
        private sealed class BitBuffer
        {
            private readonly List<int> bits = new List<int>();

            public int Length { get { return bits.Count; } }

            public void AppendBits(int value, int length)
            {
                // Rejects lengths outside 0 to 31 and any value with set bits at or above length,
                // including negative values.
                if (length < 0 || length > 31 || (value >> length) != 0)
                {
                    throw new ArgumentException("Value does not fit in the requested bit length.");
                }
                for (int bit = length - 1; bit >= 0; bit--)
                {
                    bits.Add((value >> bit) & 1);
                }
            }

            /// <summary>
            /// Packs bits most significant first; when the count is not a multiple of 8, the last
            /// byte's low bits are zero.
            /// </summary>
            public byte[] ToByteArray()
            {
                byte[] result = new byte[(bits.Count + 7) / 8];
                for (int index = 0; index < bits.Count; index++)
                {
                    result[index >> 3] |= (byte)(bits[index] << (7 - (index & 7)));
                }
                return result;
            }
        }
    }
}
