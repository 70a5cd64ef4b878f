/*
 * Kinds of configured location: personal, company or shared.
 */
namespace LanmeNo.Common.DTO {
    public enum PathType {
        Personal,
        Company,
        Shared
    }
}
