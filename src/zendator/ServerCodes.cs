/*
 * Two codes, no_data (0) and connectError (1), by default enum numbering.
 */
namespace zendator {
    public enum ServerCodes {
        no_data,
        connectError
    }
}
