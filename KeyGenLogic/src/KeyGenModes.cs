/*
 * Bit flags for key-generation modes; values 1, 2 and 8 can be combined.
 */
using System;

namespace KeyGenLogic {
	[Flags()]
	public enum KeyGenModes {
		None = 0
		, TimeLimited = 1
		, Bingo_1_0_US = 2
		, Unlimited = 8
	}
}
