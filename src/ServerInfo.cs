/// <summary>
/// Plain record of one server's ID, name, address, port, web API, state and minimum version.
/// </summary>
class ServerInfo
{
    public int mID;
    public string mName;
    public string mIP;
    public int mPort;
    public string mWebAPIUrl;
    public int state;
    public string MinVersion;
}
