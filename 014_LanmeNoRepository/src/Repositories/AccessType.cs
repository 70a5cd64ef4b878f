/*
 * Lists the access modes a repository can be set to or report.
 */
namespace LanmeNo.Repository.Repositories;

public enum AccessType {None, Full, Read, ConnectToCloud}
