using System;

namespace KeyGenLogic {
	[Flags()]
	public enum KeyGenModes {
		None = 0
		, TimeLimited = 1
		, Unlimited = 8
	}
}
