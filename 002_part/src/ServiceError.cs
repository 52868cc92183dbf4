/// <summary>
/// Error part of a server answer ({"errorCode", "errorMessage"}), or an HTTP failure.
/// </summary>
public class ServiceError
{
    public int errorCode;
    public string errorMessage;

    public ServiceError()
    {
    }

    public ServiceError(int code, string message)
    {
        errorCode = code;
        errorMessage = message;
    }

    public override string ToString()
    {
        return string.Format("{0}: {1}", errorCode, errorMessage);
    }
}
