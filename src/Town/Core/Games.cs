/*
 * Game groups are spaced 10000 apart, from Shared = 0 and Street at 10000 up to Pets at 40000.
 */
namespace DRATEREX.Town.Core {
    public enum Games {
        Shared          =  0,
        Street          = 10000,
        Mall            = 20000,
        Holiday         = 30000,
        Pets            = 40000,
    }
}
