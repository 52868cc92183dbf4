/// <summary>
/// Outcome of an account check: SUCCESS or a failure with the server's message.
/// </summary>
public class CheckResult
{
    public static readonly CheckResult SUCCESS = new CheckResult(true, null);

    public CheckResult(bool ok, string message)
    {
        this.ok = ok;
        this.message = message;
    }

    public bool ok { get; private set; }

    public string message { get; private set; }

    public static CheckResult FAIL(string message)
    {
        return new CheckResult(false, message);
    }
}
