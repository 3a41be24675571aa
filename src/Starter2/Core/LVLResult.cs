/*
 * The first five codes are 0–4 in order; 0x101 is 257, so the two members after it are 258 and
 * 259.
 */
namespace DRATEREX.Starter2.Core {
    public enum LVLResult {
        LICENSED, 
        NOT_LICENSED,
        LICENSED_OLD_KEY,
        ERROR_NOT_MARKET_MANAGED,
        ERROR_SERVER_FAILURE,
        ERROR_CONTACTING_SERVER = 0x101,
        ERROR_INVALID_PACKAGE_NAME,
        ERROR_NON_MATCHING_UID,
        NO_RESULT = 999,
        ERROR_JAVA = 1000
    }
}
