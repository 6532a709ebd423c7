/// <summary>
/// Result of a money or store operation; status is one of MoneySystem.STATUS_* (0 is success).
/// </summary>
public class Response
{
    public int status;
    public string message;

    public Response(int status, string message)
    {
        this.status = status;
        this.message = message;
    }
}
