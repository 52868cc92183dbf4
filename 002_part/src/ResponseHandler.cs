/// <summary>
/// Receives the outcome of an HTTP request.
/// </summary>
public delegate void ResponseHandler(ResponseResult result);
