/*
 * Runs TrueType-style hinting instructions over the glyph outlines held in a TextLayoutState.
 * Execute walks a byte array from a start index and dispatches each opcode through one switch.
 * Each case pops from or pushes to an operand stack the caller owns, and reads or changes the
 * state: the three vectors, the reference points Phase1 to Phase3, which outline each of the three
 * zone slots names, the loop count Mode, the rounding state, storage and table samples. After each
 * instruction the pointer advances by its OpcodeLengths entry, except for jumps, which set the
 * pointer directly. FDEF bodies go in AltByteBlocks and run through CALL and LOOPCALL; IDEF bodies
 * go in ByteBlocks and run for their opcode through ExecuteUserInstruction. Both kinds re-enter
 * Execute on the same stack and state.
 */
namespace Nevron.Nov.Internal
{
	using System;
	using System.Runtime.CompilerServices;
	using Nevron.Nov.DataStructures;
	using Nevron.Nov.Graphics;

	/// <summary>
	/// Execute and ExecuteUserInstruction keep no state of their own. Everything they change lives
	/// in the TextLayoutState and the operand stack passed in, so nested runs see each other's
	/// effects.
	/// </summary>
	internal class BytecodeInterpreter : ScriptBase
	{
		#region Internal Methods

		/// <summary>
		/// Runs from instructionPointer until the pointer reaches or passes the array's end.
		/// operandStackPointer is the count of live entries and is passed by ref, so pushes and
		/// pops made here and in nested runs are seen by the caller. The caller must size
		/// operandStack for the deepest push. Pops and pushes index it without count checks, so too
		/// few operands or too small an array ends in IndexOutOfRangeException.
		/// </summary>
		internal static int Execute(IBlockStream stream, TextLayoutState environment, int[] operandStack, ref int operandStackPointer, byte[] instructions, int instructionPointer)
		{
			// Null programs are trivial and always terminal
			if (instructions == null)
			{
				return -1;
			}

			// Grab the number of instructions in the program
			int instructionsCount = instructions.Length;

			// Empty programs are trivial and always terminal
			if (instructionsCount == 0)
			{
				return -1;
			}

			// Programs may call functions and instructions that call further programs,
			// so make sure the call stack can take another nested program
			RuntimeHelpers.EnsureSufficientExecutionStack();

			// opLength is shared by the IF and ELSE scans and by the common advance at the end of
			// the loop; each of them sets it before reading it.
			int opLength;

			// The body runs at least once. After the empty check above, the start index must lie
			// inside the array; CALL, LOOPCALL and ExecuteUserInstruction pass 0.
			do
			{
				// Grab the opcode
				byte opCode = instructions[instructionPointer];

				// Each case takes operands by pre-decrementing operandStackPointer and pushes by
				// post-incrementing it, so operands come off in the reverse of their push order. A
				// case ending in break falls to the common advance below. A case ending in
				// continue goes straight to the loop condition and skips the advance.
				switch (opCode)
				{
					// Opcode 0 sets all three vectors to the Y axis (0, 1), and opcode 1 sets them
					// to the X axis (1, 0). Across the cases, SkewVector and ScaleVector are set
					// together, and GPV and MPPEM read SkewVector. OffsetVector is what GFV
					// reports and what UTP and MIRP read.
					case 0: // SVTCA[0]
						{
							environment.ScaleVector.X = 0d;
							environment.ScaleVector.Y = 1d;
							environment.SkewVector.X = 0d;
							environment.SkewVector.Y = 1d;
							environment.OffsetVector.X = 0d;
							environment.OffsetVector.Y = 1d;
						}

						break;

					case 1: // SVTCA[1]
						{
							environment.ScaleVector.X = 1d;
							environment.ScaleVector.Y = 0d;
							environment.SkewVector.X = 1d;
							environment.SkewVector.Y = 0d;
							environment.OffsetVector.X = 1d;
							environment.OffsetVector.Y = 0d;
						}

						break;

					// These set only SkewVector and ScaleVector. OffsetVector keeps its value;
					// SFVTCA (opcodes 4 and 5) sets it on its own.
					case 2: // SPVTCA[0]
						{
							environment.ScaleVector.X = 0d;
							environment.ScaleVector.Y = 1d;
							environment.SkewVector.X = 0d;
							environment.SkewVector.Y = 1d;
						}

						break;

					case 3: // SPVTCA[1]
						{
							environment.ScaleVector.X = 1d;
							environment.ScaleVector.Y = 0d;
							environment.SkewVector.X = 1d;
							environment.SkewVector.Y = 0d;
						}

						break;

					case 4: // SFVTCA[0]
						{
							environment.OffsetVector.X = 0d;
							environment.OffsetVector.Y = 1d;
						}

						break;

					case 5: // SFVTCA[1]
						{
							environment.OffsetVector.X = 1d;
							environment.OffsetVector.Y = 0d;
						}

						break;

					// Base b is read from YOutline and point p from XOutline. Opcode 6 stores (p.X
					// - b.X, p.Y - b.Y), and opcode 7 stores the same vector turned a quarter
					// turn, (b.Y - p.Y, p.X - b.X); the local names dy and dx do not follow these
					// roles. Example: b = (0, 0) and p = (3, 4) give (3, 4) or (-4, 3). The vector
					// is passed to Set without any scaling here.
					case 6: // SPVTL[0]
					case 7: // SPVTL[1]
						{
							int baseIndex;
							int pointIndex;
							double baseLabel, baseAlignment;
							double pointLabel, pointAlignment;
							double dy, dx;

							// Pop out the operands
							baseIndex = operandStack[--operandStackPointer];
							pointIndex = operandStack[--operandStackPointer];

							// Get the labels and alignments
							baseLabel = environment.YOutline.OriginalX[baseIndex];
							baseAlignment = environment.YOutline.OriginalY[baseIndex];

							pointLabel = environment.XOutline.OriginalX[pointIndex];
							pointAlignment = environment.XOutline.OriginalY[pointIndex];

							if (opCode == 7)
							{
								dy = baseAlignment - pointAlignment;
								dx = pointLabel - baseLabel;
							}
							else
							{
								dy = pointLabel - baseLabel;
								dx = pointAlignment - baseAlignment;
							}

							environment.SkewVector.Set(dy, dx);
							environment.ScaleVector.Set(dy, dx);
						}

						break;

					// Unlike SPVTL, the base comes from ActiveOutline; the point still comes from
					// XOutline. Opcode 8 stores p - b, and opcode 9 turns it to (b.Y - p.Y, p.X -
					// b.X), the same quarter turn as SPVTL[1]. Only OffsetVector changes.
					case 8: // SFVTL[0]
					case 9: // SFVTL[1]
						{
							int baseIndex;
							int pointIndex;
							double baseLabel, baseAlignment;
							double pointLabel, pointAlignment;
							double dx, dy, tmp;

							// Pop out the operands
							baseIndex = operandStack[--operandStackPointer];
							pointIndex = operandStack[--operandStackPointer];

							// Get the labels and alignments
							baseLabel = environment.ActiveOutline.OriginalX[baseIndex];
							baseAlignment = environment.ActiveOutline.OriginalY[baseIndex];

							pointLabel = environment.XOutline.OriginalX[pointIndex];
							pointAlignment = environment.XOutline.OriginalY[pointIndex];

							dx = pointLabel - baseLabel;
							dy = pointAlignment - baseAlignment;

							if (opCode == 9)
							{
								tmp = dx;
								dx = -dy;
								dy = tmp;
							}

							environment.OffsetVector.Set(dx, dy);
						}

						break;

					// Y is popped first because X was pushed before it. Both arrive as F2Dot14
					// integers. ScaleVector is then assigned SkewVector, so both carry the same
					// components afterwards.
					case 10: // SPVFS
						{
							double dy;
							double dx;

							// Pop out the operands
							dy = CoordinateConverter.FromF2Dot14(operandStack[--operandStackPointer]);
							dx = CoordinateConverter.FromF2Dot14(operandStack[--operandStackPointer]);

							environment.SkewVector.Set(dx, dy);
							environment.ScaleVector = environment.SkewVector;
						}

						break;

					case 11: // SFVFS
						{
							double dy;
							double dx;

							// Pop out the operands
							dy = CoordinateConverter.FromF2Dot14(operandStack[--operandStackPointer]);
							dx = CoordinateConverter.FromF2Dot14(operandStack[--operandStackPointer]);

							environment.OffsetVector.Set(dx, dy);
						}

						break;

					// Pushes X, then Y, so a later SPVFS pops them back in the order it expects.
					case 12: // GPV
						{
							operandStack[operandStackPointer++] = CoordinateConverter.ToF2Dot14(environment.SkewVector.X);
							operandStack[operandStackPointer++] = CoordinateConverter.ToF2Dot14(environment.SkewVector.Y);
						}

						break;

					case 13: // GFV
						{
							operandStack[operandStackPointer++] = CoordinateConverter.ToF2Dot14(environment.OffsetVector.X);
							operandStack[operandStackPointer++] = CoordinateConverter.ToF2Dot14(environment.OffsetVector.Y);
						}

						break;

					// OffsetVector is set from SkewVector; ScaleVector is not read.
					case 14: // SFVTPV
						{
							environment.OffsetVector = environment.SkewVector;
						}

						break;

					// Pops five values: two point indices for the first line in ActiveOutline, two
					// for the second line in XOutline, and last the index of the point to set in
					// YOutline. When TryIntersect finds no intersection, the point becomes the
					// mean of the four end points. For example, the lines (0,0)-(10,0) and
					// (0,4)-(10,4) give (5, 2). The result is snapped with RoundTo64ths before
					// SetPoint.
					case 15: // ISECT
						{
							int pointIndex1;
							int pointIndex2;

							int joinedPointIndex1;
							int joinedPointIndex2;

							int ptsIndex;

							double x11, y11;
							double x12, y12;

							double x21, y21;
							double x22, y22;

							GlyphOutline2 baseLabels;
							GlyphOutline2 pointLabels;

							Line2D curve1;
							Line2D curve2;

							NPoint point;

							// Pop out the operands
							pointIndex1 = operandStack[--operandStackPointer];
							pointIndex2 = operandStack[--operandStackPointer];

							joinedPointIndex1 = operandStack[--operandStackPointer];
							joinedPointIndex2 = operandStack[--operandStackPointer];

							ptsIndex = operandStack[--operandStackPointer];

							// Get the labels
							baseLabels = environment.ActiveOutline;

							x11 = baseLabels.OriginalX[pointIndex1];
							y11 = baseLabels.OriginalY[pointIndex1];

							x12 = baseLabels.OriginalX[pointIndex2];
							y12 = baseLabels.OriginalY[pointIndex2];

							pointLabels = environment.XOutline;

							x21 = pointLabels.OriginalX[joinedPointIndex1];
							y21 = pointLabels.OriginalY[joinedPointIndex1];

							x22 = pointLabels.OriginalX[joinedPointIndex2];
							y22 = pointLabels.OriginalY[joinedPointIndex2];

							curve1 = Line2D.FromPoints(x11, y11, x12, y12);
							curve2 = Line2D.FromPoints(x21, y21, x22, y22);

							// Get the (x, y) of the joined point
							if (!curve1.TryIntersect(curve2, out point))
							{
								// Lines do not intersect
								point.X = (x11 + x12 + x21 + x22) / 4d;
								point.Y = (y11 + y12 + y21 + y22) / 4d;
							}

							point.X = Rounding.RoundTo64ths(point.X);
							point.Y = Rounding.RoundTo64ths(point.Y);

							environment.YOutline.SetPoint(ptsIndex, point, true);
						}

						break;

					// Phase1, Phase2 and Phase3 are the reference points that the move
					// instructions read and rewrite. MSIRP, MIRP and MDRP leave Phase2 at the old
					// reference and Phase3 at the point they moved.
					case 16: // SRP0
						{
							environment.Phase1 = operandStack[--operandStackPointer];
						}

						break;

					case 17: // SRP1
						{
							environment.Phase2 = operandStack[--operandStackPointer];
						}

						break;

					case 18: // SRP2
						{
							environment.Phase3 = operandStack[--operandStackPointer];
						}

						break;

					// Picks the outline ActiveOutline names: 0 gives BaseOutline and 1 gives
					// AltOutline. Any other value is popped and leaves the selection as it was.
					// SZP1 and SZP2 do the same for XOutline and YOutline, and SZPS does it for
					// all three.
					case 19: // SZP0
						{
							uint mode;

							// Pop out the operand
							mode = (uint)operandStack[--operandStackPointer];

							if (mode == 0)
							{
								environment.ActiveOutline = environment.BaseOutline;
							}
							else if (mode == 1)
							{
								environment.ActiveOutline = environment.AltOutline;
							}
						}

						break;

					case 20: // SZP1
						{
							uint mode;

							// Pop out the operand
							mode = (uint)operandStack[--operandStackPointer];

							if (mode == 0)
							{
								environment.XOutline = environment.BaseOutline;
							}
							else if (mode == 1)
							{
								environment.XOutline = environment.AltOutline;
							}
						}

						break;

					case 21: // SZP2
						{
							uint mode;

							// Pop out the operand
							mode = (uint)operandStack[--operandStackPointer];

							if (mode == 0)
							{
								environment.YOutline = environment.BaseOutline;
							}
							else if (mode == 1)
							{
								environment.YOutline = environment.AltOutline;
							}
						}

						break;

					case 22: // SZPS
						{
							uint mode;

							// Pop out the operand
							mode = (uint)operandStack[--operandStackPointer];

							if (mode == 0)
							{
								environment.ActiveOutline = environment.BaseOutline;
								environment.XOutline = environment.BaseOutline;
								environment.YOutline = environment.BaseOutline;
							}
							else if (mode == 1)
							{
								environment.ActiveOutline = environment.AltOutline;
								environment.XOutline = environment.AltOutline;
								environment.YOutline = environment.AltOutline;
							}
						}

						break;

					// Mode is the repeat count for SHP, SHPIX, IP, ALIGNRP and FLIPPT. Each of
					// these pops that many points and then resets Mode to 1. A negative count is
					// popped and ignored. A count of 0 is stored, so the next of those
					// instructions pops no point.
					case 23: // SLOOP
						{
							int roundPos;

							// Pop out the operand
							roundPos = operandStack[--operandStackPointer];

							if (roundPos < 0)
							{
								break;
							}

							environment.Mode = roundPos;
						}

						break;

					// This group stores a state in environment.Rounding: RTG stores Idle, RTHG
					// Done, RTDG Pending, RUTG Hold, RDTG Resume and ROFF Default2. SROUND stores
					// Paused and S45ROUND stores Stopped.
					case 24: // RTG
						{
							environment.Rounding = ExecutionState.Idle;
						}

						break;

					case 25: // RTHG
						{
							environment.Rounding = ExecutionState.Done;
						}

						break;

					// environment.Scale is the minimum distance that MIRP and MDRP enforce when
					// their 0x08 bit is set. The operand is 26.6 fixed point, at 64 units to a
					// pixel.
					case 26: // SMD
						{
							environment.Scale = ValueConverter.FromF26Dot6(operandStack[--operandStackPointer]);
						}

						break;

					// Reached by running through the true branch of an IF, so the else branch must
					// be skipped by scanning forward to the matching EIF. Nested IF and EIF pairs
					// raise and lower nestingCount, so an inner EIF does not end the scan.
					case 27: // ELSE
						{
							int nestingCount;
							int scanPointer;
							byte currentOpCode;
							byte nextOpCode;

							nestingCount = 1;
							scanPointer = instructionPointer;
							currentOpCode = opCode;

							while (true)
							{
								// The scan steps a whole instruction at a time with the same
								// length rule as the common advance, so push data bytes equal to
								// 88 or 89 are not read as IF or EIF.
								opLength = OpcodeLengths[currentOpCode];

								if (opLength < 0)
								{
									// A negative table entry marks an instruction whose count byte
									// follows the opcode; its length is 2 plus the count times the
									// entry's magnitude. An entry of -2 with a count byte of 3
									// gives 2 - (-2 × 3) = 8 bytes.
									opLength = 2 - opLength * instructions[scanPointer + 1];
								}

								scanPointer += opLength;
								nextOpCode = instructions[scanPointer];

								if (nextOpCode == 88)
								{
									// We are in a nested IF
									++nestingCount;
								}
								else if (nextOpCode == 89)
								{
									// We've reached the end of an IF, decrement the nesting
									if (--nestingCount == 0)
									{
										// We've reached the EIF that closes this ELSE
										break;
									}
								}

								// Advance
								currentOpCode = nextOpCode;
							}

							// The pointer stops on the closing EIF, and the common advance after
							// the switch then adds this ELSE opcode's length entry to it. If no
							// closing EIF follows, the scan runs past the array and throws
							// IndexOutOfRangeException.
							instructionPointer = scanPointer;
						}

						break;

					// The signed offset counts from this instruction's own byte, because continue
					// skips the common advance. An offset of 0 lands on this JMPR again, which
					// then pops another operand.
					case 28: // JMPR
						{
							int sub;

							// Pop out the operand
							sub = operandStack[--operandStackPointer];

							instructionPointer += sub;
						}

						continue;

					// LineWidth is the cut-in threshold. MIAP[1] takes the table value only when
					// it lies within LineWidth of the current position. MIRP with the round bit
					// falls back to the measured distance when the table value differs from it by
					// more than LineWidth.
					case 29: // SCVTCI
						{
							int value;

							// Pop out the operand
							value = operandStack[--operandStackPointer];

							environment.LineWidth = ValueConverter.FromF26Dot6(value);
						}

						break;

					// StrokeOffset and StrokeCoefficient together snap MIRP and MDRP distances:
					// when |d - StrokeCoefficient| < StrokeOffset, d becomes StrokeCoefficient
					// with d's sign. With coefficient 1.0 and offset 0.25, d = 0.9 becomes 1.0,
					// while d = 1.3 is kept.
					case 30: // SSWCI
						{
							environment.StrokeOffset = ValueConverter.FromF26Dot6(operandStack[--operandStackPointer]);
						}

						break;

					// The operand goes through IndexConverter.FromFixed, not the 26.6 conversion
					// that SSWCI uses.
					case 31: // SSW
						{
							environment.StrokeCoefficient = IndexConverter.FromFixed(operandStack[--operandStackPointer]);
						}

						break;

					// Pops the value and pushes it twice, a net growth of one entry.
					case 32: // DUP
						{
							int value;

							// Pop out the operand
							value = operandStack[--operandStackPointer];

							operandStack[operandStackPointer++] = value;
							operandStack[operandStackPointer++] = value;
						}

						break;

					case 33: // POP
						{
							--operandStackPointer;
						}

						break;

					case 34: // CLEAR
						{
							operandStackPointer = 0;
						}

						break;

					// The former top, op1S, is pushed back first, so the value that was second
					// ends on top.
					case 35: // SWAP
						{
							int op1S, op2S;

							// Pop out the 2 operands
							op1S = operandStack[--operandStackPointer];
							op2S = operandStack[--operandStackPointer];

							operandStack[operandStackPointer++] = op1S;
							operandStack[operandStackPointer++] = op2S;
						}

						break;

					// Pushes the count of entries below the new one, so a stack of three values
					// gets 3 on top.
					case 36: // DEPTH
						{
							operandStack[operandStackPointer] = operandStackPointer;
							++operandStackPointer;
						}

						break;

					// Copies, without removing, the entry k places from the top, where k is the
					// popped operand and the top counts as 1. Stack [10, 20, 30] with 2 pushed
					// becomes [10, 20, 30, 20].
					case 37: // CINDEX
						{
							int operandStackIndex;

							// Pop out the operand
							operandStackIndex = operandStack[--operandStackPointer];

							operandStack[operandStackPointer] = operandStack[operandStackPointer - operandStackIndex];
							++operandStackPointer;
						}

						break;

					// Moves the entry n places from the top, with the top counting as 1, onto the
					// top and closes the gap it leaves. The shift loop's last step reads the slot
					// that held n, which the moved entry then overwrites. For example, [a, b, c]
					// with 3 pushed becomes [b, c, a].
					case 38: // MINDEX
						{
							int n;

							int operandStackIndex;
							int operandStackIndexMax;

							int op1S;

							// Pop out the operands
							n = operandStack[--operandStackPointer];

							//	a b c -> b c a
							//	1 2 3	  2 3 1

							operandStackIndex = operandStackPointer - n;
							operandStackIndexMax = operandStackPointer;

							op1S = operandStack[operandStackIndex];

							while (operandStackIndex < operandStackIndexMax)
							{
								operandStack[operandStackIndex] = operandStack[operandStackIndex + 1];
								++operandStackIndex;
							}

							--operandStackPointer;

							operandStack[operandStackPointer++] = op1S;
						}

						break;

					// Pops a point of ActiveOutline, then a point of XOutline, and moves both to
					// the mean of their current distances. Distances of 2.0 and 3.0 both go to
					// 2.5.
					case 39: // ALIGNPTS
						{
							int axisS1;
							int axisS2;

							double axisM1;
							double axisM2;

							double axisM;

							// Pop out the operands
							axisS1 = operandStack[--operandStackPointer];
							axisS2 = operandStack[--operandStackPointer];

							// Calculate the average
							axisM1 = environment.ActiveOutline.GetOriginalDistance(axisS1);
							axisM2 = environment.XOutline.GetOriginalDistance(axisS2);

							axisM = (axisM1 + axisM2) * 0.5;

							environment.ActiveOutline.ShiftAlongNormal(axisS1, axisM);
							environment.XOutline.ShiftAlongNormal(axisS2, axisM);
						}

						break;

					// Opcode 40 has no built-in action here; it runs the IDEF body stored under
					// 40, if there is one. Opcodes 123, 131, 132 and 143, and the unhandled range
					// 144 to 175, behave the same way.
					case 40: // Unknown
						{
							ExecuteUserInstruction(stream, opCode, environment, operandStack, ref operandStackPointer);
						}

						break;

					// Clears the touched flag for each axis along which OffsetVector has a nonzero
					// component; with OffsetVector (1, 0), only TouchedX is cleared. Only
					// ActiveOutline's flags change.
					case 41: // UTP
						{
							int axisS;
							ChannelFlags flags;

							// Pop out the operand
							axisS = operandStack[--operandStackPointer];

							// Grab the value
							flags = environment.ActiveOutline.PointFlags[axisS];

							// Untouch along the freedom vector axes
							if (environment.OffsetVector.X != 0d)
							{
								flags &= ~ChannelFlags.TouchedX;
							}

							if (environment.OffsetVector.Y != 0d)
							{
								flags &= ~ChannelFlags.TouchedY;
							}

							environment.ActiveOutline.PointFlags[axisS] = flags;
						}

						break;

					// Pops the function number, then the count. An unknown function number
					// consumes both operands and does nothing, and a count of 0 runs nothing. Each
					// run starts the stored body at byte 0 on the same stack and state, so values
					// one run leaves behind feed the next.
					case 42: // LOOPCALL
						{
							int entryPoint;
							uint repeatCount;

							ByteBlob program;

							// Pop out the operands
							entryPoint = operandStack[--operandStackPointer];
							repeatCount = (uint)operandStack[--operandStackPointer];

							// If the entry point is invalid, noop
							if (environment.AltByteBlocks.TryGet(entryPoint, out program) == false)
							{
								break;
							}

							while (repeatCount > 0)
							{
								Execute(stream, environment, operandStack, ref operandStackPointer, program.Bytes, 0);

								--repeatCount;
							}
						}

						break;

					// The body is looked up in AltByteBlocks, where FDEF stores it. The nested
					// Execute shares the operand stack, its pointer and the environment, and its
					// -1 result is not used.
					case 43: // CALL
						{
							int entryPoint;
							ByteBlob program;

							// Pop out the operands
							entryPoint = operandStack[--operandStackPointer];

							if (environment.AltByteBlocks.TryGet(entryPoint, out program) == false)
							{
								// Invalid function
								break;
							}

							Execute(stream, environment, operandStack, ref operandStackPointer, program.Bytes, 0);
						}

						break;

					// Stores the body without running it. The bytes after FDEF, up to but not
					// including the ENDF (45), become a new ByteBlob in AltByteBlocks, replacing
					// any body already stored under that number. An FDEF followed directly by ENDF
					// stores an empty array, and calling it returns at once through the
					// empty-program check.
					case 44: // FDEF
						{
							int entryPoint;
							int programStart;

							int programPointer;
							byte[] program;

							int length;

							ByteBlob block;

							// Pop out the operand
							entryPoint = operandStack[--operandStackPointer];

							// Scan the program up to ENDF
							programStart = GetNextInstruction(instructionPointer, instructions);
							programPointer = programStart;

							while (instructions[programPointer] != 45)
							{
								programPointer = GetNextInstruction(programPointer, instructions);
							}

							// Save
							length = programPointer - programStart;

							program = new byte[length];

							NArrayHelpers<byte>.Copy(instructions, programStart, program, 0, length);

							block = new ByteBlob();
							block.Bytes = program;
							environment.AltByteBlocks[entryPoint] = block;

							// The pointer is set to the ENDF, and the common advance then adds
							// this FDEF opcode's length entry to it.
							instructionPointer = programPointer;
						}

						break;

					// Takes the point's current distance. Opcode 47 rounds it with RoundValues[0]
					// before ShiftAlongNormal; opcode 46 passes it unrounded. In both cases the
					// point becomes Phase1 and Phase2.
					case 46: // MDAP[0]
					case 47: // MDAP[1]
						{
							int axisS;
							double axisM;

							// Pop out the operands
							axisS = operandStack[--operandStackPointer];

							// Calculate the axis value to work with
							axisM = environment.ActiveOutline.GetOriginalDistance(axisS);

							if (opCode == 47)
							{
								axisM = environment.RoundCoordinate(axisM, environment.Metrics.RoundValues[0]);
							}

							environment.ActiveOutline.ShiftAlongNormal(axisS, axisM);

							environment.Phase1 = axisS;
							environment.Phase2 = axisS;
						}

						break;

					// Both variants work on YOutline. The first argument, true for opcode 48 and
					// false for 49, is their only difference.
					case 48: // IUP[0]
						{
							environment.YOutline.ApplyHintingToContours(true, false);
						}

						break;

					case 49: // IUP[1]
						{
							environment.YOutline.ApplyHintingToContours(false, false);
						}

						break;

					// The reference is Phase3 for opcode 50 and Phase2 for opcode 51, and its
					// displacement is read from XOutline. Each popped point of YOutline then moves
					// by that same amount, Mode times when SLOOP has set a count.
					case 50: // SHP[0]
					case 51: // SHP[1]
						{
							int outlineTouchPointIndex;
							double axisM;

							if (opCode == 50)
							{
								outlineTouchPointIndex = environment.Phase3;
							}
							else
							{
								outlineTouchPointIndex = environment.Phase2;
							}

							axisM = environment.XOutline.GetDisplacement(outlineTouchPointIndex);

							if (environment.Mode != 1)
							{
								while (environment.Mode > 0)
								{
									outlineTouchPointIndex = operandStack[--operandStackPointer];
									environment.YOutline.OffsetByDistance(outlineTouchPointIndex, axisM, true);

									--environment.Mode;
								}

								// Reset the loop count
								environment.Mode = 1;
							}
							else
							{
								outlineTouchPointIndex = operandStack[--operandStackPointer];
								environment.YOutline.OffsetByDistance(outlineTouchPointIndex, axisM, true);
							}
						}

						break;

					// SHC[0] works on XOutline with Phase3 as the reference; SHC[1] works on
					// ActiveOutline with Phase2. The popped value is passed as the index to
					// ShiftUntouchedPoint.
					case 52: // SHC[0]
						{
							int pointIndex;

							// Pop out the operand
							pointIndex = operandStack[--operandStackPointer];

							environment.XOutline.ShiftUntouchedPoint(pointIndex, environment.Phase3);
						}

						break;

					case 53: // SHC[1]
						{
							int pointIndex;

							// Pop out the operand
							pointIndex = operandStack[--operandStackPointer];

							environment.ActiveOutline.ShiftUntouchedPoint(pointIndex, environment.Phase2);
						}

						break;

					// The operand only picks the outline to change: 0 selects BaseOutline, and any
					// other value selects AltOutline. The last argument is true only for
					// BaseOutline. SHZ[0] takes the shift from XOutline's Phase3 point, while
					// SHZ[1] below uses ActiveOutline's Phase2.
					case 54: // SHZ[0]
						{
							int rp;

							// Pop out the operand
							rp = operandStack[--operandStackPointer];

							if (rp == 0)
							{
								environment.BaseOutline.OffsetFromOther(environment.XOutline, environment.Phase3, true);
							}
							else
							{
								environment.AltOutline.OffsetFromOther(environment.XOutline, environment.Phase3, false);
							}
						}

						break;

					case 55: // SHZ[1]
						{
							int contourNumber;

							// Pop out the operand
							contourNumber = operandStack[--operandStackPointer];

							if (contourNumber == 0)
							{
								environment.BaseOutline.OffsetFromOther(environment.ActiveOutline, environment.Phase2, true);
							}
							else
							{
								environment.AltOutline.OffsetFromOther(environment.ActiveOutline, environment.Phase2, false);
							}
						}

						break;

					// The distance is popped before the points, so it must be pushed last. Each
					// point of YOutline moves by it through OffsetAlongAxes.
					case 56: // SHPIX
						{
							double distance;

							// Pop out the operand
							distance = ValueConverter.FromF26Dot6(operandStack[--operandStackPointer]);

							if (environment.Mode != 1)
							{
								while (environment.Mode > 0)
								{
									int pointIndex;

									// Pop out the next point
									pointIndex = operandStack[--operandStackPointer];
									environment.YOutline.OffsetAlongAxes(pointIndex, distance);

									--environment.Mode;
								}

								// Reset the loop count
								environment.Mode = 1;
							}
							else
							{
								// Pop out the point
								int pointIndex;
								pointIndex = operandStack[--operandStackPointer];

								environment.YOutline.OffsetAlongAxes(pointIndex, distance);
							}
						}

						break;

					// Places each popped point of YOutline relative to the reference pair Phase2
					// (in ActiveOutline) and Phase3 (in XOutline). Let s be the pair's advance
					// difference, o its original-distance difference, and r the point's advance
					// offset from Phase2. The target is r × o / s, rounded to 64ths, and the point
					// moves by that target minus its original offset. Example: s = 10, o = 20 and
					// r = 5 give 10, so a point whose original offset is 8 moves by 2.
					case 57: // IP
						{
							GlyphOutline2 fp1;
							GlyphOutline2 op2;
							GlyphOutline2 rp;

							double fp1Loop1;
							double op2Loop1;

							double fp1DProjection;
							double op2DProjection;

							double rpDProjection;
							double rpS;
							double fp2S;

							int rpLp;

							double dFp2Fp1Loop1;
							double dOp2Op2Loop1;

							double dScalar;

							bool loopsAreEqual;

							fp1 = environment.ActiveOutline;
							op2 = environment.XOutline;
							rp = environment.YOutline;

							// When any of the three outlines is BaseOutline, advances are measured
							// exactly with transformed advances; otherwise grid advances are used.
							loopsAreEqual = fp1 == environment.BaseOutline || op2 == environment.BaseOutline || rp == environment.BaseOutline;

							fp1Loop1 = fp1.GetOriginalDistanceExact(environment.Phase2);
							op2Loop1 = op2.GetOriginalDistanceExact(environment.Phase3);

							if (loopsAreEqual)
							{
								fp1DProjection = fp1.GetTransformedAdvanceExact(environment.Phase2);
								op2DProjection = op2.GetTransformedAdvanceExact(environment.Phase3);
							}
							else
							{
								fp1DProjection = fp1.GetGridAdvance(environment.Phase2);
								op2DProjection = op2.GetGridAdvance(environment.Phase3);
							}

							dFp2Fp1Loop1 = op2Loop1 - fp1Loop1;
							dOp2Op2Loop1 = op2DProjection - fp1DProjection;

							while (environment.Mode > 0)
							{
								rpLp = operandStack[--operandStackPointer];

								if (loopsAreEqual)
								{
									rpDProjection = rp.GetTransformedAdvanceExact(rpLp);
								}
								else
								{
									rpDProjection = rp.GetGridAdvance(rpLp);
								}

								rpS = Rounding.RoundTo64ths(rpDProjection - fp1DProjection);
								fp2S = Rounding.RoundTo64ths(rp.GetOriginalDistanceExact(rpLp) - fp1Loop1);

								// A point with a zero advance offset gets target 0. A zero
								// reference span sets the target to the point's original offset,
								// so the point does not move and no division by zero occurs.
								if (rpS != 0d)
								{
									if (dOp2Op2Loop1 != 0d)
									{
										dScalar = Rounding.RoundTo64ths(rpS * dFp2Fp1Loop1 / dOp2Op2Loop1);
									}
									else
									{
										dScalar = fp2S;
									}
								}
								else
								{
									dScalar = 0d;
								}

								rp.OffsetByDistance(rpLp, dScalar - fp2S, true);

								--environment.Mode;
							}

							// Mode returns to 1 after the loop, even if it started at 0.
							environment.Mode = 1;
						}

						break;

					// Pops a 26.6 distance, then a point. The point of XOutline is moved to
					// Phase1's distance in ActiveOutline plus that amount. When XOutline is
					// BaseOutline, its coordinates are first seeded from Phase1, so the point has
					// a position to move from.
					case 58: // MSIRP[0]
					case 59: // MSIRP[1]
						{
							double axisM;
							int axisS;

							// Pop out the operands
							axisM = ValueConverter.FromF26Dot6(operandStack[--operandStackPointer]);
							axisS = operandStack[--operandStackPointer];

							// In the twilight zone, set up the point from the reference point
							if (environment.XOutline == environment.BaseOutline)
							{
								environment.XOutline.SetTransformedPoint(axisS, environment.ActiveOutline.GetTransformedPoint(environment.Phase1));
								environment.XOutline.SetTransformedDisplacement(axisS, environment.ActiveOutline.GetOriginalDistance(environment.Phase1) + axisM);
								environment.XOutline.SetPoint(axisS, environment.ActiveOutline.GetOriginalPoint(environment.Phase1), false);
							}

							environment.XOutline.ShiftAlongNormal(axisS, environment.ActiveOutline.GetOriginalDistance(environment.Phase1) + axisM);

							environment.Phase2 = environment.Phase1;
							environment.Phase3 = axisS;

							// Only opcode 59 makes the moved point the new Phase1.
							if (opCode == 59)
							{
								environment.Phase1 = axisS;
							}
						}

						break;

					// Moves each popped point of XOutline by the rounded gap to Phase1 of
					// ActiveOutline, so it lands at Phase1's distance. With Phase1 at 3.5, a point
					// at 1.25 moves by 2.25.
					case 60: // ALIGNRP
					{
						double pointValue;

						// Grab the value of rp0
						pointValue = environment.ActiveOutline.GetOriginalDistanceExact(environment.Phase1);

						if (environment.Mode != 1)
						{
							while (environment.Mode > 0)
							{
								int pointIndex;
								double axisValue;
								double movement;

								// Pop out the next point - p
								pointIndex = operandStack[--operandStackPointer];

								// Get the current value of p
								axisValue = environment.XOutline.GetOriginalDistanceExact(pointIndex);

								// Calc the distance to move
								movement = Rounding.RoundTo64ths(pointValue - axisValue);

								// Set the value of p in the axis
								environment.XOutline.OffsetByDistance(pointIndex, movement, true);

								--environment.Mode;
							}

							// Reset the loop count
							environment.Mode = 1;
						}
						else
						{
							// Pop out the point
							int pointIndex;
							double axisValue;
							double movement;

							pointIndex = operandStack[--operandStackPointer];

							// Get the current value of p
							axisValue = environment.XOutline.GetOriginalDistanceExact(pointIndex);

							// Calc the distance to move
							movement = Rounding.RoundTo64ths(pointValue - axisValue);

							// Set the value of p in the axis
							environment.XOutline.OffsetByDistance(pointIndex, movement, true);
						}
					}

						break;

					case 61: // RTDG
					{
							environment.Rounding = ExecutionState.Pending;
					}

						break;

					// Pops a table entry, then a point. If TryGetScaledSample fails, both operands
					// are already gone and nothing else changes, Phase1 and Phase2 included. When
					// ActiveOutline is BaseOutline, the point is first set through
					// SetTransformedScaled and CommitTransformed.
					case 62: // MIAP[0]
					case 63: // MIAP[1]
					{
						int opValue;
						int opPointNumber;
						double distance;
						double defaultAxisM;

						// Pop out the operands
						opValue = operandStack[--operandStackPointer];
						opPointNumber = operandStack[--operandStackPointer];

						// Validate the cvtEntry
						if (environment.TryGetScaledSample(opValue, out distance) == false)
						{
							break;
						}

						if (environment.ActiveOutline == environment.BaseOutline)
						{
							environment.ActiveOutline.SetTransformedScaled(opPointNumber, distance);
							environment.ActiveOutline.CommitTransformed(opPointNumber);
						}

						// Opcode 62 moves the point to the table distance unrounded. Opcode 63
						// keeps the current distance unless the point is in BaseOutline or the
						// table value lies within LineWidth of it, and then rounds. With current
						// 2.0 and LineWidth 0.5, a table value of 2.3 is taken before rounding,
						// while a table value of 3.0 leaves 2.0.
						if (opCode == 62)
						{
							environment.ActiveOutline.ShiftAlongNormal(opPointNumber, distance);
						}
						else
						{
							defaultAxisM = environment.ActiveOutline.GetOriginalDistance(opPointNumber);

							if (environment.ActiveOutline == environment.BaseOutline || Math.Abs(distance - defaultAxisM) < environment.LineWidth)
							{
								defaultAxisM = distance;
							}

							defaultAxisM = environment.RoundCoordinate(defaultAxisM, 0d);

							environment.ActiveOutline.ShiftAlongNormal(opPointNumber, defaultAxisM);
						}

						environment.Phase1 = opPointNumber;
						environment.Phase2 = opPointNumber;
					}

						break;

					// The count byte after the opcode gives the number of data bytes that follow,
					// and each is pushed as a value from 0 to 255. Skipping the count and data
					// bytes afterwards is left to this opcode's length table entry.
					case 64: // NPUSHB
					{
						int l;
						int start;
						int end;

						// Calc the number of operands
						l = instructions[instructionPointer + 1];

						// Push them
						start = instructionPointer + 2;
						end = start + l;

						while (start < end)
						{
							operandStack[operandStackPointer++] = instructions[start];

							++start;
						}
					}

						break;

					// Each pair of bytes is read high byte first, and the sum is cast to short, so
					// values above 32767 turn negative: bytes 0xFF and 0xFE give 65534, which
					// becomes -2.
					case 65: // NPUSHW
					{
						int l;
						int start;
						int end;

						// Calc the number of operands
						l = instructions[instructionPointer + 1];

						// Push them
						start = instructionPointer + 2;
						end = start + (l * 2);

						while (start < end)
						{
							byte H, L;

							H = instructions[start++];
							L = instructions[start++];

							operandStack[operandStackPointer++] = (short)((H << 8) + L);
						}
					}

						break;

					// Pops the value, then the location. The cast to uint and back to int leaves
					// the bits unchanged, so the index into Indices equals the pushed integer.
					case 66: // WS
					{
						int opValue;
						uint opLocation;

						// Pop stack data
						opValue = operandStack[--operandStackPointer];
						opLocation = (uint)operandStack[--operandStackPointer];

						// Writes the value at the storage area position
						environment.Indices[(int)opLocation] = opValue;
					}

						break;

					case 67: // RS
					{
						uint opLocation;

						// Pop stack data
						opLocation = (uint)operandStack[--operandStackPointer];

						// Reads the value at the storage area position and pushes it on the stack
						operandStack[operandStackPointer++] = environment.Indices[(int)opLocation];
					}

						break;

					// Converts the value from 26.6 to pixels before storing it, unlike WCVTF
					// (112), which hands the raw integer to SetSampleAtMetricSize.
					case 68: // WCVTP
					{
						// Pop out the operands
						int f26Dot6Value = operandStack[--operandStackPointer];
						double pixelValue = ValueConverter.FromF26Dot6(f26Dot6Value);
						int location = operandStack[--operandStackPointer];

						environment.SetSampleAtCurrentSize(location, pixelValue);
					}

						break;

					// The result of TryGetScaledSample is not tested, so whatever it wrote to
					// distance is pushed.
					case 69: // RCVT
					{
						int opCVTEntry;
						double distance;

						// Pop out the operand
						opCVTEntry = operandStack[--operandStackPointer];

						environment.TryGetScaledSample(opCVTEntry, out distance);

						// Push the result
						operandStack[operandStackPointer++] = ValueConverter.ToF26Dot6(distance);
					}

						break;

					// GC[0] reads YOutline's GetOriginalDistance and GC[1] reads its
					// GetTransformedAdvance; both push the result in 26.6.
					case 70: // GC[0]
					{
						int opPointNumber;
						double result;

						// Pop the opPointNumber
						opPointNumber = operandStack[--operandStackPointer];

						// Get the gc value
						result = environment.YOutline.GetOriginalDistance(opPointNumber);

						// Push the result
						operandStack[operandStackPointer++] = ValueConverter.ToF26Dot6(result);
					}

						break;

					case 71: // GC[1]
					{
						int opPointNumber;
						double result;

						// Pop the opPointNumber
						opPointNumber = operandStack[--operandStackPointer];

						// Get the gc value
						result = environment.YOutline.GetTransformedAdvance(opPointNumber);

						// Push the result
						operandStack[operandStackPointer++] = ValueConverter.ToF26Dot6(result);
					}

						break;

					// Pops the 26.6 value, then the point index (named cvtEntry here). When
					// YOutline is BaseOutline, the transformed displacement is set as well;
					// otherwise the break ends the case after the shift.
					case 72: // SCFS
					{
						double value;
						int cvtEntry;

						// Pop out the operands
						value = ValueConverter.FromF26Dot6(operandStack[--operandStackPointer]);
						cvtEntry = operandStack[--operandStackPointer];

						// Setup
						environment.YOutline.ShiftAlongNormal(cvtEntry, value);

						if (environment.YOutline != environment.BaseOutline)
						{
							break;
						}

						environment.YOutline.SetTransformedDisplacement(cvtEntry, value);
					}

						break;

					// Pops p1, then p2, and pushes p2's distance minus p1's. p1 is read from
					// XOutline and p2 from ActiveOutline. MD[0] uses exact original distances, and
					// MD[1] uses scaled grid advances.
					case 73: // MD[0]
					{
						int opPointNumber1;
						int opPointNumber2;
						double pos1, pos2;

						// Pop out the operands
						opPointNumber1 = operandStack[--operandStackPointer];
						opPointNumber2 = operandStack[--operandStackPointer];

						pos1 = environment.XOutline.GetOriginalDistanceExact(opPointNumber1);
						pos2 = environment.ActiveOutline.GetOriginalDistanceExact(opPointNumber2);

						// Push the result
						operandStack[operandStackPointer++] = ValueConverter.ToF26Dot6(pos2 - pos1);
					}

						break;

					case 74: // MD[1]
					{
						int opPointNumber1;
						int opPointNumber2;
						double axis1S, axis2S;

						// Pop out the operands
						opPointNumber1 = operandStack[--operandStackPointer];
						opPointNumber2 = operandStack[--operandStackPointer];

						axis1S = environment.XOutline.GetGridAdvanceScaled(opPointNumber1);
						axis2S = environment.ActiveOutline.GetGridAdvanceScaled(opPointNumber2);

						// Push the result
						operandStack[operandStackPointer++] = ValueConverter.ToF26Dot6(axis2S - axis1S);
					}

						break;

					// Combines the horizontal and vertical pixels per em along SkewVector, then
					// rounds the result to a whole number.
					case 75: // MPPEM
					{
						double pixelsPerEM;

						pixelsPerEM = Rounding.ComputeDirectionalLength(environment.Metrics.PpemX, environment.Metrics.PpemY, environment.SkewVector);

						// Push the result
						operandStack[operandStackPointer++] = (int)Rounding.RoundToWhole(pixelsPerEM);
					}

						break;

					// PointSize is pushed as a plain integer, not converted to 26.6.
					case 76: // MPS
					{
						// Push the result
						operandStack[operandStackPointer++] = (int)(uint)environment.Metrics.PointSize;
					}

						break;

					// MIRP reads Initialized. When it is set, the table distance takes the sign of
					// the measured offset, and the minimum distance is applied in that direction.
					case 77: // FLIPON
					{
						environment.Initialized = true;
					}

						break;

					case 78: // FLIPOFF
					{
						environment.Initialized = false;
					}

						break;

					// Discards its operand and does nothing else; SANGW (126) does the same.
					case 79: // DEBUG
					{
						--operandStackPointer;
					}

						break;

					// op1 is the top value and op2 the one below it, so the comparisons read in
					// push order: pushing 3, then 5, makes LT push 1. Each comparison pushes 1 or
					// 0.
					case 80: // LT
					{
						int op1, op2;

						// Pop out the operands
						op1 = operandStack[--operandStackPointer];
						op2 = operandStack[--operandStackPointer];

						// Calc and push the result
						operandStack[operandStackPointer++] = (op2 < op1) ? (1) : (0);
					}

						break;

					case 81: // LTEQ
					{
						int op1, op2;

						// Pop out the operands
						op1 = operandStack[--operandStackPointer];
						op2 = operandStack[--operandStackPointer];

						// Calc and push the result
						operandStack[operandStackPointer++] = (op2 <= op1) ? (1) : (0);
					}

						break;

					case 82: // GT
					{
						int op1, op2;

						// Pop out the operands
						op1 = operandStack[--operandStackPointer];
						op2 = operandStack[--operandStackPointer];

						// Calc and push the result
						operandStack[operandStackPointer++] = (op2 > op1) ? (1) : (0);
					}

						break;

					case 83: // GTEQ
					{
						int op1, op2;

						// Pop out the operands
						op1 = operandStack[--operandStackPointer];
						op2 = operandStack[--operandStackPointer];

						// Calc and push the result
						operandStack[operandStackPointer++] = (op2 >= op1) ? (1) : (0);
					}

						break;

					case 84: // EQ
					{
						int op1, op2;

						// Pop out the operands
						op1 = operandStack[--operandStackPointer];
						op2 = operandStack[--operandStackPointer];

						// Calc and push the result
						operandStack[operandStackPointer++] = (op2 == op1) ? (1) : (0);
					}

						break;

					case 85: // NEQ
					{
						int op1, op2;

						// Pop out the operands
						op1 = operandStack[--operandStackPointer];
						op2 = operandStack[--operandStackPointer];

						// Calc and push the result
						operandStack[operandStackPointer++] = (op2 != op1) ? (1) : (0);
					}

						break;

					// Rounds the value with RoundCoordinate(…, 0d), converts it back to 26.6 and
					// masks the one-pixel bit: (v & 127) == 64 holds for an odd whole-pixel count.
					// For example, 3.0 pixels is 192, and 192 & 127 = 64, so 1 is pushed. EVEN
					// tests for 0 instead, as 256 & 127 gives for 4.0.
					case 86: // ODD
					{
						double opValue;
						int integerValue;

						// Pop the operand
						opValue = ValueConverter.FromF26Dot6(operandStack[--operandStackPointer]);

						// Round the value
						opValue = environment.RoundCoordinate(opValue, 0d);

						// Convert the value to an integer value
						integerValue = ValueConverter.ToF26Dot6(opValue);

						// Determine if the result is odd
						if ((integerValue & 127) == 64)
						{
							operandStack[operandStackPointer++] = (1);
						}
						else
						{
							operandStack[operandStackPointer++] = (0);
						}
					}

						break;

					case 87: // EVEN
					{
						double opValue;
						int integerValue;

						// Pop the operand
						opValue = ValueConverter.FromF26Dot6(operandStack[--operandStackPointer]);

						// Round the value
						opValue = environment.RoundCoordinate(opValue, 0d);

						// Convert the value to an integer value
						integerValue = ValueConverter.ToF26Dot6(opValue);

						// Determine if the result is even
						if ((integerValue & 127) == 0)
						{
							operandStack[operandStackPointer++] = (1);
						}
						else
						{
							operandStack[operandStackPointer++] = (0);
						}
					}

						break;

					// A nonzero condition breaks out of the case, and the next instruction runs. A
					// zero condition scans forward to this IF's own ELSE or closing EIF. An ELSE
					// inside a nested IF is passed over, because nestingCount is above 1 at that
					// point.
					case 88: // IF
					{
						int op;
						int nestingCount;
						int scanPointer;
						byte currentOpCode;
						byte nextOpCode;

						// Pop out the operand
						op = operandStack[--operandStackPointer];

						if (op != 0)
						{
							break;
						}

						// Setup
						scanPointer = instructionPointer;
						nestingCount = 1;
						currentOpCode = opCode;

						while (true)
						{
							opLength = OpcodeLengths[currentOpCode];

							if (opLength < 0)
							{
								opLength = 2 - opLength * instructions[scanPointer + 1];
							}

							scanPointer += opLength;
							nextOpCode = instructions[scanPointer];

							if (nextOpCode == 88)
							{
								// For a nested IF, increment the nesting count
								++nestingCount;
							}
							else if (nextOpCode == 89)
							{
								// When we reached a matching EIF, decrement the nesting count
								// If nesting count drops to zero we've reached the terminating EIF
								if (--nestingCount == 0)
								{
									break;
								}
							}
							else if (nextOpCode == 27 && nestingCount == 1)
							{
								// If we've reached an ELSE and the nesting count is one,
								// this is "our" ELSE, so just exit the loop
								break;
							}

							// Advance
							currentOpCode = nextOpCode;
						}

						// The pointer stops on that ELSE or EIF, and the common advance then adds
						// the IF opcode's length entry to it.
						instructionPointer = scanPointer;
					}

						break;

					// When a branch runs through to its EIF, nothing is left to do; the scans in
					// IF and ELSE do all the skipping.
					case 89: // EIF
					{
						// Do nothing
					}

						break;

					// Any nonzero value counts as true. The pushed result is 1 or 0, never one of
					// the operands.
					case 90: // AND
					{
						bool nonzero1;
						bool nonzero2;

						int op1, op2;

						// Pop out the operands
						op1 = operandStack[--operandStackPointer];
						op2 = operandStack[--operandStackPointer];

						nonzero1 = (op1 != 0);
						nonzero2 = (op2 != 0);

						// Calc and push the result
						if (nonzero1 && nonzero2)
						{
							operandStack[operandStackPointer++] = (1);
						}
						else
						{
							operandStack[operandStackPointer++] = (0);
						}
					}

						break;

					case 91: // OR
					{
						bool nonzero1;
						bool nonzero2;

						int op1, op2;

						// Pop out the operands
						op1 = operandStack[--operandStackPointer];
						op2 = operandStack[--operandStackPointer];

						nonzero1 = (op1 != 0);
						nonzero2 = (op2 != 0);

						// Calc and push the result
						if (nonzero1 || nonzero2)
						{
							operandStack[operandStackPointer++] = (1);
						}
						else
						{
							operandStack[operandStackPointer++] = (0);
						}
					}

						break;

					case 92: // NOT
					{
						bool nonzero;

						int op;

						// Pop out the operand
						op = operandStack[--operandStackPointer];

						nonzero = (op != 0);

						// Calc and push the result
						if (nonzero == false)
						{
							operandStack[operandStackPointer++] = (1);
						}
						else
						{
							operandStack[operandStackPointer++] = (0);
						}
					}

						break;

					// CharSpacing is the base that DELTAP and DELTAC add to each entry's size
					// selector; ToF26Dot6 there turns it back into the integer given here.
					case 94: // SDB
					{
						// Pop out the operand
						environment.CharSpacing = ValueConverter.FromF26Dot6(operandStack[--operandStackPointer]);
					}

						break;

					// Quality is the shift that divides delta steps: each step is 64 / 2^Quality
					// units of 26.6.
					case 95: // SDS
					{
						// Pop out the operand
						environment.Quality = (short)operandStack[--operandStackPointer];
					}

						break;

					// Plain int addition. SUB below pushes the lower value minus the top one, so
					// pushing 7, then 2, gives 5.
					case 96: // ADD
					{
						int op1, op2;

						// Pop out the operands
						op1 = operandStack[--operandStackPointer];
						op2 = operandStack[--operandStackPointer];

						// Calc and push the result
						operandStack[operandStackPointer++] = op1 + op2;
					}

						break;

					case 97: // SUB
					{
						int op1, op2;

						// Pop out the operands
						op1 = operandStack[--operandStackPointer];
						op2 = operandStack[--operandStackPointer];

						// Calc and push the result
						operandStack[operandStackPointer++] = op2 - op1;
					}

						break;

					// Divides the lower value by the top one in pixels and converts the result
					// back with ToF26Dot6Checked: 384 (6.0) over 128 (2.0) gives 3.0, pushed as
					// 192.
					case 98: // DIV
					{
						int op1, op2;

						double divOp1F, divOp2F, d;

						// Pop out the operands
						op1 = operandStack[--operandStackPointer];
						op2 = operandStack[--operandStackPointer];

						// Convert from F26Dot6 format
						divOp1F = ValueConverter.FromF26Dot6(op1);
						divOp2F = ValueConverter.FromF26Dot6(op2);

						d = divOp2F / divOp1F;

						// Push the result
						operandStack[operandStackPointer++] = ValueConverter.ToF26Dot6Checked(d);
					}

						break;

					// Multiplies in pixels: 128 (2.0) times 192 (3.0) gives 6.0, pushed as 384.
					case 99: // MUL
					{
						double mulOp1F, mulOp2F;

						// Pop out the operands, converting from F26Dot6 format
						mulOp1F = ValueConverter.FromF26Dot6(operandStack[--operandStackPointer]);
						mulOp2F = ValueConverter.FromF26Dot6(operandStack[--operandStackPointer]);

						// Multiply and convert back to F26Dot6 format
						operandStack[operandStackPointer++] = ValueConverter.ToF26Dot6(mulOp1F * mulOp2F);
					}

						break;

					case 100: // ABS
					{
						int op;

						// Pop out the operand
						op = operandStack[--operandStackPointer];

						// Calc the absolute value
						if (op >= 0)
						{
							operandStack[operandStackPointer++] = op;
						}
						else
						{
							operandStack[operandStackPointer++] = -op;
						}
					}

						break;

					case 101: // NEG
					{
						int op = operandStack[--operandStackPointer];

						operandStack[operandStackPointer++] = -op;
					}

						break;

					// FLOOR and CEILING work on the raw 26.6 integer through ValueConverter, with
					// no conversion to pixels here.
					case 102: // FLOOR
					{
						int f26Dot6Op;

						f26Dot6Op = ValueConverter.FloorF26Dot6(operandStack[--operandStackPointer]);
						operandStack[operandStackPointer++] = f26Dot6Op;
					}

						break;

					case 103: // CEILING
					{
						int f26Dot6Op;

						f26Dot6Op = ValueConverter.CeilingF26Dot6(operandStack[--operandStackPointer]);
						operandStack[operandStackPointer++] = f26Dot6Op;
					}

						break;

					// opCode - 104 picks one of the four Metrics.RoundValues entries, which is
					// passed to RoundCoordinate with the value in pixels.
					case 104: // ROUND_0 -> ROUND_3
					case 105: // ROUND_0 -> ROUND_3
					case 106: // ROUND_0 -> ROUND_3
					case 107: // ROUND_0 -> ROUND_3
						{
							// Grab the round function to be used 
							double roundFunction;
							double value;

							roundFunction = environment.Metrics.RoundValues[opCode - 104];

							// Pop out the op data from the stack
							value = ValueConverter.FromF26Dot6(operandStack[--operandStackPointer]);

							value = environment.RoundCoordinate(value, roundFunction);

							// Push the operand
							operandStack[operandStackPointer++] = ValueConverter.ToF26Dot6(value);
						}

						break;

					// Same as ROUND, but the value goes through RoundWithMode with the fixed
					// ExecutionState.Default2, the state that ROFF stores.
					case 108: // NROUND_0 -> NROUND_3
					case 109: // NROUND_0 -> NROUND_3
					case 110: // NROUND_0 -> NROUND_3
					case 111: // NROUND_0 -> NROUND_3
						{
							// Grab the round function to be used 
							double roundFunction;
							double value;

							roundFunction = environment.Metrics.RoundValues[opCode - 108];

							// Pop out the op data from the stack
							value = ValueConverter.FromF26Dot6(operandStack[--operandStackPointer]);

							value = environment.RoundWithMode(ExecutionState.Default2, value, roundFunction);

							// Push the operand
							operandStack[operandStackPointer++] = ValueConverter.ToF26Dot6(value);
						}

						break;

					case 112: // WCVTF
						{
							int f26Dot6Value;
							int cvtEntry;

							// Pop the two operands
							f26Dot6Value = operandStack[--operandStackPointer];
							cvtEntry = operandStack[--operandStackPointer];

							environment.SetSampleAtMetricSize(cvtEntry, f26Dot6Value);
						}

						break;

					// Pops the pair count, then, for each pair, the point index and the argument.
					// A pair's target size is its high nibble, plus 0, 16 or 32 for DELTAP1,
					// DELTAP2 or DELTAP3, plus the SDB base. Only pairs whose target equals the
					// rounded Metrics.PpemY apply. Indices at or past ActiveOutline.PointCount are
					// skipped after both operands have been popped.
					case 93: // DELTAP1
					case 113: // DELTAP2
					case 114: // DELTAP3
						{
							// Pop out the number of points to be shifted
							uint numPoints = (uint)operandStack[--operandStackPointer];
							int shiftMagnitude;

							int i;

							for (i = 0; i < numPoints; i++)
							{
								int pointIndex;

								uint shiftAmount;
								int zonePointIndex;

								// Pop out the operands
								pointIndex = operandStack[--operandStackPointer];
								shiftAmount = (uint)operandStack[--operandStackPointer];

								if (pointIndex >= environment.ActiveOutline.PointCount)
								{
									continue;
								}

								zonePointIndex = ((int)shiftAmount & 0x00F0) >> 4;

								if (opCode == 113)
								{
									zonePointIndex += 16;
								}

								if (opCode == 114)
								{
									zonePointIndex += 32;
								}

								zonePointIndex += ValueConverter.ToF26Dot6(environment.CharSpacing);

								if (Rounding.RoundToWhole(environment.Metrics.PpemY) != zonePointIndex)
								{
									// The pixels per EM does not match
									continue;
								}

								// The low nibble maps 0–7 to -8…-1 and 8–15 to 1…8, skipping 0,
								// and the step count times 64 / 2^Quality gives the 26.6 shift.
								// Example: argument 0x4B with Quality 3 gives 11 - 8 = 3, plus 1
								// is 4, and 4 × 64 / 8 = 32, half a pixel.
								shiftMagnitude = ((int)shiftAmount & 0x000F) - 8;

								if (shiftMagnitude >= 0)
								{
									++shiftMagnitude;
								}

								// Scale by the delta shift
								shiftMagnitude = shiftMagnitude * 64 / (1 << environment.Quality);

								// Perform the move
								environment.ActiveOutline.OffsetByDistance(pointIndex, ValueConverter.FromF26Dot6(shiftMagnitude), true);
							}
						}

						break;

					// Uses the same pair layout and step rule as DELTAP, but compares the target
					// with EffectiveSize rather than PpemY. The step is added to the table sample
					// named by the first popped value of each pair. Samples that
					// TryGetScaledSample rejects are skipped, and no point-count check applies.
					case 115: // DELTAC1
					case 116: // DELTAC2
					case 117: // DELTAC3
				{
						// Pop out the number of entries to be changed
						uint numEntries = (uint)operandStack[--operandStackPointer];

						int i;

						for (i = 0; i < numEntries; i++)
						{
							int pointIndex;

							uint shiftAmount;

							int zonePointIndex;
							int mag;

							double axisValue;

							// Pop out the operands
							pointIndex = operandStack[--operandStackPointer];
							shiftAmount = (uint)operandStack[--operandStackPointer];

							zonePointIndex = ((int)shiftAmount & 0x00F0) >> 4;

							if (opCode == 116)
							{
								zonePointIndex += 16;
							}

							if (opCode == 117)
							{
								zonePointIndex += 32;
							}

							zonePointIndex = ValueConverter.ToF26Dot6(environment.CharSpacing) + zonePointIndex;

							if (Rounding.RoundToWhole(environment.EffectiveSize) != zonePointIndex)
							{
								continue;
							}

							mag = ((int)shiftAmount & 0x000F) - 8;

							if (mag >= 0)
							{
								++mag;
							}

							// Scale by the delta shift
							mag = mag * 64 / (1 << environment.Quality);

							if (environment.TryGetScaledSample(pointIndex, out axisValue))
							{
								axisValue += ValueConverter.FromF26Dot6(mag);
								environment.SetSampleAtCurrentSize(pointIndex, axisValue);
							}
						}
					}

						break;

					// DecodeFlags reads the popped flags with a period of 1 for SROUND and
					// TextLayoutState.SqrtHalf for S45ROUND; each opcode then sets its own
					// Rounding state.
					case 118: // SROUND
				{
						int flags;

						flags = operandStack[--operandStackPointer];

						environment.DecodeFlags(1d, flags);
						environment.Rounding = ExecutionState.Paused;
					}

						break;

					case 119: // S45ROUND
				{
						int flags;

						flags = operandStack[--operandStackPointer];

						environment.DecodeFlags(TextLayoutState.SqrtHalf, flags);
						environment.Rounding = ExecutionState.Stopped;
					}

						break;

					// Pops the condition first, then the offset, so the offset must be pushed
					// before the condition. A taken jump counts from this instruction's own byte,
					// as JMPR does; a jump not taken falls through to the common advance.
					case 120: // JROT
				{
						int condition;
						int offset;

						// pop off the data
						condition = operandStack[--operandStackPointer];
						offset = operandStack[--operandStackPointer];

						// jump only if the condition is true
						if (condition == 0)
						{
							break;
						}

						instructionPointer += offset;
						continue;
					}

					case 121: // JROF
				{
						int condition;
						int offset;

						// pop off the data
						condition = operandStack[--operandStackPointer];
						offset = operandStack[--operandStackPointer];

						// jump only if the condition is false
						if (condition != 0)
						{
							break;
						}

						instructionPointer += offset;
						continue;
					}

					case 122: // ROFF
						environment.Rounding = ExecutionState.Default2;
						break;

					case 123: // Unknown
					case 131: // Unknown
					case 132: // Unknown
						{
							ExecuteUserInstruction(stream, opCode, environment, operandStack, ref operandStackPointer);
						}

						break;

					case 124: // RUTG
						{
							environment.Rounding = ExecutionState.Hold;
						}

						break;

					case 125: // RDTG
						{
							environment.Rounding = ExecutionState.Resume;
						}

						break;

					case 126: // SANGW
						{
							--operandStackPointer;
						}

						break;

					// Works on AltOutline's flags, whichever zone is selected. For each of Mode
					// popped points, the selection bits are cleared with ClearSelectionMask, and
					// the point then gets Selected if it lacked that flag, or Deselected if it had
					// it.
					case 128: // FLIPPT
				{
						ChannelFlags[] axisArrayM = environment.AltOutline.PointFlags;

						while (environment.Mode > 0)
						{
							uint pointIndex;
							ChannelFlags flags;

							// Pop out the operands
							pointIndex = (uint)operandStack[--operandStackPointer];

							// Flip the point
							flags = axisArrayM[(int)pointIndex];

							if ((flags & ChannelFlags.Selected) == 0)
							{
								axisArrayM[(int)pointIndex] = (flags & ChannelFlags.ClearSelectionMask) | ChannelFlags.Selected;
							}
							else
							{
								axisArrayM[(int)pointIndex] = (flags & ChannelFlags.ClearSelectionMask) | ChannelFlags.Deselected;
							}

							--environment.Mode;
						}

						environment.Mode = 1;
						break;
					}

					// Pops the low index, then the high one, and swaps them when they come the
					// wrong way round, so either push order covers the same inclusive range.
					// FLIPRGON marks those points Selected and FLIPRGOFF marks them Deselected,
					// again on AltOutline.
					case 129: // FLIPRGON
					case 130: // FLIPRGOFF
					{
						uint l;
						uint h;

						ChannelFlags[] axisArrayM;

						uint pointIndex;
						ChannelFlags flags;

						// Pop out the operands
						l = (uint)operandStack[--operandStackPointer];
						h = (uint)operandStack[--operandStackPointer];

						if (h < l)
						{
							uint tmp = l;
							l = h;
							h = tmp;
						}

						axisArrayM = environment.AltOutline.PointFlags;

						if (opCode == 129)
						{
							for (pointIndex = l; pointIndex <= h; ++pointIndex)
							{
								flags = axisArrayM[(int)pointIndex];
								axisArrayM[(int)pointIndex] = (flags & ChannelFlags.ClearSelectionMask) | ChannelFlags.Selected;
							}
						}
						else
						{
							for (pointIndex = l; pointIndex <= h; ++pointIndex)
							{
								flags = axisArrayM[(int)pointIndex];
								axisArrayM[(int)pointIndex] = (flags & ChannelFlags.ClearSelectionMask) | ChannelFlags.Deselected;
							}
						}
					}

						break;

					// A low byte of 255 sets Kerned and 0 clears it, regardless of the flag bits.
					// Otherwise, bits 256, 512 and 1024 set Kerned when PointSize is at most the
					// low byte, the metrics are rotated, or they are stretched. Bits 2048, 4096
					// and 8192 clear it on the opposite size test or the same two conditions.
					// Clears are tested after sets, so a matching clear wins, and with no matching
					// bit Kerned keeps its value. Example: n = 256 + 12 with PointSize 10 sets
					// Kerned.
					case 133: // SCANCTRL
					{
						int n;

						// Pop out the operand
						n = operandStack[--operandStackPointer];

						switch (n & 0xFF)
						{
							case 255:
								{
									environment.Kerned = true;

									break;
								}

							case 0:
								{
									environment.Kerned = false;

									break;
								}

							default:
								{
									// Set if ppem <= value of n & 0xFF 
									if ((n & 256) != 0)
									{
										if (environment.Metrics.PointSize <= (n & 0xFF))
										{
											environment.Kerned = true;
										}
									}

									// Set if rotated
									if ((n & 512) != 0)
									{
										if (environment.Metrics.IsRotated)
										{
											environment.Kerned = true;
										}
									}

									// Set if stretched
									if ((n & 1024) != 0)
									{
										if (environment.Metrics.IsStretched)
										{
											environment.Kerned = true;
										}
									}

									// Clear if ppem > value of n & 0xFF 
									if ((n & 2048) != 0)
									{
										if (environment.Metrics.PointSize > (n & 0xFF))
										{
											environment.Kerned = false;
										}
									}

									// Clear if rotated
									if ((n & 4096) != 0)
									{
										if (environment.Metrics.IsRotated)
										{
											environment.Kerned = false;
										}
									}

									// Clear if stretched
									if ((n & 8192) != 0)
									{
										if (environment.Metrics.IsStretched)
										{
											environment.Kerned = false;
										}
									}

									break;
								}
						}
					}

						break;

					// Reads p1 (popped first) from YOutline and p2 from XOutline. SkewVector comes
					// from their original coordinates and ScaleVector from their transformed ones.
					// Opcode 134 uses p2 - p1, and opcode 135 uses that difference turned a
					// quarter turn, (p1.Y - p2.Y, p2.X - p1.X).
					case 134: // SDPVTL[0]
					case 135: // SDPVTL[1]
						{
							int op1, op2;

							GlyphOutline2 axisM1;
							GlyphOutline2 axisM2;

							double x21, y21;
							double x22, y22;

							double x11, y11;
							double x12, y12;

							// Pop out the operands
							op1 = operandStack[--operandStackPointer];
							op2 = operandStack[--operandStackPointer];

							// Calc the difference
							axisM1 = environment.YOutline;
							axisM2 = environment.XOutline;

							x11 = axisM1.OriginalX[op1];
							y11 = axisM1.OriginalY[op1];

							x12 = axisM2.OriginalX[op2];
							y12 = axisM2.OriginalY[op2];

							x21 = axisM1.TransformedX[op1];
							y21 = axisM1.TransformedY[op1];

							x22 = axisM2.TransformedX[op2];
							y22 = axisM2.TransformedY[op2];

							if (opCode == 134)
							{
								environment.SkewVector.Set(x12 - x11, y12 - y11);
								environment.ScaleVector.Set(x22 - x21, y22 - y21);
							}
							else
							{
								environment.SkewVector.Set(y11 - y12, x12 - x11);
								environment.ScaleVector.Set(y21 - y22, x22 - x21);
							}
						}

						break;

					// Each selector bit adds one answer. Bit 1 sets the result to 35. Bits 2, 4,
					// 32 and 64 OR in 256, 512, 4096 and 8192 when, respectively, the metrics are
					// rotated, stretched or grayscale, or the rasterization mode has the subpixel
					// flag. Selector 3 with rotated metrics pushes 35 | 256 = 291.
					case 136: // GETINFO
						{
							uint selector;
							uint result;

							selector = (uint)operandStack[--operandStackPointer];

							result = 0;

							if ((selector & 1) != 0)
							{
								result = 35;
							}

							if ((selector & 2) != 0 && environment.Metrics.IsRotated)
							{
								result |= 256;
							}

							if ((selector & 4) != 0 && environment.Metrics.IsStretched)
							{
								result |= 512;
							}

							if ((selector & 32) != 0 && environment.Metrics.IsGrayscale)
							{
								result |= 4096;
							}

							if ((selector & 64) != 0 && RasterizationSettings.HasSubpixelFlag(environment.RasterizationMode))
							{
								result |= 8192;
							}

							// Push the result
							operandStack[operandStackPointer++] = (int)result;
						}

						break;

					// Only the low byte of the operand is kept, so 0x1A5 and 0xA5 define the same
					// opcode. The body runs from after IDEF to the next ENDF and is stored in
					// ByteBlocks, where ExecuteUserInstruction looks it up. If the scan meets an
					// IDEF or FDEF at any step after the first body instruction, nothing is stored
					// and the pointer stops there.
					case 137: // IDEF
					{
						int op;
						int start, end;
						int length;

						byte[] program;
						ByteBlob block;

						op = operandStack[--operandStackPointer];
						op = op & 0xFF;

						start = end = GetNextInstruction(instructionPointer, instructions);

						bool notStopDup = true;
						byte lastOpCode = instructions[end];

						while (lastOpCode != 45)
						{
							end = GetNextInstruction(end, instructions);
							lastOpCode = instructions[end];

							if (lastOpCode == 137 || lastOpCode == 44)
							{
								notStopDup = false;
								break;
							}
						}

						if (notStopDup)
						{
							length = end - start;

							program = new byte[length];

							NArrayHelpers<byte>.Copy(instructions, start, program, 0, length);

							block = new ByteBlob();
							block.Bytes = program;
							environment.ByteBlocks[op] = block;
						}

						instructionPointer = end;
					}

						break;

					// Brings the third value from the top to the top, so [1, 2, 3] becomes [2, 3,
					// 1].
					case 138: // ROLL
					{
						int a, b, c;

						b = operandStack[--operandStackPointer];
						c = operandStack[--operandStackPointer];
						a = operandStack[--operandStackPointer];

						operandStack[operandStackPointer++] = c;
						operandStack[operandStackPointer++] = b;
						operandStack[operandStackPointer++] = a;
					}

						break;

					case 139: // MAX
					{
						int op1, op2;

						op1 = operandStack[--operandStackPointer];
						op2 = operandStack[--operandStackPointer];

						if (op1 > op2)
						{
							operandStack[operandStackPointer++] = op1;
						}
						else
						{
							operandStack[operandStackPointer++] = op2;
						}
					}

						break;

					case 140: // MIN
					{
						int op1, op2;

						op1 = operandStack[--operandStackPointer];
						op2 = operandStack[--operandStackPointer];

						if (op1 < op2)
						{
							operandStack[operandStackPointer++] = op1;
						}
						else
						{
							operandStack[operandStackPointer++] = op2;
						}
					}

						break;

					// Values outside 0 to 5 are popped and ignored. Otherwise, 0 gives Butt, 1
					// Round2, 2 and 3 Square, 4 Bevel and 5 Miter.
					case 141: // SCANTYPE
					{
						int value;

						// Pop out the value
						value = operandStack[--operandStackPointer];

						if (value < 0 || value > 5)
						{
							break;
						}

						switch (value)
						{
							case 0:
								{
									environment.HintingMode = ChoiceKind.Butt;
								}

								break;

							case 1:
								{
									environment.HintingMode = ChoiceKind.Round2;
								}

								break;

							case 2:
							case 3:
							case 6:
							case 7:
								{
									environment.HintingMode = ChoiceKind.Square;
								}

								break;

							case 4:
								{
									environment.HintingMode = ChoiceKind.Bevel;
								}

								break;

							case 5:
								{
									environment.HintingMode = ChoiceKind.Miter;
								}

								break;
						}
					}

						break;

					// Pops the selector, then the value, keeping the value's low 16 bits. Selector
					// 1 sets Hinted only for value 1, selector 2 sets Dirty only for value 2, and
					// selector 3 sets Antialiased only for value 1. Any other value clears the
					// flag, and other selectors change nothing.
					case 142: // INSTCTRL
					{
						int selector;
						uint value;

						// Pop out the operands
						selector = operandStack[--operandStackPointer];
						value = (uint)(operandStack[--operandStackPointer] & 0xFFFF);

						switch (selector)
						{
							case 1:
								{
									environment.Hinted = value == 1;
								}

								break;

							case 2:
								{
									environment.Dirty = value == 2;
								}

								break;

							case 3:
								{
									environment.Antialiased = value == 1;
								}

								break;
						}
					}

						break;

					case 143: // Unknown
						{
							ExecuteUserInstruction(stream, opCode, environment, operandStack, ref operandStackPointer);
						}

						break;

					// A bare ENDF or AA does nothing. Function bodies are stored without their
					// ENDF, so a called body ends at the end of its array.
					case 45: // ENDF
						break;

					case 127: // AA
						break;

					default:
						{
							// Covers opcodes 224 to 255. Bit 0x10 makes the point the new Phase1,
							// bit 0x08 enforces the minimum distance environment.Scale, bit 0x04
							// rounds, and the low two bits pick the RoundValues entry. The case
							// pops a table entry, then the point of XOutline to place relative to
							// Phase1 of ActiveOutline. A failed lookup ends the case with both
							// operands consumed.
							if (opCode >= 224)
							{
								// MIRP
								const int SET_RP0_BIT_MASK = 0x10;
								const int MINDIST_BIT_MASK = 0x08;
								const int ROUND_BIT_MASK = 0x04;

								int cvtEntry;
								int pointIndex;
								double axisM;

								// Pop out the operands
								cvtEntry = operandStack[--operandStackPointer];
								pointIndex = operandStack[--operandStackPointer];

								if (environment.TryGetScaledSample(cvtEntry, out axisM))
								{
									int referenceIndex = environment.Phase1;
									GlyphOutline2 lmi1 = environment.ActiveOutline;
									GlyphOutline2 lmi2 = environment.XOutline;

									double previousGc;
									double previousDProjection;
									bool isInvertedProjectionVector;

									if (Math.Abs(axisM - environment.StrokeCoefficient) < environment.StrokeOffset)
									{
										if (axisM >= 0d)
										{
											axisM = environment.StrokeCoefficient;
										}
										else
										{
											axisM = -environment.StrokeCoefficient;
										}
									}

									// A point in BaseOutline is put at the reference plus the
									// table distance along OffsetVector, rounded to 64ths. That
									// position is also copied into its original coordinates.
									if (lmi2 == environment.BaseOutline)
									{
										lmi2.TransformedX[pointIndex] = lmi1.TransformedX[referenceIndex] + Rounding.RoundTo64ths(axisM * environment.OffsetVector.X);
										lmi2.TransformedY[pointIndex] = lmi1.TransformedY[referenceIndex] + Rounding.RoundTo64ths(axisM * environment.OffsetVector.Y);

										lmi2.OriginalX[pointIndex] = lmi2.TransformedX[pointIndex];
										lmi2.OriginalY[pointIndex] = lmi2.TransformedY[pointIndex];
									}

									// previousGc is the point's original offset from the
									// reference, and previousDProjection is its current offset. At
									// the end the point moves by the chosen distance minus
									// previousGc.
									previousGc = Rounding.RoundTo64ths(lmi2.GetOriginalDistanceExact(pointIndex) - lmi1.GetOriginalDistanceExact(referenceIndex));
									previousDProjection = Rounding.RoundTo64ths(lmi2.GetTransformedAdvanceExact(pointIndex) - lmi1.GetTransformedAdvanceExact(referenceIndex));

									isInvertedProjectionVector = previousDProjection < 0d;

									// With Initialized set, a table distance whose sign disagrees
									// with the current offset is negated: a table value of 1.5
									// against a current offset of -2.0 becomes -1.5.
									if (environment.Initialized && ((axisM >= 0d) == isInvertedProjectionVector))
									{
										axisM = -axisM;
									}

									// With the round bit, the table distance is used unless both
									// points share one outline and it differs from the current
									// offset by more than LineWidth. Without the round bit, the
									// current offset is rounded through RoundWithMode with
									// Default2, and the table distance plays no further part.
									if ((opCode & ROUND_BIT_MASK) != 0)
									{
										if (lmi1 == lmi2 && Math.Abs(axisM - previousDProjection) > environment.LineWidth)
										{
											axisM = previousDProjection;
										}

										previousDProjection = environment.RoundCoordinate(axisM, environment.Metrics.RoundValues[opCode & 3]);
									}
									else
									{
										previousDProjection = environment.RoundWithMode(ExecutionState.Default2, previousDProjection, environment.Metrics.RoundValues[opCode & 3]);
									}

									// With Initialized set, the minimum distance applies in the
									// direction of the current offset; otherwise it is a plain
									// lower bound. With Scale 1.0, 0.25 rises to 1.0, and with
									// Initialized and a negative offset, -0.25 drops to -1.0.
									if ((opCode & MINDIST_BIT_MASK) != 0)
									{
										double minimumDistance = environment.Scale;

										if (environment.Initialized)
										{
											if ((minimumDistance >= 0d) == isInvertedProjectionVector)
											{
												if (-minimumDistance < previousDProjection)
												{
													previousDProjection = -minimumDistance;
												}
											}
											else if (previousDProjection < minimumDistance)
											{
												previousDProjection = minimumDistance;
											}
										}
										else if (previousDProjection < minimumDistance)
										{
											previousDProjection = minimumDistance;
										}
									}

									lmi2.OffsetByDistance(pointIndex, previousDProjection - previousGc, true);

									environment.Phase2 = referenceIndex;
									environment.Phase3 = pointIndex;

									if ((opCode & SET_RP0_BIT_MASK) != 0)
									{
										environment.Phase1 = pointIndex;
									}
								}
							}
							else if (opCode >= 192)
							{
								// MDRP
								int cvtEntry;
								// Covers opcodes 192 to 223. Only a point is popped (named
								// cvtEntry here), and its distance from Phase1 is measured in
								// XOutline against ActiveOutline. The bits have the same meanings
								// as in MIRP.
								double fp2DProjection;
								double previousDProjection;
								double previousGc;

								cvtEntry = operandStack[--operandStackPointer];

								// This condition holds exactly when ActiveOutline is BaseOutline,
								// and then exact transformed advances are used. Otherwise, equal
								// ScaleX and ScaleY let the grid distance be rounded to whole
								// units before it is scaled by ScaleX, and unequal scales use
								// scaled grid advances.
								if ((environment.ActiveOutline == environment.BaseOutline && environment.XOutline == environment.BaseOutline) || environment.ActiveOutline == environment.BaseOutline)
								{
									fp2DProjection = Rounding.RoundTo64ths(environment.XOutline.GetTransformedAdvanceExact(cvtEntry) - environment.ActiveOutline.GetTransformedAdvanceExact(environment.Phase1));
								}
								else if (environment.Metrics.ScaleX == environment.Metrics.ScaleY)
								{
									double organicOffsetFp1;
									double roundedOffsetFp1;

									organicOffsetFp1 = environment.XOutline.GetGridAdvance(cvtEntry);
									roundedOffsetFp1 = environment.ActiveOutline.GetGridAdvance(environment.Phase1);

									fp2DProjection = Rounding.RoundTo64ths(Rounding.RoundToWhole(organicOffsetFp1 - roundedOffsetFp1) * environment.Metrics.ScaleX);
								}
								else
								{
									fp2DProjection = Rounding.RoundTo64ths(environment.XOutline.GetGridAdvanceScaled(cvtEntry) - environment.ActiveOutline.GetGridAdvanceScaled(environment.Phase1));
								}

								// Take care of exceptional cases
								if (Math.Abs(fp2DProjection - environment.StrokeCoefficient) < environment.StrokeOffset)
								{
									if (fp2DProjection >= 0d)
									{
										fp2DProjection = environment.StrokeCoefficient;
									}
									else
									{
										fp2DProjection = -environment.StrokeCoefficient;
									}
								}

								if ((opCode & 0x04) != 0)
								{
									// ROUND
									previousDProjection = environment.RoundCoordinate(fp2DProjection, environment.Metrics.RoundValues[opCode & 0x3]);
								}
								else
								{
									// NO_ROUND
									previousDProjection = TextLayoutState.AdjustSpan(fp2DProjection, environment.Metrics.RoundValues[opCode & 0x3]);
								}

								// The minimum distance follows the sign of the measured distance:
								// with Scale 1.0, 0.5 becomes 1.0 and -0.5 becomes -1.0.
								if ((opCode & 0x08) != 0)
								{
									// Distance will be at least the minimum distance
									if (fp2DProjection >= 0d)
									{
										if (previousDProjection < environment.Scale)
										{
											previousDProjection = environment.Scale;
										}
									}
									else
									{
										if (previousDProjection > -environment.Scale)
										{
											previousDProjection = -environment.Scale;
										}
									}
								}

								// The point moves by the chosen distance minus its original offset
								// from Phase1, and Phase2 then records the old Phase1.
								previousGc = Rounding.RoundTo64ths(environment.XOutline.GetOriginalDistanceExact(cvtEntry) - environment.ActiveOutline.GetOriginalDistanceExact(environment.Phase1));
								environment.XOutline.OffsetByDistance(cvtEntry, previousDProjection - previousGc, true);

								environment.Phase2 = environment.Phase1;
								environment.Phase3 = cvtEntry;

								if ((opCode & 0x10) != 0)
								{
									// SRP0
									environment.Phase1 = cvtEntry;
								}
							}
							else if (opCode >= 184) // PUSHW
							{
								// Opcodes 184 to 191 push 1 to 8 words from the bytes right after
								// the opcode, using NPUSHW's high-byte-first, sign-extending rule.
								// PUSHB, opcodes 176 to 183, pushes 1 to 8 unsigned bytes the same
								// way.
								int extent = opCode - 184 + 1;
								int start = instructionPointer + 1;
								int end = start + (extent * 2);

								// Enqueue the data
								while (start < end)
								{
									byte H, L;

									H = instructions[start++];
									L = instructions[start++];

									operandStack[operandStackPointer++] = (short)((H << 8) + L);
								}
							}
							else if (opCode >= 176) // PUSHB
							{
								int extent = opCode - 176 + 1;
								int start = instructionPointer + 1;
								int end = start + extent;

								// Enqueue the data
								while (start < end)
								{
									operandStack[operandStackPointer++] = instructions[start++];
								}
							}
							else
							{
								// Opcodes 144 to 175 reach this branch. They run an IDEF body if
								// one is stored and otherwise do nothing.
								ExecuteUserInstruction(stream, opCode, environment, operandStack, ref operandStackPointer);
							}
						}

						break;
				}

				// Move to the next command
				opLength = OpcodeLengths[opCode];

				// After the switch, the pointer moves by this opcode's OpcodeLengths entry. A
				// negative entry uses the count byte rule given at ELSE, so the counted bytes are
				// skipped too.
				if (opLength < 0)
				{
					opLength = 2 - opLength * instructions[instructionPointer + 1];
				}

				instructionPointer += opLength;
			}
			while (instructionPointer < instructionsCount);

			// Reached once the pointer is at or past the end. Each return in Execute gives -1, so
			// callers learn nothing from the result.
			return -1;
		}

		/// <summary>
		/// Runs the body that IDEF stored for this opcode, from byte 0, with the caller's stack and
		/// environment. An opcode with no stored body does nothing and pops no operands.
		/// </summary>
		private static void ExecuteUserInstruction(IBlockStream stream, int opCode, TextLayoutState environment, int[] operandStack, ref int operandStackPointer)
		{
			ByteBlob program;

			if (environment.ByteBlocks.TryGet(opCode, out program) == false)
			{
				return;
			}

			Execute(stream, environment, operandStack, ref operandStackPointer, program.Bytes, 0);
		}
		#endregion
	}
}
