/*
 * Possible outcomes of checking a license key: valid, over limit, expired, or a checksum,
 * empty-key, date-file or tampering failure.
 */
namespace KeyGenLogic {
	public enum KeyValidation {
		None = 0
			, Valid = 1
			, DataRowLimitExceeded = 2
			, Expired = 3

			, GenericError = 4
			, InvalidChecksum = 5
			, EmptyKey = 6

			, DateFileNotFound = 7
			, DateOnSystemChanged = 8
			, KeyValidationTampered = 9
	}
}
