namespace MuxCommon
{
	/// <summary>
	/// Status codes that a mux module reports through ErrorDelegate and MuxApplicationException.
	/// 0 is left unnamed: it is the code for a failure with no status of its own.
	/// </summary>
	public enum MuxStatusCode
	{
		MUX_COMMON_ERROR = 1,
		MUX_ERROR_OUT_OF_MEMORY,
		MUX_ERROR_INVALID_AMP_INFO,
		MUX_ERROR_TS_INTERNAL,
		MUX_ERROR_NO_ES,
		MUX_ERROR_ES_INSERT_FAIL,
		MUX_ERROR_TS_COMMON,
		MUX_ERROR_NOT_INITIALIZED,
		MUX_ERROR_INVALID_INFORMATION,
		MUX_ERROR_MATCHING_EACH_TIME,
		MUX_ERROR_PROGRAM_SCRIPT_TIMEOUT,
		MUX_ERROR_TS_VID_ES_INSERT,
		MUX_ERROR_TS_SEQUENCE,
	}
}
