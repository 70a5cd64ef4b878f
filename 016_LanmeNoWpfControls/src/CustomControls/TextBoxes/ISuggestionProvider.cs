namespace LanmeNo.Wpf.Controls.CustomControls.TextBoxes;

using System.Collections;


/// <summary>Provides an interface for obtaining a collection of suggestions based on a filter.</summary>
public interface ISuggestionProvider
{
    /// <summary>Retrieves a collection of suggestions based on the specified filter.</summary>
    /// <param name="filter">The filter used to narrow down the suggestions.</param>
    /// <returns>An <see cref="IEnumerable"/> containing the filtered suggestions.</returns>
    System.Collections.IEnumerable GetSuggestions(string filter);
}
