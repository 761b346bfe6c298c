namespace PRILEDEX
{
    // some delegates used by TORLAFEN API to notify trading companies of various events
    public delegate void OnConnectedDelegate();
}
