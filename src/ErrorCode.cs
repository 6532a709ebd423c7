/// <summary>
/// Response status codes; OK matches MoneySystem.STATUS_SUCCESS.
/// </summary>
public static class ErrorCode
{
    public const int OK = 0;
}
