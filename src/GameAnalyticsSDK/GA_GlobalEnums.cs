/*
 * Enums for GameAnalyticsSDK; each starts with Undefined, so an unset value is Undefined.
 */
namespace GameAnalyticsSDK
{
	public enum GAResourceFlowType
	{
		Undefined,
		Source,
		Sink
	}

	public enum GAProgressionStatus
	{
		Undefined,
		Start,
		Complete,
		Fail
	}

	public enum GAErrorSeverity
	{
		Undefined,
		Debug,
		Info,
		Warning,
		Error,
		Critical
	}
		
	public enum GAGender
	{
		Undefined,
		male,
		female
	}
}
