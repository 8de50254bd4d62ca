/// <summary>
/// UI limits. The top VIP level is 15, where PaymentManager stops raising the level.
/// </summary>
public enum Constant_UI
{
	VIP_MAX_LEVEL = 15,
}
