/// <summary>
/// A server answer as GameService decodes it: ok, the error when not ok, and the payload
/// (a Result&lt;T&gt; for game commands, else the object itself).
/// </summary>
public class ServiceResponse
{
    public bool ok;
    public ServiceError error;
    public object message;
}
