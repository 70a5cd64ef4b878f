namespace LanmeNo.Repository.Repositories.Interfaces;

/// <summary>
/// A repository read by category, whose items are looked up again by their ids.
/// </summary>
public interface IRepositoryGetByIdGetForCategory<T> : IRepositoryGetForCategory<T>
{
}
