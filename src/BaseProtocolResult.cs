/// <summary>
/// Immutable protocol outcome: a result code (0 success, 1 fail) and an optional payload, which
/// stays null with the one-argument constructor.
/// </summary>
public struct BaseProtocolResult
{
	public const int RESULT_SUCCESS		= 0;
	public const int RESULT_FAIL		= 1;

	public BaseProtocolResult( int result )
	{
		Result = result;
		Data = null;
	}

	public BaseProtocolResult( int result, object data )
	{
		Result = result;
		Data = data;
	}

	public int Result { get; private set; }
	public object Data { get; private set; }
}
