// HTTP method of a web request; its name is sent as is.
public enum WebMethod
{
    GET,
    POST
}
