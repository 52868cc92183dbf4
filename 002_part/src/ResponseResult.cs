/// <summary>
/// Outcome of one HTTP request: ok for a 2xx answer, the HTTP status (0 when there was none, e.g.
/// connection refused or timed out), the error text and the body.
/// </summary>
public class ResponseResult
{
    public bool ok;
    public int statusCode;
    public string errorMessage;
    public string dataAsText;
}
