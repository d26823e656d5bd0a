/*
 * Six dialog kinds, from information and warnings through fatal to blocking.
 */
namespace WebUI
{
    public enum DialogModelType
    {
        INFO,
        WARNING,
        ERROR,
        FATAL,
        SUCCESS,
        BLOCKING
    }
}
