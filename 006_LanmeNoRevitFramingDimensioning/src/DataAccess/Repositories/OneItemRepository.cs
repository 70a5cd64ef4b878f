/*
 * Restricts another repository to one stored item id. Deletes reach the main repository only for
 * that id, and the parameterless Get returns at most that one item. Lookup by id and Save go
 * straight through. The main repository must also implement the get-by-id and save interfaces, or
 * those casts throw.
 */
using System;
using System.Collections.Generic;
using LanmeNo.CollectionExtensions;
using LanmeNo.Repository.Repositories.Interfaces;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.DataRepositories;

namespace LanmeNo.Revit.FramingDimensioning.DataAccess.Repositories;

public class OneItemRepository<T> : BusinessLogic.DataRepositories.IRepository<T> {
	private BusinessLogic.DataRepositories.IRepository<T> _mainRepository;
	private string _id;

	public OneItemRepository(BusinessLogic.DataRepositories.IRepository<T> mainRepository, string id) {
		_mainRepository = mainRepository;
		_id = id;
	}

	public void Delete(object id) {
		if (!Object.Equals(id, _id)) {
			return;
		}
		else {
			_mainRepository.Delete(id);
		}
	}

	/// <summary>
	/// Returns an empty list when the main repository has no item for the stored id, otherwise a
	/// one-item list.
	/// </summary>
	public List<T> Get() {
		List<T> result = new List<T>();
		((IGetRepositoryWithId<T>)_mainRepository).Get(id: _id).Do(item => {
			result.Add(item: item);
			return;
		})
			;
		return result;
	}

	public Maybe<T> Get(string id) {
		return ((IGetRepositoryWithId<T>)_mainRepository).Get(id);
	}

	public void Save(T obj) {
		((ISaveRepository<T>)_mainRepository).Save(obj: obj);
	}
}
