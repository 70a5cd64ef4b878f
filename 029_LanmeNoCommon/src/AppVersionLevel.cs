/*
 * Lists the two application levels, Free and Pro, as enum values.
 */
namespace LanmeNo.Common {
    public enum AppVersionLevel {
        Free,
        Pro
    }
}
