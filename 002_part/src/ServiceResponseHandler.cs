/// <summary>
/// Receives a decoded server answer.
/// </summary>
public delegate void ServiceResponseHandler(ServiceResponse response);
