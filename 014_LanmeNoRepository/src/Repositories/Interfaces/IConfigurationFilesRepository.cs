/*
 * Declares two contracts over configurations held as DeserializedObjectFromFile<T>. The simple one
 * only lists configurations and gives the default. The full one adds saving, deleting, renaming,
 * creating one from an existing item under a given name, choosing the default and reloading.
 */
using LanmeNo.Repository.Common;
using System.Collections.Generic;

namespace LanmeNo.Repository.Repositories.Interfaces;

public interface IConfigurationFilesRepositorySimple<T>
    {
        IEnumerable<DeserializedObjectFromFile<T>> Configurations { get; }

        DeserializedObjectFromFile<T> GetDefaultConfig();
    }
    public interface IConfigurationFilesRepository<T> 
    {
        IEnumerable<DeserializedObjectFromFile<T>> Configurations { get; }

        void Save(DeserializedObjectFromFile<T> item);
        void Delete(DeserializedObjectFromFile<T> item);
        void Rename(DeserializedObjectFromFile<T> item, string newName);
        DeserializedObjectFromFile<T> New(DeserializedObjectFromFile<T> itemFrom, string configurationName);

        DeserializedObjectFromFile<T> GetDefaultConfig();
        void SetDefaultConfig(DeserializedObjectFromFile<T> item);
        void ReLoad();
    }
